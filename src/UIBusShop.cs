/*
 * Runs a scrolling bus shop screen: Awake builds one scroll item per bus data entry and records
 * where each license group starts, and SetData must then load the owned buses and per-license
 * baseline stats. When an item settles in the centre, MoveFinish swaps its sprite for a 3D preview
 * and InfomationUpdate fills in stats, buttons and whether the bus can be bought. A purchase runs
 * from OnBuyBusButtonClick through a message box, then optionally GemCheck, which turns gems into
 * parts at ten per gem, and finally BuyCheck, which takes gold and parts and records ownership.
 * mSelectData and mNeedGemCount carry state between those steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIBusShop : UIBase
{
	private UIScrollView mScrollView;
	private UICenterOnChild mScrollCenter;
	private UIGrid mGrid;
	private GameObject mBus3DPreview;
	/// <summary>
	/// Holds the buy button, parts bar and price; InfomationUpdate shows it only for buses not yet
	/// owned.
	/// </summary>
	private GameObject mAssemply;
	/// <summary>
	/// Sprite of the centred item, made transparent by MoveFinish while the 3D preview stands in
	/// for it; DragStart restores its alpha.
	/// </summary>
	private UISprite mCurBusSprite;
	/// <summary>
	/// One scroll item per data index, so mGroupItem[i] matches the UIData.kNumber set to i in
	/// Awake.
	/// </summary>
	private GameObject[] mGroupItem;

	private UISlider mSelectMaxSpeedSlider;
	private UISlider mSelectAccelSlider;
	private UISlider mSelectBrakeSlider;
	private UISlider mSelectPartsSlider;
	private UILabel mSelectBusNameLabel;
	private UILabel mSelectPriceLabel;
	private UILabel mPartsCountLabel;
	private UILabel mSelectInfoLabel;
	private UILabel mSelectLabel;
	private UILabel mNewBusNameLabel;
	private UIButton mNextButton;
	private UIButton mPrevButton;
	private UIButton mBuyButton;
	private UIButton mSelectButton;
	private GameObject mNewBus;

	private UIToggle[] mToggleGroup = new UIToggle[5];

	private int mCurSelectedIndex;
	private int mMaxCount;
	/// <summary>
	/// Holds, for license L, the data index of its first bus at slot L-1; filled in Awake on the
	/// assumption that entries are grouped by license in ascending order.
	/// </summary>
	private int[] mLicenseGroupIndex = new int[5];

	/// <summary>
	/// Buses the player owns; rebuilt by SetData and extended by BuyCheck, and checked by
	/// InfomationUpdate to choose which buttons to show.
	/// </summary>
	private List<DT_BusData_Info> mMyBusList = new List<DT_BusData_Info>();

	private DT_BusData_Info mSelectData;
	private UILabel mSelectMaxContLabel;
	private UILabel mSelectMaxSpeedLabel;
	private UILabel mSelectAccelLabel;
	private UILabel mSelectBrakeLabel;
	private UILabel mSelectAddTimeLabel;

	/// <summary>
	/// Baseline abilities per license, slot License-1, against which InfomationUpdate colours the
	/// stat labels.
	/// </summary>
	private GameData.BusAbility[] mStandardBusData = new GameData.BusAbility[5];
	/// <summary>
	/// Set by SetData once mStandardBusData is filled; until then InfomationUpdate leaves the stat
	/// label colours untouched.
	/// </summary>
	private bool mDirty = false;
	/// <summary>
	/// Gems needed to cover missing parts, worked out in OnBuyBusButtonClick and spent by GemCheck.
	/// </summary>
	private int mNeedGemCount;

	private void Awake()
    {
		// Find returns null for a missing child, so every path in Awake must exist in the
		// hierarchy or the GetComponent call after it throws.
		mScrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
		mScrollCenter = mScrollView.transform.Find("Grid").GetComponent<UICenterOnChild>();
		mGrid = mScrollView.transform.Find("Grid").GetComponent<UIGrid>();
		
		mBus3DPreview = transform.Find("SelectBus/Preview").gameObject;
		// Stays hidden until the first MoveFinish centres an item.
		mBus3DPreview.SetActive(false);

		mAssemply = transform.Find("SelectBus/Assembly").gameObject;

		mNextButton = transform.Find("SelectMove/NextButton").GetComponent<UIButton>();
		mPrevButton = transform.Find("SelectMove/PrevButton").GetComponent<UIButton>();
		mBuyButton = transform.Find("SelectBus/Assembly/BuyButton").GetComponent<UIButton>();
		mSelectButton = transform.Find("SelectBus/SelectButton").GetComponent<UIButton>();
		mSelectMaxSpeedSlider = transform.Find("SelectBus/Value/MaxSpeed").GetComponent<UISlider>();
		mSelectAccelSlider = transform.Find("SelectBus/Value/Accel").GetComponent<UISlider>();
		mSelectBrakeSlider = transform.Find("SelectBus/Value/Break").GetComponent<UISlider>();
		mSelectAddTimeLabel = transform.Find("SelectBus/Value/AddTime").GetComponent<UILabel>();
		mSelectPartsSlider = transform.Find("SelectBus/Assembly/Parts").GetComponent<UISlider>();
		mSelectPriceLabel = transform.Find("SelectBus/Assembly/Gold/PriceLabel").GetComponent<UILabel>();
		mSelectMaxContLabel = transform.Find("SelectBus/Value/ContainLabel").GetComponent<UILabel>();
		mSelectBusNameLabel = transform.Find("SelectBus/BusName").GetComponent<UILabel>();
		mPartsCountLabel = transform.Find("SelectBus/Assembly/Parts/CountLabel").GetComponent<UILabel>();
		mSelectInfoLabel = transform.Find("SelectBus/Assembly/InfoLabel").GetComponent<UILabel>();
		mSelectLabel = transform.Find("SelectBus/SelectedLabel").GetComponent<UILabel>();
		mSelectAccelLabel = transform.Find("SelectBus/Value/Accel/Label").GetComponent<UILabel>();
		mSelectBrakeLabel = transform.Find("SelectBus/Value/Break/Label").GetComponent<UILabel>();
		mSelectMaxSpeedLabel = transform.Find("SelectBus/Value/MaxSpeed/Label").GetComponent<UILabel>();
		mNewBusNameLabel = transform.Find("NewBus/BusNameLabel").GetComponent<UILabel>();
		mNewBusNameLabel.text = string.Empty;

		for (int i=0; i<5; i++)
		{
			// Toggles Category1 to Category5 stand for licenses 1 to 5 and are switched on by
			// MoveFinish.
			mToggleGroup[i] = transform.Find("ButtonGrid/Category"+ (i+1)).GetComponent<UIToggle>();
		}

		mNewBus = transform.Find("NewBus").gameObject;
		mNewBus.SetActive(false);

		// The template item is used as item 0 and cloned for every other index.
		GameObject originItem = mScrollCenter.transform.Find("Item").gameObject;

		mMaxCount = CDT_BusData_Manager.Instance.GetInfoSize();
		mGroupItem = new GameObject[mMaxCount];
		int curLicense = 0;

		for (int i = 0; i < mMaxCount; i++)
		{
			DT_BusData_Info info = CDT_BusData_Manager.Instance.GetInfoByIndex(i);
			// The index is stored under the previous license value, so with licenses 1,1,2,2,2,3
			// the group starts become 0 at slot 0, 2 at slot 1 and 5 at slot 2.
			if( curLicense != info.License )
			{ 
				mLicenseGroupIndex[curLicense] = i;
				curLicense = info.License; 
			}

			UIData data = null;

			if (i == 0)
			{
				mGroupItem[i] = originItem;
				data = originItem.GetComponent<UIData>();
			}
			else {
				// 더미오브젝트 생성.
				GameObject newItemObj = UnityEngine.Object.Instantiate(originItem);
				// Reparented clones get their local scale and position reset so the grid, not the
				// template's transform, decides where they sit.
				newItemObj.transform.parent = mGrid.transform;
				newItemObj.transform.localScale = Vector2.one;
				newItemObj.transform.localPosition = Vector3.zero;
				newItemObj.SetActive(true);
				mGroupItem[i] = newItemObj;
				data = newItemObj.GetComponent<UIData>();
			}

			mGroupItem[i].GetComponentInChildren<UISprite>().spriteName = info.Prefab;
			// kNumber links the item back to its data index, which MoveFinish uses to look up the
			// bus.
			data.kNumber = i;
		}

		// Lays out the new clones in the grid once they have all been created.
		mGrid.Reposition();
	}

	public void SetData ()
	{
		// Cleared first so calling SetData again does not duplicate owned buses.
		mMyBusList.Clear();

		for(int i = 0; i < mMaxCount; i ++)
		{
			DT_BusData_Info info = CDT_BusData_Manager.Instance.GetInfoByIndex(i);

			if (Recorder.instance.IsContainBus(info.ID))
			{
				mMyBusList.Add(info);
                // 튜토리얼 - 잠수함 구매 저장
                if (info.ID == 10000025)
                {
                    IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("submarine");
                }
            }
		}

		// Each of these five IDs fills one baseline slot; InfomationUpdate reads the slot at
		// License-1, so a license with no matching ID keeps a default entry there.
		for (int i = 0; i < CDT_BusData_Manager.Instance.GetInfoSize(); i++) {
			DT_BusData_Info info = CDT_BusData_Manager.Instance.GetInfoByIndex (i);
			if (info.ID == 10000001) {
				GameData.BusAbility newAbility = new GameData.BusAbility ();
				newAbility.contain = info.ContainCount;
				newAbility.accel = info.Accel;
				newAbility.addTime = info.AddTime;
				newAbility.brake = info.Break;
				newAbility.maxSpeed = info.MaxSpeed;
				mStandardBusData [0] = newAbility;
			} else if (info.ID == 10000007) {
				GameData.BusAbility newAbility = new GameData.BusAbility ();
				newAbility.contain = info.ContainCount;
				newAbility.accel = info.Accel;
				newAbility.addTime = info.AddTime;
				newAbility.brake = info.Break;
				newAbility.maxSpeed = info.MaxSpeed;
				mStandardBusData [1] = newAbility;
			} else if (info.ID == 10000013) {
				GameData.BusAbility newAbility = new GameData.BusAbility ();
				newAbility.contain = info.ContainCount;
				newAbility.accel = info.Accel;
				newAbility.addTime = info.AddTime;
				newAbility.brake = info.Break;
				newAbility.maxSpeed = info.MaxSpeed;
				mStandardBusData [2] = newAbility;
			} else if (info.ID == 10000019) {
				GameData.BusAbility newAbility = new GameData.BusAbility ();
				newAbility.contain = info.ContainCount;
				newAbility.accel = info.Accel;
				newAbility.addTime = info.AddTime;
				newAbility.brake = info.Break;
				newAbility.maxSpeed = info.MaxSpeed;
				mStandardBusData [3] = newAbility;
			} else if (info.ID == 10000025) {
				GameData.BusAbility newAbility = new GameData.BusAbility ();
				newAbility.contain = info.ContainCount;
				newAbility.accel = info.Accel;
				newAbility.addTime = info.AddTime;
				newAbility.brake = info.Break;
				newAbility.maxSpeed = info.MaxSpeed;
				mStandardBusData [4] = newAbility;
			}
		}
		// Turns on stat highlighting in InfomationUpdate.
		mDirty = true;
	}

	public override void OnEnableEvent ()
	{
		// Each handler added here is removed in OnDisable; without that pairing, repeated enables
		// would call the handlers more than once.
		mScrollView.onDragStarted += DragStart;
		mScrollCenter.onFinished += MoveFinish;
		mScrollCenter.onCenter += OnCenterDrag;
		// Restarting both scale tweens from the beginning replays the pop-in each time the screen
		// is enabled.
		TweenScale boardTween = transform.Find("SelectBoard").GetComponent<TweenScale>();
		boardTween.ResetToBeginning();
		boardTween.PlayForward();
		TweenScale busTween = transform.Find("SelectBus").GetComponent<TweenScale>();
		busTween.ResetToBeginning();
		busTween.PlayForward();
    }

	void OnDisable ()
	{
		mScrollView.onDragStarted -= DragStart;
		mScrollCenter.onFinished -= MoveFinish;
		mScrollCenter.onCenter -= OnCenterDrag;
	}

	private void Update()
    {
	}

	public void Refresh ()
    {
		gameObject.SetActive(true);
    }

	public void OnOkButtonClick ()
    {
		LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.StageSelect);
	}

	public void OnCancelButtonClick ()
    {
		LobbyUIRoot.Instance.SetMenu(LobbyEnum.Menu.StageSelect);
	}

	public void DragStart ()
    {
		// Undoes MoveFinish: hides the preview and makes the item sprite opaque again so the 2D
		// item shows while scrolling.
		mBus3DPreview.gameObject.SetActive(false);

		if (mCurBusSprite != null)
		{
			Color color = mCurBusSprite.color;
			color.a = 1;
			mCurBusSprite.color = color;
		}
	}

	public void OnNextBusView ()
    {
		// With 10 items, index 9 is the last, so the move stops there.
		if (mMaxCount - 1 <= mCurSelectedIndex)
			return;

		DragStart();

		mCurSelectedIndex++;
		// Details are not refreshed here; the MoveFinish handler refreshes them once centring
		// finishes.
		mScrollCenter.CenterOn(mGroupItem[mCurSelectedIndex].transform);
		PageMoveButtonUpdate(mCurSelectedIndex);
	}

	public void OnPrevBusView ()
    {
		if( mCurSelectedIndex <= 0 )
			return;

		DragStart();

		mCurSelectedIndex--;
		mScrollCenter.CenterOn(mGroupItem[mCurSelectedIndex].transform);
		PageMoveButtonUpdate(mCurSelectedIndex);
	}

	void PageMoveButtonUpdate(int _page)
    {
		// 우측면 첫 페이지
		if (_page == 0)
		{
			// Prev is hidden on the first item and Next on the last; with a single item both are
			// hidden.
			mPrevButton.gameObject.SetActive(false);
		}
		else
		{				
			mPrevButton.gameObject.SetActive(true);
		}

		// 좌측면 끝페이지
		if (_page == mGroupItem.Length-1)
		{					
			mNextButton.gameObject.SetActive(false);
		}
		else
		{
			mNextButton.gameObject.SetActive(true);
		}
	}

	public void OnLicense1Click ()
    {
		DragStart();

		// Jumps to the first bus of license 1; unlike the Next and Prev handlers, these license
		// handlers leave the page buttons as they are.
		int index = mLicenseGroupIndex[0];
		mCurSelectedIndex = index;
		mScrollCenter.CenterOn(mGroupItem[index].transform);
	}

	public void OnLicense2Click ()
    {
		DragStart();

		int index = mLicenseGroupIndex[1];
		mCurSelectedIndex = index;
		mScrollCenter.CenterOn(mGroupItem[index].transform);
	}

	public void OnLicense3Click ()
    {
		DragStart();

		int index = mLicenseGroupIndex[2];
		mCurSelectedIndex = index;
		mScrollCenter.CenterOn(mGroupItem[index].transform);
	}

	public void OnLicense4Click ()
    {
		DragStart();

		int index = mLicenseGroupIndex[3];
		mCurSelectedIndex = index;
		mScrollCenter.CenterOn(mGroupItem[index].transform);
	}

	public void OnLicense5Click ()
    {
		DragStart();

		int index = mLicenseGroupIndex[4];
		mCurSelectedIndex = index;
		mScrollCenter.CenterOn(mGroupItem[index].transform);
	}
	public void OnCenterDrag(GameObject _obj)
	{
		// Finds the index of the centred object; if it is not one of the items, mCurSelectedIndex
		// keeps its old value.
		for (int i = 0; i < mGroupItem.Length; i++)
		{
			if( mGroupItem[i] == _obj )
			{ 
				mCurSelectedIndex = i;
				break;
			}
		}
		PageMoveButtonUpdate(mCurSelectedIndex);
	}
	
	public void MoveFinish ()
	{
		mBus3DPreview.gameObject.SetActive(true);

		// The sprite is made transparent so the 3D preview takes its place.
		mCurBusSprite = mScrollCenter.centeredObject.GetComponentInChildren<UISprite>();
		Color color = mCurBusSprite.color;
		color.a = 0;
		mCurBusSprite.color = color;

		// kNumber, set in Awake, gives the data index of the centred item.
		UIData bus = mScrollCenter.centeredObject.GetComponent<UIData>();
		DT_BusData_Info info = CDT_BusData_Manager.Instance.GetInfoByIndex(bus.kNumber);
		// Takes a model for the bus prefab from the pool and shows it in the preview.
		GameObject previewBus = PoolManager.Instance.GetControlBus(info.Prefab);
		BusPreview.Instance.Attach (previewBus);
		InfomationUpdate (info);
		mCurSelectedIndex = bus.kNumber;

        // Keeps the category toggles in step with the centred bus; a license outside 1 to 5
        // changes no toggle.
        switch (info.License)
        {
            case 1:
                mToggleGroup[0].value = true;
                break;
            case 2:
                mToggleGroup[1].value = true;
                break;
            case 3:
                mToggleGroup[2].value = true;
                break;
            case 4:
                mToggleGroup[3].value = true;
                break;
            case 5:
                mToggleGroup[4].value = true;
                break;
        }
    }

	private void InfomationUpdate (DT_BusData_Info _info)
	{
		// Each stat becomes a 0 to 1 ratio against its RuleInfo maximum; the label shows the ratio
		// times 100 truncated by the int cast, so 0.857 reads 85.
		float maxSpeed = (_info.MaxSpeed / RuleInfo.MAX_BUS_SPEED); // 35이 맥스
		float accel = _info.Accel / RuleInfo.MAX_BUS_ACCEL; // 12000이 맥스
		float brake = _info.Break / RuleInfo.MAX_BUS_BREAK; // 12가 맥스

		mSelectMaxSpeedLabel.text = ((int)(maxSpeed * 100)).ToString();
		mSelectAccelLabel.text = ((int)(accel * 100)).ToString();
		mSelectBrakeLabel.text = ((int)(brake * 100)).ToString();

		mSelectMaxSpeedSlider.value = maxSpeed;
		mSelectAccelSlider.value = accel;
		mSelectBrakeSlider.value = brake;

		mSelectData = _info;

		// Info text, select button, selected label and buy area all start cleared or hidden, and
		// exactly one of the last three is then shown.
		mSelectInfoLabel.text = string.Empty;

		// 버튼 비활성 모두.
		mSelectButton.gameObject.SetActive(false);
		mSelectLabel.gameObject.SetActive(false);
		mAssemply.SetActive(false);

		// 버스를 가지고 있나?
		if ( mMyBusList.Contains(_info) )
		{
			// 선택된 버스?
			if( LocalInfo.selectBus == _info.ID)
			{
				// Owned and already chosen shows the selected label, owned but not chosen shows
				// the select button, and not owned shows the buy area.
				mSelectLabel.gameObject.SetActive(true);
			}
			// 선택된 거 아닌데 가지고 있을 때,
			else
			{ 
				mSelectButton.gameObject.SetActive(true);
			}
		}
		// 버스 가지고 있지 않을 때,
		else
		{
			mAssemply.SetActive(true);
		}

		mSelectMaxContLabel.text = _info.ContainCount.ToString() + LangHelper.GetText(90200001);
		mSelectBusNameLabel.text = LangHelper.GetText(_info.Name);
		mSelectPriceLabel.text = StringHelper.ThousandCommaText(_info.Price);
		mSelectAddTimeLabel.text = string.Format(LangHelper.GetText(90500028), _info.AddTime.ToString());

		// Parts needed grow threefold per license: 400, 1200, 3600, 10800, 32400; any other
		// license leaves it at 0 and the parts label unchanged.
		int myPartsCount = LocalInfo.myBusParts;
		int needPartsCount = 0;

		switch(_info.License)
        {
			case 1:
				needPartsCount = 400;
				mPartsCountLabel.text = StringHelper.ThreeMix(myPartsCount.ToString(), "/", (400).ToString());
				mSelectPartsSlider.value = myPartsCount / 400.0f;
				break;

			case 2:
				needPartsCount = 1200;
				mPartsCountLabel.text = StringHelper.ThreeMix(myPartsCount.ToString(), "/", (1200).ToString());
				mSelectPartsSlider.value = myPartsCount / 1200.0f;
				break;

			case 3:
				needPartsCount = 3600;
				mPartsCountLabel.text = StringHelper.ThreeMix(myPartsCount.ToString(), "/", (3600).ToString());
				mSelectPartsSlider.value = myPartsCount / 3600.0f;
				break;

			case 4:
				needPartsCount = 10800;
				mPartsCountLabel.text = StringHelper.ThreeMix(myPartsCount.ToString(), "/", (10800).ToString());
				mSelectPartsSlider.value = myPartsCount / 10800.0f;
				break;

			case 5:
				needPartsCount = 32400;
				mPartsCountLabel.text = StringHelper.ThreeMix(myPartsCount.ToString(), "/", (32400).ToString());
				mSelectPartsSlider.value = myPartsCount / 32400.0f;
				break;
		}

		// A stat above the baseline of the same license is shown orange and any other value blue;
		// this indexes by License-1, so it needs a license from 1 to 5.
		if (mDirty == true) {
			if (mStandardBusData [(_info.License - 1)].accel < _info.Accel) {
				mSelectAccelLabel.color = ColorHelper.HexToColor ("FF8400"); // 노랑하이라이트
			} else {
				mSelectAccelLabel.color = ColorHelper.HexToColor ("005C9D"); // 파랑 아규먼트

			}

			if (mStandardBusData [(_info.License - 1)].contain < _info.ContainCount) {
				mSelectMaxContLabel.color = ColorHelper.HexToColor ("FF8400"); // 노랑하이라이트
			} else {
				mSelectMaxContLabel.color = ColorHelper.HexToColor ("005C9D"); // 파랑 아규먼트
			}
			if (mStandardBusData [(_info.License - 1)].maxSpeed < _info.MaxSpeed) {
				mSelectMaxSpeedLabel.color = ColorHelper.HexToColor ("FF8400"); // 노랑하이라이트
			} else {
				mSelectMaxSpeedLabel.color = ColorHelper.HexToColor ("005C9D"); // 파랑 아규먼트
			}

			if (mStandardBusData [(_info.License - 1)].brake < _info.Break) {
				mSelectBrakeLabel.color = ColorHelper.HexToColor ("FF8400"); // 노랑하이라이트
			} else {
				mSelectBrakeLabel.color = ColorHelper.HexToColor ("005C9D"); // 파랑 아규먼트
			}
			if (mStandardBusData [(_info.License - 1)].addTime < _info.AddTime) {
				mSelectAddTimeLabel.color = ColorHelper.HexToColor ("FF8400"); // 노랑하이라이트
			} else {
				mSelectAddTimeLabel.color = ColorHelper.HexToColor ("005C9D"); // 파랑 아규먼트
			}
		}


		// 있는지 체크해서 없는 경우 - 구입불가
		if (!IsLowLicenseBusContain (_info.License)) {
			// The checks run in order and the first one that fails sets the message and disables
			// the buy button; licenses 1 and 2 always pass this first check.
			mSelectInfoLabel.text = string.Format (LangHelper.GetText (90500029), (_info.License - 1));
			mSelectInfoLabel.color = Color.red;
			mBuyButton.isEnabled = false;
		}
		// 라이센스에 의한 구매 불가.
		else if (LocalInfo.myLicenseLev < _info.License) {
			// The player's license level must be at least the bus's license.
			mSelectInfoLabel.text = LangHelper.GetText (90200022);
			mSelectInfoLabel.color = Color.red;
			mBuyButton.isEnabled = false;
		}
		// 골드에 의한 구매 불가.
		else if (LocalInfo.myGold < _info.Price) {
			// Gold must cover the price.
			mSelectInfoLabel.text = LangHelper.GetText (90200017);
			mSelectInfoLabel.color = Color.red;
			mBuyButton.isEnabled = false;
		}
		// 부품과 젬에 의한 구매 불가.
		else if (needPartsCount > myPartsCount + LocalInfo.myGem * 10) {
			// Each gem counts as 10 parts: needing 3600 with 3000 parts and 50 gems gives 3000 +
			// 500 = 3500, so the button stays disabled.
			mSelectInfoLabel.text = LangHelper.GetText (90200016);
			mSelectInfoLabel.color = Color.red;
			mBuyButton.isEnabled = false;
		} 
		// 다 가능.
		else {
			// Every check passed, so the buy button is enabled.
			mSelectInfoLabel.text = LangHelper.GetText (90200018);
			mSelectInfoLabel.color = ColorHelper.HexToColor ("00C900");
            mBuyButton.isEnabled = true;
		}
	}

	bool IsLowLicenseBusContain(int _licenseLev){
		// Licenses 1 and 2 need no earlier bus; higher licenses need an owned bus one level below,
		// so license 4 needs a license 3 bus.
		if (_licenseLev == 1 || _licenseLev == 2) {
			return true;
		}
		for (int i = 0; i < mMyBusList.Count; i++) {
			if (mMyBusList [i].License == (_licenseLev - 1)) {
				return true;
			}
		}
		return false;
	}

	public void OnBuyBusButtonClick ()
    {
		// This parts table matches those in InfomationUpdate and BuyCheck and must stay in step
		// with them.
		int needPartsForBuy = 0;
		switch (mSelectData.License)
		{
		case 1:
			needPartsForBuy = 400;
			break;
		case 2:
			needPartsForBuy = 1200;
			break;
		case 3:
			needPartsForBuy = 3600;
			break;
		case 4:
			needPartsForBuy = 10800;
			break;
		case 5:
			needPartsForBuy = 32400;
			break;
		}
		int myPartsCount = LocalInfo.myBusParts;

		// Only the license is checked again here; the gold and lower-license checks depend on
		// InfomationUpdate having disabled the buy button.
		if (LocalInfo.myLicenseLev < mSelectData.License)
		{
			// 해당 면허가 없어서 구매할 수 없습니다.
			UIMessageBox.Set (UIMessageBox.Type.BusLicenseHigh);
			return;
		}
		else if (myPartsCount < needPartsForBuy)
		{
			// Missing parts are turned into gems, rounding up: 1200 needed with 1155 owned leaves
			// 45, giving 4 gems plus 1 for the remainder, so 5.
			int needParts = needPartsForBuy - myPartsCount;
			mNeedGemCount = needParts / 10;
			mNeedGemCount += needParts % 10 == 0 ? 0 : 1;

			string str = string.Format(LangHelper.GetText(90500002), needParts.ToString(), mNeedGemCount);
			// GemCheck runs as the confirm callback, and BuyCheck follows it.
			UIMessageBox.Set (UIMessageBox.Type.None, GemCheck);
			UIMessageBox.SetMessage (str);
		}
		else
		{
			string str = string.Format(LangHelper.GetText(90500001), needPartsForBuy.ToString(), mSelectData.Price.ToString());
			// Enough parts, so confirming goes straight to BuyCheck.
			UIMessageBox.Set (UIMessageBox.Type.None, BuyCheck);
			UIMessageBox.SetMessage (str);
		}
	}

	public void GemCheck()
    {
		// Gems are checked again at confirm time in case the count changed since the message was
		// built.
		if (LocalInfo.myGem < mNeedGemCount)
		{
			UIMessageBox.Set(UIMessageBox.Type.NotEnoughGem);
			return;
		}

		// Because gems were rounded up, up to 9 extra parts may remain: 5 gems add 50 parts to
		// 1155, making 1205, and BuyCheck's 1200 leaves 5.
		int val = mNeedGemCount * 10;
		LocalInfo.myGem -= mNeedGemCount;
		LocalInfo.myBusParts += val;
		BuyCheck();
	}

	public void BuyCheck()
    {
		// Shows the new-bus panel and replays its tweens from the start.
		SoundManager.Instance.PlayEffect("Celebration");
		mNewBus.SetActive(true);
		UITweener [] aTweener = mNewBus.GetComponentsInChildren<UITweener>();
		for (int i = 0; i < aTweener.Length; ++i) {
			aTweener [i].ResetToBeginning ();
			aTweener [i].PlayForward ();
		}

		// Ownership is recorded both in Recorder and in mMyBusList so the InfomationUpdate call
		// below sees the bus as owned.
		LocalInfo.myGold -= mSelectData.Price;
		Recorder.instance.ContainBus(mSelectData.ID);
		mMyBusList.Add(mSelectData);

		switch (mSelectData.License)
		{
		case 1:
			// Takes the same amount per license that OnBuyBusButtonClick required.
			LocalInfo.myBusParts -= 400;
			break;
		case 2:
			LocalInfo.myBusParts -= 1200;
			break;
		case 3:
			LocalInfo.myBusParts -= 3600;
			break;
		case 4:
			LocalInfo.myBusParts -= 10800;
			break;
		case 5:
			LocalInfo.myBusParts -= 32400;
			break;
		}

		mNewBusNameLabel.text = LangHelper.GetText(mSelectData.Name);

		LobbyUIRoot.Instance.kTopMenu.Refresh();
		// Redrawn now that the bus is owned, so the buy area is replaced by the select button.
		InfomationUpdate(mSelectData);
	}

	public void OnSelectBusClick ()
    {
		// Redrawing swaps the select button for the selected label, since the bus now matches
		// LocalInfo.selectBus.
		LocalInfo.selectBus = mSelectData.ID;
		InfomationUpdate(mSelectData);
	}

	public void NewBusConfirm ()
    {
		mNewBus.SetActive(false);
	}
}
