using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Album cell of one mate: a silhouette until the mate has been owned, its stars, and a tap for its details.
/// </summary>
public class UIRabbitAlbumItem : MonoBehaviour
{
	public Image imgRabbit;
	public Text txtName;
	public GameObject[] stars;

	private MateData.Data data;

	public void Init(MateData.Data data)
	{
		this.data = data;

		imgRabbit.sprite = data.image;
		for (int i = 0; i < stars.Length; i++)
			stars[i].SetActive(i < data.star);
	}

	public void Check()
	{
		bool owned = UserData.Current.Mate[data.index] > 0;

		imgRabbit.color = owned ? Color.white : Color.black;
		txtName.text = owned ? data.name : "?";
	}

	public void OnBtnClick()
	{
		SoundManager.Instance.Play("button");
		RabbitInfoPopup.Instance.Show(data);
	}
}
