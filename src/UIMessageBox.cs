/*
 * Drives the one shared popup held by CommonUIRoot. Each static Set overload activates it and
 * picks a button layout: ok and cancel, a single confirm, or two buttons with custom labels. Then
 * it calls SetType, which stores the callbacks, replays the open tweens and fills the body text
 * for the given Type. OnOkClick and OnCancelClick hide the popup before they run the stored
 * callback. The title and body labels are static, so SetMessage changes the text without an
 * instance.
 */
using UnityEngine;

public class UIMessageBox : UIBase
{
	public enum Type
	{
		None,
		UsedCoupon,
		NotCoupon,
		BusLicenseHigh,
		NotEnoughGem,
		WarningRestart,
		WarningGoToLobby,
		Quit,
	}
	
	public delegate void Func();
	/// <summary>
	/// Replaced on every SetType call, so a callback from an earlier popup never runs for a later
	/// one.
	/// </summary>
	Func mOkExcuteFunc            = null;
	Func mCancelExcuteFunc        = null;
	
	/// <summary>
	/// Static and assigned in Awake, so SetMessage and SetType write to the labels of the last
	/// instance to wake.
	/// </summary>
	[HideInInspector] public static UILabel kContentsLabel  = null;
	[HideInInspector] public static UILabel kTitleLabel     = null;
	UIButton mOkBtn                                         = null;
	UIButton mCancelBtn                                     = null;
	UIButton mConfirmBtn                                    = null;
	
	UIButton mLeftBtn                                       = null;
	UIButton mRightBtn                                      = null;
	UILabel mLeftBtnLabel                                   = null;
	UILabel mRightBtnLabel                                  = null;
	TweenScale mPopupScaleTween                             = null;
	TweenAlpha mPopupAlphaTween                             = null;
	UIPlaySound mOkSound                                    = null;
	
	
	void Awake()
	{
		this.mPopupScaleTween                   = this.transform.Find("Pivot").GetComponent<TweenScale>();
		this.mPopupAlphaTween                   = this.transform.Find("Pivot").GetComponent<TweenAlpha>();
		
		UIMessageBox.kTitleLabel                = this.transform.Find("Pivot/Title/Label").GetComponent<UILabel>();
		UIMessageBox.kContentsLabel             = this.transform.Find("Pivot/Label").GetComponent<UILabel>();
		
		this.mOkBtn                             = this.transform.Find("Pivot/OkButton").GetComponent<UIButton>();
		this.mCancelBtn                         = this.transform.Find("Pivot/CancelButton").GetComponent<UIButton>();
		this.mConfirmBtn                        = this.transform.Find("Pivot/ConfirmButton").GetComponent<UIButton>();
		this.mLeftBtn                           = this.transform.Find("Pivot/LeftButton").GetComponent<UIButton>();
		this.mRightBtn                          = this.transform.Find("Pivot/RightButton").GetComponent<UIButton>();
		this.mLeftBtnLabel                      = this.transform.Find("Pivot/LeftButton/Label").GetComponent<UILabel>();
		this.mRightBtnLabel                     = this.transform.Find("Pivot/RightButton/Label").GetComponent<UILabel>();
		
		this.mOkSound                           = this.mOkBtn.GetComponent<UIPlaySound>();
	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	/// <summary>
	/// Uses Type.None, so SetType leaves the body text as it was, and cancel does nothing.
	/// </summary>
	public static void Set(Func _func)
	{
		CommonUIRoot.Instance.kMessage.gameObject.SetActive(true);
		CommonUIRoot.Instance.kMessage.OkAndCancelType ();
		CommonUIRoot.Instance.kMessage.SetType(UIMessageBox.Type.None, _func);
	}
	
	public static void Set(UIMessageBox.Type _type, Func _okFunc, Func _cancel = null)
	{
		CommonUIRoot.Instance.kMessage.gameObject.SetActive(true);
		CommonUIRoot.Instance.kMessage.OkAndCancelType ();
		CommonUIRoot.Instance.kMessage.SetType (_type, _okFunc, _cancel);
	}
	
	/// <summary>
	/// The right action is stored as the ok callback and the left as cancel. Escape calls
	/// OnCancelClick, so it runs the left action.
	/// </summary>
	public static void Set(UIMessageBox.Type _type, string _rightText, string _leftText, Func _rightFunc,Func _leftFunc = null)
	{
		CommonUIRoot.Instance.kMessage.gameObject.SetActive(true);
		CommonUIRoot.Instance.kMessage.CustomType (_rightText, _leftText);
		CommonUIRoot.Instance.kMessage.SetType (_type, _rightFunc, _leftFunc);
	}

	
	/// <summary>
	/// No callbacks are stored, so OnOkClick and OnCancelClick only close the box.
	/// </summary>
	public static void Set(UIMessageBox.Type _type)
	{
		CommonUIRoot.Instance.kMessage.gameObject.SetActive(true);
		CommonUIRoot.Instance.kMessage.ConfirmType ();
		CommonUIRoot.Instance.kMessage.SetType (_type, null, null);
	}

	public void OkAndCancelType()
	{
		this.mOkBtn.gameObject.SetActive (true);
		this.mCancelBtn.gameObject.SetActive (true);
		this.mConfirmBtn.gameObject.SetActive (false);
		
		this.mLeftBtn.gameObject.SetActive (false);
		this.mRightBtn.gameObject.SetActive (false);
	}
	
	public void ConfirmType()
	{
		this.mOkBtn.gameObject.SetActive (false);
		this.mCancelBtn.gameObject.SetActive (false);
		this.mConfirmBtn.gameObject.SetActive (true);
		
		this.mLeftBtn.gameObject.SetActive (false);
		this.mRightBtn.gameObject.SetActive (false);
	}

	public void CustomType(string _rightText, string _leftText)
	{
		this.mOkBtn.gameObject.SetActive (false);
		this.mCancelBtn.gameObject.SetActive (false);
		this.mConfirmBtn.gameObject.SetActive (false);
		this.mLeftBtn.gameObject.SetActive (true);
		this.mLeftBtnLabel.text = _leftText;
		this.mRightBtn.gameObject.SetActive (true);
		this.mRightBtnLabel.text = _rightText;
	}
	
	
	public static void SetMessage(string _msg)
	{
		//커스텀 메세지를 쓰고 싶다면 창을 띄우기전에 하시오.
		//띄우고 난 다음에 하면 사용형태에 따라서 이전 메세지가 나올 수 있습니다.
		UIMessageBox.kContentsLabel.text  = _msg;
	}
	
	public void SetType( Type _type, Func _okFunc, Func _cancelFunc = null)
	{
		this.mOkExcuteFunc = _okFunc;
		this.mCancelExcuteFunc = _cancelFunc;
		
		// The title is cleared on every call. For known Types the body text is replaced below;
		// None and any other value keep what SetMessage wrote.
		UIMessageBox.kTitleLabel.text         = string.Empty;
		
		// Both tweens restart from the beginning, so the pop-in replays even when Set is called
		// while the box is already open.
		this.mPopupScaleTween.ResetToBeginning();
		this.mPopupScaleTween.PlayForward();
		
		this.mPopupAlphaTween.ResetToBeginning();
		this.mPopupAlphaTween.PlayForward();
		
		// Turned back on every call because the two warning cases below turn it off; without this
		// a later popup would stay silent.
		this.mOkSound.enabled = true;
		
		switch(_type)
		{
		case Type.NotCoupon:
			UIMessageBox.kContentsLabel.text = LangHelper.GetText(90500024);
			break;
		case Type.UsedCoupon:
			UIMessageBox.kContentsLabel.text = LangHelper.GetText(90500025);
			break;
		case Type.BusLicenseHigh:
			UIMessageBox.kContentsLabel.text = LangHelper.GetText(90500008);
			break;
		case Type.NotEnoughGem:
			UIMessageBox.kContentsLabel.text = LangHelper.GetText(90500003);
			break;
		case Type.WarningRestart:
			UIMessageBox.kContentsLabel.text = LangHelper.GetText(90500010);
			this.mOkSound.enabled = false;
			break;
		case Type.WarningGoToLobby:
			UIMessageBox.kContentsLabel.text = LangHelper.GetText(90500006);
			this.mOkSound.enabled = false;
			break;
		case Type.Quit:
			UIMessageBox.kContentsLabel.text = LangHelper.GetText(90500007);
			break;
		default:
			break;
		}
	}
	
	public void OnOkClick()
	{
		// Hidden before the callback runs, so a callback that calls Set again leaves the new popup
		// open.
		this.gameObject.SetActive(false);
		if( this.mOkExcuteFunc != null )this.mOkExcuteFunc();
	}
	public void OnCancelClick()
	{
		// Also reached from Escape through CommonUIRoot while the box is active.
		this.gameObject.SetActive(false);
		if(this.mCancelExcuteFunc != null )this.mCancelExcuteFunc();
	}
}
