/*
 * Displays gold, gem count and licence level from LocalInfo at the top of the lobby, and routes
 * its buttons to the settings menu or the cash shop. Refresh only rereads LocalInfo, so code that
 * changes these values calls it afterwards, as the cash shop and coupon box do.
 */
using UnityEngine;

public class UILobbyTopMenu : UIBase
{
	private UILabel mGoldLabel;
	private UILabel mGemLabel;
	private UILabel mLicenseLabel;

	void Awake()
	{
		mGoldLabel = transform.Find("Gold/Label").GetComponent<UILabel>();
		mGemLabel = transform.Find("Gem/Label").GetComponent<UILabel>();
		mLicenseLabel = transform.Find("License/Label").GetComponent<UILabel>();

		// Called here so the labels hold values before the first frame.
		Refresh();
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void Refresh()
	{
		mGoldLabel.text = StringHelper.ThousandCommaText(LocalInfo.myGold);
		mGemLabel.text = StringHelper.ThousandCommaText(LocalInfo.myGem);
		mLicenseLabel.text = StringHelper.TwoMix(LangHelper.GetText(90200002), LocalInfo.myLicenseLev.ToString());
	}

	public void OnSettingButtonClick()
	{
		LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.Setting);
	}

	public void OnGoldPlusButtonClick()
	{
		// If the shop is already open, the page switches in place; otherwise the category is
		// stored before SetMenu changes menus.
		if (LobbyUIRoot.Instance.GetMenu() == LobbyEnum.Menu.CashShop)
		{
			LobbyUIRoot.Instance.kCashShop.SelectedGoldPage();
		}
		else
		{
			LobbyUIRoot.Instance.kCashShop.SetCategory(UICashShop.Catergory.Gold);
			LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.CashShop);
		}
	}

	public void OnGemPlusButtonClick()
	{
		if (LobbyUIRoot.Instance.GetMenu() == LobbyEnum.Menu.CashShop)
		{
			LobbyUIRoot.Instance.kCashShop.SelectedGemPage();
		}
		else
		{
			LobbyUIRoot.Instance.kCashShop.SetCategory(UICashShop.Catergory.Gem);
			LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.CashShop);
		}
	}
}
