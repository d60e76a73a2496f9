/*
 * Keeps one UI root alive across scene loads and gives other code its shared panels through
 * Instance. It also routes the Escape key and the ad overlay between this root and the lobby or
 * stage roots. Awake finds the panels, hides every UIBase child and then shows only the title.
 * OnUpdate polls Escape each frame. StartAD and AdBoxRelease turn the UICamera of the stage and
 * lobby roots off and back on, for whichever of them Manager reports as loaded.
 */
using UnityEngine;

public class CommonUIRoot : SequenceController
{
	/// <summary>
	/// Assigned in Awake. UIMessageBox's static Set methods reach the popup through this field, so
	/// Awake must run before any of them is called.
	/// </summary>
	public static CommonUIRoot Instance = null;
	
	//Las View
	[HideInInspector] public Camera kCamera		                     = null;
	[HideInInspector] public UILog kLog  		                     = null;
	[HideInInspector] public UITitle kTitle                              = null;
	[HideInInspector] public UIMessageBox kMessage                       = null;
	[HideInInspector] public UIReward kReward                            = null;
	[HideInInspector] public GameObject kADBox                           = null;

	//하위 UI 알고리즘종속을 줄이기 위해 모든 로컬UI를 여기에 모음
	private UIBase[] mAllUIBaseArr = null;
	
	void Awake()
	{
		//유지되는 UI입니다
		DontDestroyOnLoad(this.gameObject);
		
		Instance          = this;
		this.kInstanceDone = true;
		
		this.kCamera      = this.transform.Find("Camera").GetComponent<Camera>();
		this.kTitle       = this.transform.GetComponentInChildren<UITitle>(true);
		this.kMessage     = this.transform.GetComponentInChildren<UIMessageBox>(true);
		this.kLog         = this.transform.GetComponentInChildren<UILog>(true);
		this.kReward      = this.transform.GetComponentInChildren<UIReward>(true);
		this.kADBox       = this.kCamera.transform.Find("CenterAnchor/AdBox").gameObject;
		this.kADBox.gameObject.SetActive(false);
		// Inactive children are included, and the loop hides all of them, the title among them.
		this.mAllUIBaseArr = this.transform.GetComponentsInChildren<UIBase>(true);
		for(int i=0; i<this.mAllUIBaseArr.Length; ++i)this.mAllUIBaseArr[i].gameObject.SetActive(false);
		
		// The title is a UIBase that the loop hid, so it has to be shown again after the loop.
		// UILog is not a UIBase, so it is hidden on its own.
		this.kTitle.gameObject.SetActive(true);
		this.kLog.gameObject.SetActive(false);
	}
	
	public override void OnStart()
	{
	}
	
	public override void OnUpdate()
	{
		BackspaceKeyUpdate();
	}
	
	/// <summary>
	/// Both flags can be set at once, and then both scene cameras are disabled until AdBoxRelease
	/// turns them back on.
	/// </summary>
	public void StartAD()
	{
		if(Manager.kIsLoadedStage)
		{
			UICamera cam = StageUIRoot.Instance.kCamera.GetComponent<UICamera>();
			cam.enabled = false;
		}
		if(Manager.kIsLoadedLobby)
		{
			UICamera cam = LobbyUIRoot.Instance.kCamera.GetComponent<UICamera>();
			cam.enabled = false;
		}
		this.kADBox.gameObject.SetActive(true);
	}
	
	public void FinishAD()
	{
		// AdBoxRelease is looked up by name 0.1 seconds later, so renaming it stops the ad box
		// from closing.
		this.Invoke("AdBoxRelease",0.1f);
	}
	
	public void AdBoxRelease()
	{
		if(Manager.kIsLoadedStage)
		{
			UICamera cam = StageUIRoot.Instance.kCamera.GetComponent<UICamera>();
			cam.enabled = true;
		}
		if(Manager.kIsLoadedLobby)
		{
			UICamera cam = LobbyUIRoot.Instance.kCamera.GetComponent<UICamera>();
			cam.enabled = true;
		}
		this.kADBox.gameObject.SetActive(false);
	}
	
	void BackspaceKeyUpdate()//리사이클 뷰에 소속된 개체뿐만 아니라 전역적으로 관리할 필요가 있음
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// An open message box takes Escape first and is cancelled. Only when no box is shown
			// do the lobby and stage roots get Backspace, and both get it if both instances exist.
			if(this.kMessage.isActiveAndEnabled)
			{
				this.kMessage.OnCancelClick();
			}
			else
			{
				if( LobbyUIRoot.Instance != null )
				{
					LobbyUIRoot.Instance.Backspace();
				}
				
				if( StageUIRoot.Instance != null )
				{
					StageUIRoot.Instance.Backspace();
				}
			}
		}
	}
}
