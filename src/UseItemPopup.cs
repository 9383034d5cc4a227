using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirms and uses one item for gems. The item order is the StoreData Item value order.
/// </summary>
public class UseItemPopup : BasePopup
{
	public enum eType
	{
		RabbitDouble = 0,
		RabbitTouch,
		MateFever,
		RemoveWolf,
		RocketImmediately,
		RocketRabbitDouble,
	}

	/// <summary>
	/// Gem price per item, indexed by eType.
	/// </summary>
	private static int[] PRICE = { 10, 5, 5, 20, 10, 10 };

	// Rabbit booster: births twice as fast for 30 minutes.
	private const float RABBIT_DOUBLE_TIME = 30 * 60;
	private const float RABBIT_DOUBLE_VALUE = 2f;
	// No wolf for a day.
	private const long REMOVE_WOLF_TIME = 24 * 60 * 60;

	public Image imgItem;
	public Text txtName;
	public Text txtDesc;
	public Text txtPrice;

	public static UseItemPopup Instance { get; private set; }

	private eType type;

	protected override void Awake()
	{
		base.Awake();

		Instance = this;
	}

	public void Show(eType type)
	{
		this.type = type;

		Sprite[] sprites = StorePopup.Instance.texItems;
		if ((int)type < sprites.Length)
			imgItem.sprite = sprites[(int)type];
		txtName.text = GoogleDocsLocalization.Instance.Get(string.Format("shop_item_item_{0:00}", (int)type));
		txtDesc.text = GoogleDocsLocalization.Instance.Get(string.Format("use_item_desc_{0:00}", (int)type));
		txtPrice.text = PRICE[(int)type].ToString();

		Show();
	}

	public override void OnBtnOK()
	{
		SoundManager.Instance.Play("button");

		int price = PRICE[(int)type];
		if (UserData.Current.Gem < price)
		{
			base.OnBtnCancel();
			StorePopup.Instance.ShowGem();
			MessagePopup.Show(GoogleDocsLocalization.Instance.Get("not_enough_gem"));
			return;
		}

		// Gems are only taken when the item had something to act on.
		if (!Use(type))
			return;

		UserData.Current.Gem -= price;

		base.OnBtnOK();
	}

	private bool Use(eType type)
	{
		UserData user = UserData.Current;

		switch (type)
		{
			case eType.RabbitDouble:
				if (user.RabbitBoosterTime > 0f)
				{
					MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_item_in_use"));
					return false;
				}
				user.RabbitBoosterTimeMax = user.RabbitBoosterTime = RABBIT_DOUBLE_TIME;
				user.RabbitBoosterValue = RABBIT_DOUBLE_VALUE;
				HUDPanel.Instance.barRabbitBooster.maxValue = RABBIT_DOUBLE_TIME;
				HUDPanel.Instance.barRabbitBooster.value = RABBIT_DOUBLE_TIME;
				HUDPanel.Instance.itemRabbitBooster[0].SetActive(true);
				HUDPanel.Instance.itemRabbitBooster[1].SetActive(true);
				break;

			case eType.RabbitTouch:
				FieldPanel.Instance.UseTouchItem();
				break;

			case eType.MateFever:
				MatePanel.Instance.UseFeverItem();
				break;

			case eType.RemoveWolf:
				user.RemoveWolfTime = TimeManager.CurrentTime + REMOVE_WOLF_TIME;
				break;

			case eType.RocketImmediately:
			case eType.RocketRabbitDouble:
				// Acts on the rockets in flight: they land now, or carry twice the rabbits.
				bool flying = false;
				for (int i = 0; i < user.RocketOpened; i++)
				{
					if (user.RocketRabbitCount[i] >= 0)
						continue;

					flying = true;
					if (type == eType.RocketImmediately)
						user.RocketArriveTime[i] = TimeManager.CurrentTime;
					else
						user.RocketLaunchedRabbits[i] *= 2;
				}
				if (!flying)
				{
					MessagePopup.Show(GoogleDocsLocalization.Instance.Get("message_no_rocket_flying"));
					return false;
				}
				break;
		}

		return true;
	}
}
