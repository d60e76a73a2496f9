/*
 * Runs the title and loading screen. Awake fills the labels and calls ActProgress(true), which
 * shows the screen at 0% and rewinds the disappear tweens. ActProgress(false) plays those tweens
 * and hides the screen one second later through ProgressRelease.
 */
using UnityEngine;

public class UITitle : UIBase
{
	UILabel mProgressLabel                = null;
	UILabel mVersionLabel                 = null;
	UILabel mCopyrightPierLabel           = null;
	UILabel mCopyrightCalbeRixLabel       = null;
	
	UITweener[] mDisappearTweens          = null;
	
	void Awake()
	{
		this.mVersionLabel              = this.transform.Find("VersionLabel").GetComponent<UILabel>();
		this.mCopyrightPierLabel        = this.transform.Find("copyright_pier").GetComponent<UILabel>();
		this.mCopyrightCalbeRixLabel    = this.transform.Find("copyright_calberix").GetComponent<UILabel>();
		
		this.mProgressLabel             = this.transform.Find("LoadingLabel").GetComponent<UILabel>();
		this.mProgressLabel.text        = "0%";
		
		this.mVersionLabel.text         = Application.version;//버젼을 표시함
		
		// Inactive children are left out, so tweens on objects hidden at this point are never
		// rewound or played.
		this.mDisappearTweens           = this.transform.GetComponentsInChildren<UITweener>();
		
		this.ActProgress(true);
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public void FirstScreen(bool _isAct)
	{
		this.mVersionLabel.gameObject.SetActive(_isAct);
		this.mCopyrightPierLabel.gameObject.SetActive(_isAct);
		this.mCopyrightCalbeRixLabel.gameObject.SetActive(_isAct);
	}
	
	public void ActProgress(bool _act)
	{
		if(_act)
		{
			// A release still pending from the last load would turn the new loading screen off.
			base.CancelInvoke("ProgressRelease");
			this.gameObject.SetActive(true);
			this.SetProgress(0);
			for(int i=0; i<this.mDisappearTweens.Length; ++i)
			{
				this.mDisappearTweens[i].ResetToBeginning();
				// Disabled after the rewind, so the tweens hold their start state until
				// PlayForward runs them.
				this.mDisappearTweens[i].enabled=false;
			}
		}
		else
		{
			for(int i=0; i<this.mDisappearTweens.Length; ++i)
			{
				this.mDisappearTweens[i].PlayForward();
			}
			// ProgressRelease is looked up by name. ActProgress(true) cancels it if loading starts
			// again within that second.
			base.Invoke("ProgressRelease",1f);
		}
	}
	
	public void SetProgress(int _per)
	{
		this.mProgressLabel.text = StringHelper.TwoMix(_per.ToString(), "%");
	}
	
	void ProgressRelease()
	{
		this.gameObject.SetActive(false);
	}
}
