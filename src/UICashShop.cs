/*
 * Runs a shop screen with two pages of four slots each: gem packs sold through InAppPurchaser, and
 * gold packs paid for with gems already held in LocalInfo.myGem. Awake caches both slot grids,
 * their TweenScale components and the page toggles, and writes fixed amount and price text into
 * every slot. SetCategory stores a page and Refresh opens it, while SelectedGemPage and
 * SelectedGoldPage act only when the page actually changes. Opening a page hides the other grid
 * and replays a staggered pop-in of its slots. A gold purchase takes two steps: a click handler
 * checks the gem balance, records the chosen pack in mCurGoldGoods and hands GoldPurchaseSuccess
 * to UIMessageBox as a callback; GoldPurchaseSuccess, when invoked, spends the gems, adds the gold
 * and refreshes the top menu.
 */
using UnityEngine;
using System.Collections;

public class UICashShop : UIBase
{
	/// <summary>
	/// Page selector; its value is kept in mCurCatergory and decides which grid Refresh opens.
	/// </summary>
	public enum Catergory
	{
		Gold = 0,
		Gem,
	}

	/// <summary>
	/// Page currently shown, or to be shown on the next Refresh; it starts on the gold page.
	/// </summary>
	private Catergory mCurCatergory = Catergory.Gold;
	/// <summary>
	/// Gold pack chosen by the last click handler that passed its gem check; GoldPurchaseSuccess
	/// branches on it and changes nothing while it is None.
	/// </summary>
	private CommonEnum.GoldGoodsType mCurGoldGoods = CommonEnum.GoldGoodsType.None;

	private GameObject mGemSlotGrid;
	private GameObject mGoldSlotGrid;

	/// <summary>
	/// TweenScale components under each grid, in hierarchy order, so entry i is the slot that pops
	/// in at 0.1 * i seconds.
	/// </summary>
	private TweenScale[] mGemSlotTweens;
	private TweenScale[] mGoldSlotTweens;

	private UIToggle mGemButton;
	private UIToggle mGoldButton;

	void Awake()
	{
		mGemSlotGrid = transform.Find("GemSlotGrid").gameObject;
		mGoldSlotGrid = transform.Find("GoldSlotGrid").gameObject;

		mGemSlotTweens = transform.Find("GemSlotGrid").GetComponentsInChildren<TweenScale>();
		mGoldSlotTweens = transform.Find("GoldSlotGrid").GetComponentsInChildren<TweenScale>();

		mGemButton = transform.Find("ButtonGrid/GemButton").GetComponent<UIToggle>();
		mGoldButton = transform.Find("ButtonGrid/GoldButton").GetComponent<UIToggle>();

		// Gem
		UILabel label;
		label = transform.Find("GemSlotGrid/Slot0/Label").GetComponent<UILabel>();
		label.text = StringHelper.TwoMix("X", StringHelper.ThousandCommaText(100));

		UILabel priceLabel;
		priceLabel = transform.Find("GemSlotGrid/Slot0/Button/Label").GetComponent<UILabel>();
		// The price expression uses integer division, so the four gem slots read 1, 5, 10 and 25
		// after the dollar prefix.
		priceLabel.text = StringHelper.TwoMix("$ ", (10 / 10).ToString());

		label = transform.Find("GemSlotGrid/Slot1/Label").GetComponent<UILabel>();
		label.text = StringHelper.TwoMix("X", StringHelper.ThousandCommaText(525));
		priceLabel = transform.Find("GemSlotGrid/Slot1/Button/Label").GetComponent<UILabel>();
		priceLabel.text = StringHelper.TwoMix("$ ", (50 / 10).ToString());

		label = transform.Find("GemSlotGrid/Slot2/Label").GetComponent<UILabel>();
		label.text = StringHelper.TwoMix("X", StringHelper.ThousandCommaText(1100));
		priceLabel = transform.Find("GemSlotGrid/Slot2/Button/Label").GetComponent<UILabel>();
		priceLabel.text = StringHelper.TwoMix("$ ", (100 / 10).ToString());

		label = transform.Find("GemSlotGrid/Slot3/Label").GetComponent<UILabel>();
		label.text = StringHelper.TwoMix("X", StringHelper.ThousandCommaText(3000));
		priceLabel = transform.Find("GemSlotGrid/Slot3/Button/Label").GetComponent<UILabel>();
		priceLabel.text = StringHelper.TwoMix("$ ", (250 / 10).ToString());

		// Gold
		label = transform.Find("GoldSlotGrid/Slot0/Label").GetComponent<UILabel>();
		// Gold slot amounts and prices must agree with the gem thresholds in the click handlers
		// and the amounts in GoldPurchaseSuccess; for example, slot 0 shows 10000 gold for a price
		// of 10.
		label.text = StringHelper.TwoMix(StringHelper.ThousandCommaText(10000), LangHelper.GetText(90200015));
		priceLabel = transform.Find("GoldSlotGrid/Slot0/Button/Label").GetComponent<UILabel>();
		priceLabel.text = "10";

		label = transform.Find("GoldSlotGrid/Slot1/Label").GetComponent<UILabel>();
		label.text = StringHelper.TwoMix(StringHelper.ThousandCommaText(52500), LangHelper.GetText(90200015));
		priceLabel = transform.Find("GoldSlotGrid/Slot1/Button/Label").GetComponent<UILabel>();
		priceLabel.text = "50";

		label = transform.Find("GoldSlotGrid/Slot2/Label").GetComponent<UILabel>();
		label.text = StringHelper.TwoMix(StringHelper.ThousandCommaText(110000), LangHelper.GetText(90200015));
		priceLabel = transform.Find("GoldSlotGrid/Slot2/Button/Label").GetComponent<UILabel>();
		priceLabel.text = "100";

		label = transform.Find("GoldSlotGrid/Slot3/Label").GetComponent<UILabel>();
		label.text = StringHelper.TwoMix(StringHelper.ThousandCommaText(600000), LangHelper.GetText(90200015));
		priceLabel = transform.Find("GoldSlotGrid/Slot3/Button/Label").GetComponent<UILabel>();
		priceLabel.text = "500";
	}

	void Update()
	{
	}

	/// <summary>
	/// Only stores the page; nothing changes on screen until Refresh or one of the Selected methods
	/// runs.
	/// </summary>
	public void SetCategory(Catergory _catergory)
	{
		mCurCatergory = _catergory;
	}

	/// <summary>
	/// Unlike the Selected methods, this always reopens the stored page and replays its animation,
	/// even when that page is already showing.
	/// </summary>
	public void Refresh()
	{
		switch (mCurCatergory)
		{
		case Catergory.Gold:
			OpenGoldPage();
			break;

		case Catergory.Gem:
			OpenGemPage();
			break;
		}
	}

	/// <summary>
	/// The early return means pressing the button for the page already open does not restart the
	/// pop-in.
	/// </summary>
	public void SelectedGemPage()
	{
		if (mCurCatergory == Catergory.Gem) return;

		mCurCatergory = Catergory.Gem;
		OpenGemPage();
	}

	public void SelectedGoldPage()
	{
		if (mCurCatergory == Catergory.Gold) return;

		mCurCatergory = Catergory.Gold;
		OpenGoldPage();
	}

	private void OpenGoldPage()
	{
		// The toggle is set here so the button state matches the page even when the page is opened
		// from code rather than by a click.
		mGoldButton.value = true;

		mGemSlotGrid.SetActive(false);
		mGoldSlotGrid.SetActive(true);

		// Cancels a pop-in that may still be running for the other page, which would otherwise
		// keep activating its slots; it stops every coroutine on this component.
		StopAllCoroutines();
		StartCoroutine(PageAnmation(mGoldSlotTweens));
	}

	private void OpenGemPage()
	{
		mGemButton.value = true;

		mGemSlotGrid.SetActive(true);
		mGoldSlotGrid.SetActive(false);

		StopAllCoroutines();
		StartCoroutine(PageAnmation(mGemSlotTweens));
	}

	/// <summary>
	/// Hides every slot, then on each frame activates slot i once curTime reaches 0.1 * i. With
	/// four slots: slot 0 on the first frame, slot 1 at 0.1 s, slot 2 at 0.2 s, slot 3 at 0.3 s;
	/// the loop ends once curTime passes 0.4 s.
	/// </summary>
	private IEnumerator PageAnmation(TweenScale[] tweens)
	{
		for (int i = 0; i < tweens.Length; ++i)
		{
			tweens[i].enabled = false;
			tweens[i].gameObject.SetActive(false);
		}

		float curTime = 0f;
		float maxTime = 0.1f * tweens.Length;
		while (curTime <= maxTime)
		{
			curTime += Time.deltaTime;

			for (int i = 0; i < tweens.Length; ++i)
			{
				if (curTime >= 0.1f * i)
				{
					// The activeSelf check restarts each slot's tween exactly once instead of on
					// every frame.
					if (tweens[i].gameObject.activeSelf == false)
					{
						tweens[i].gameObject.SetActive(true);
						tweens[i].ResetToBeginning();
						tweens[i].PlayForward();
					}
				}
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Only checks the balance here; no gems are spent until GoldPurchaseSuccess runs with the pack
	/// recorded below.
	/// </summary>
	public void OnGoldGoodsAPurchaseClick()
	{
		if (LocalInfo.myGem < 10)
		{
			UIMessageBox.Set(UIMessageBox.Type.NotEnoughGem);
			return;
		}

		// The gem price is inserted into the {0} placeholder of the localized text.
		string text = string.Format(LangHelper.GetText(90500026), "10");
		UIMessageBox.SetMessage(text);
		UIMessageBox.Set(GoldPurchaseSuccess);

		mCurGoldGoods = CommonEnum.GoldGoodsType.GoodsA;
	}

	public void OnGoldGoodsBPurchaseClick()
	{
		if (LocalInfo.myGem < 50)
		{
			UIMessageBox.Set(UIMessageBox.Type.NotEnoughGem);
			return;
		}

		string text = string.Format(LangHelper.GetText(90500026), "50");
		UIMessageBox.SetMessage(text);
		UIMessageBox.Set(GoldPurchaseSuccess);

		mCurGoldGoods = CommonEnum.GoldGoodsType.GoodsB;
	}

	public void OnGoldGoodsCPurchaseClick()
	{
		if (LocalInfo.myGem < 100)
		{
			UIMessageBox.Set(UIMessageBox.Type.NotEnoughGem);
			return;
		}

		string text = string.Format(LangHelper.GetText(90500026), "100");
		UIMessageBox.SetMessage(text);
		UIMessageBox.Set(GoldPurchaseSuccess);

		mCurGoldGoods = CommonEnum.GoldGoodsType.GoodsC;
	}

	public void OnGoldGoodsDPurchaseClick()
	{
		if (LocalInfo.myGem < 500)
		{
			UIMessageBox.Set(UIMessageBox.Type.NotEnoughGem);
			return;
		}

		string text = string.Format(LangHelper.GetText(90500026), "500");
		UIMessageBox.SetMessage(text);
		UIMessageBox.Set(GoldPurchaseSuccess);

		mCurGoldGoods = CommonEnum.GoldGoodsType.GoodsD;
	}

	/// <summary>
	/// Applies the pack recorded in mCurGoldGoods: it subtracts the gem price, adds gold through
	/// Recorder and shows the reward popup. For example, GoodsB takes 50 gems and gives 52500 gold.
	/// The balance is not checked again here.
	/// </summary>
	public void GoldPurchaseSuccess()
	{
		switch (mCurGoldGoods)
		{
		case CommonEnum.GoldGoodsType.GoodsA:
			LocalInfo.myGem -= 10;
			Recorder.instance.AddMyGold(10000);
			CommonUIRoot.Instance.kReward.GainGoldGoodsReward(mCurGoldGoods, 10000);
			break;

		case CommonEnum.GoldGoodsType.GoodsB:
			LocalInfo.myGem -= 50;
			Recorder.instance.AddMyGold(52500);
			CommonUIRoot.Instance.kReward.GainGoldGoodsReward(mCurGoldGoods, 52500);
			break;

		case CommonEnum.GoldGoodsType.GoodsC:
			LocalInfo.myGem -= 100;
			Recorder.instance.AddMyGold(110000);
			CommonUIRoot.Instance.kReward.GainGoldGoodsReward(mCurGoldGoods, 110000);
			break;

		case CommonEnum.GoldGoodsType.GoodsD:
			LocalInfo.myGem -= 500;
			Recorder.instance.AddMyGold(600000);
			CommonUIRoot.Instance.kReward.GainGoldGoodsReward(mCurGoldGoods, 600000);
			break;
		}

		// Runs after every branch, so the top menu's gold and gem labels show the new totals.
		LobbyUIRoot.Instance.kTopMenu.Refresh();
	}

	/// <summary>
	/// Gem packs go entirely through InAppPurchaser; this screen does not change the gem count for
	/// them.
	/// </summary>
	public void OnGemGoodsAPurchaseClick()
	{
		InAppPurchaser.Instance.BuyGemGoodsA();
	}

	public void OnGemGoodsBPurchaseClick()
	{
		InAppPurchaser.Instance.BuyGemGoodsB();
	}

	public void OnGemGoodsCPurchaseClick()
	{
		InAppPurchaser.Instance.BuyGemGoodsC();
	}

	public void OnGemGoodsDPurchaseClick()
	{
		InAppPurchaser.Instance.BuyGemGoodsD();
	}
}
