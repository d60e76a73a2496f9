/*
 * Shows a reward icon with a count and plays a celebration sound. Each Gain method activates the
 * panel and one child icon, then sets the label, so a count of 3 shows "X 3". Disabling the panel,
 * by the skip button or otherwise, runs Release, which hides every icon. The next Gain call then
 * starts from a blank panel.
 */
using UnityEngine;

public class UIReward : UIBase
{
	UILabel mRewardCountLabel		 = null;

	GameObject mAdReward             = null;
	/// <summary>
	/// Awake fills exactly four slots, so Release needs GoldGoodsType.Max to be 4. A larger value
	/// leaves null slots that Release touches.
	/// </summary>
	GameObject[] mGoldGoodsArr       = new GameObject[(int)CommonEnum.GoldGoodsType.Max];
	/// <summary>
	/// GainGemGoodsReward indexes this by the CashGoodsType value, so that value must be 0 to 3.
	/// </summary>
	GameObject[] mGemGoodsArr        = new GameObject[4];
	
	void Awake()
	{
		this.mRewardCountLabel           = this.transform.Find("Label").GetComponent<UILabel>();
		
		this.mAdReward                   = this.transform.Find("AD").gameObject;
		this.mGoldGoodsArr[0]            = this.transform.Find("GoldGoodsA").gameObject;
		this.mGoldGoodsArr[1]            = this.transform.Find("GoldGoodsB").gameObject;
		this.mGoldGoodsArr[2]            = this.transform.Find("GoldGoodsC").gameObject;
		this.mGoldGoodsArr[3]            = this.transform.Find("GoldGoodsD").gameObject;
		this.mGemGoodsArr[0]             = this.transform.Find("GemGoodsA").gameObject;
		this.mGemGoodsArr[1]             = this.transform.Find("GemGoodsB").gameObject;
		this.mGemGoodsArr[2]             = this.transform.Find("GemGoodsC").gameObject;
		this.mGemGoodsArr[3]             = this.transform.Find("GemGoodsD").gameObject;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}

	void Release()
	{
		this.mAdReward.gameObject.SetActive(false);
		for(int i=0; i<this.mGoldGoodsArr.Length; ++i) this.mGoldGoodsArr[i].SetActive(false);
		for(int i=0; i<this.mGemGoodsArr.Length; ++i) this.mGemGoodsArr[i].SetActive(false);
	}

	void OnDisable()
	{
		this.Release();
	}
	
	/// <summary>
	/// Calling a Gain method while the panel is already showing adds a second icon beside the
	/// first, because only disabling clears icons.
	/// </summary>
	public void GainFreeRewardGem(int _gemCnt)
	{
		SoundManager.Instance.PlayEffect("Celebration");

		this.gameObject.SetActive(true);
		
		this.mAdReward.SetActive(true);
		
		this.mRewardCountLabel.text = "X "+_gemCnt.ToString();	
	}

	public void GainGoldGoodsReward(CommonEnum.GoldGoodsType _type, int _cnt)
	{
		SoundManager.Instance.PlayEffect("Celebration");
		
		this.gameObject.SetActive(true);
		
		// Indexed by the enum value, matching the A to D order used in Awake.
		this.mGoldGoodsArr[(int)_type].SetActive(true);
		
		this.mRewardCountLabel.text = "X "+_cnt.ToString();
	}
	
	public void GainGemGoodsReward(CommonEnum.CashGoodsType _type, int _cnt)
	{
		SoundManager.Instance.PlayEffect("Celebration");

		this.gameObject.SetActive(true);
				
		this.mGemGoodsArr[(int)_type].SetActive(true);
		
		this.mRewardCountLabel.text = "X "+_cnt.ToString();
	}

	public void OnSkipButtonClick()
	{
		this.gameObject.SetActive(false);
	}
}
