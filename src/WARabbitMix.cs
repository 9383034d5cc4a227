/// <summary>
/// A mate standing in one of the three mix slots of RabbitShopPopup, which moves it around.
/// </summary>
public class WARabbitMix : WAAnimal
{
	public void Init(int mateIndex)
	{
		image.sprite = DataManager.Mate.GetData(mateIndex).image;
	}
}
