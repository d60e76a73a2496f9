/*
 * Holds the log window's widgets, which Awake finds by fixed child paths. The window moves back to
 * its parent's origin each time it is shown.
 */
using UnityEngine;

public class UILog : MonoBehaviour
{
	[HideInInspector] public UITextList kTextList = null;

	UISprite mTextWindowSpr       = null;
	UIScrollBar mTextScrollBar    = null;
	UILabel mSizeLabel            = null;
	int mMinHeight                = 65;
	
	void Awake()
	{
		this.mTextWindowSpr     = this.transform.Find("TextWindow").GetComponent<UISprite>();
		this.kTextList          = this.transform.Find("TextWindow/Area").GetComponent<UITextList>();
		this.mTextScrollBar     = this.transform.Find("TextWindow/ScrollBar").GetComponent<UIScrollBar>();
		this.mSizeLabel         = this.transform.Find("TextWindow/SizeButton/Label").GetComponent<UILabel>();
		this.mSizeLabel.text    = "-";
	}

	void OnEnable()
	{
		// Re-centres on every enable, dropping any move made while it was last open.
		this.transform.localPosition = Vector3.zero;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public void OnClearButtonClick()
	{
	}
	
	public void OnSizeButtonClick()
	{
	}
	
	public static void AddText(string _msg)
	{
	}

	public void OnCloseButton()
	{
		// Only hides the window. CommonUIRoot also starts it hidden.
		this.gameObject.SetActive(false);
	}
}
