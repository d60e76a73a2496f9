/*
 * Acts as the stage scene's UI root: it publishes itself through the static Instance, caches its
 * camera and each stage panel in Awake, and exposes calls that show the play panels and open the
 * pause panel. Awake first switches every UIBase child on and then off, so each panel starts
 * hidden. OnPrepare then shows the in-play panels, and Backspace opens pause and freezes scaled
 * time. Other scripts, such as the drive handle, read kCamera through Instance.
 */
using UnityEngine;

public class StageUIRoot : SequenceController
{
    /// <summary>
    /// Assigned in Awake, so the last StageUIRoot to wake is the one other scripts reach.
    /// </summary>
    public static           StageUIRoot     Instance;

    [HideInInspector]
    public UIPad            kUIPad;
    [HideInInspector]
    public UIDriveInfo      kDriveInfo;
    [HideInInspector]
    public UIResult         kResult;
    [HideInInspector]
    public UIPlayState      kPlayState;
    [HideInInspector]
    public UIEmotion        kEmotion;
    [HideInInspector]
    public UIStageTutorial  kTutorial;
    [HideInInspector]
    public UIPause          kPuase;

    [HideInInspector]
    public Camera           kCamera;

    UIBase[]                mAllUIBaseArr;
    
    void Awake()
    {
        Instance = this;
        kInstanceDone = true;

        // Needs a direct child named Camera; Find returns null otherwise and the GetComponent call
        // then throws.
        kCamera         = transform.Find("Camera").GetComponent<Camera>();
        kUIPad          = GetComponentInChildren<UIPad>(true);
        kDriveInfo      = GetComponentInChildren<UIDriveInfo>(true);
        kPlayState      = GetComponentInChildren<UIPlayState>(true);
        kResult         = GetComponentInChildren<UIResult>(true);
        kEmotion        = GetComponentInChildren<UIEmotion>(true);
        kTutorial       = GetComponentInChildren<UIStageTutorial>(true);
        kPuase          = GetComponentInChildren<UIPause>(true);

        // includeInactive is true here and above, so panels that are already hidden are found as
        // well.
        mAllUIBaseArr   = GetComponentsInChildren<UIBase>(true);

        // 모든 자식 UI를 한번 더 함수가 호출 되도록 활성화 한 후 비활성화 시킨다.
        for (int i = 0; i < mAllUIBaseArr.Length; ++i)
        {
            mAllUIBaseArr[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < mAllUIBaseArr.Length; ++i)
        {
            mAllUIBaseArr[i].gameObject.SetActive(false);
        }



        // 스테이지 생성 확인 체크용
        if (Manager.Instance == null)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Common", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            Manager.kNextScene = CommonEnum.SceneType.Stage;
            Manager.kIsLoadedStage = true;
        }
    }

    public override void OnStart()
    {
        
    }

    public override void OnPrepare()
    {
        kUIPad.gameObject.SetActive(true);
        kDriveInfo.gameObject.SetActive(true);
        kPlayState.gameObject.SetActive(true);
        kEmotion.gameObject.SetActive(true);
        kTutorial.gameObject.SetActive(false);

        // Refresh runs on the tutorial even though it was just hidden.
        kTutorial.Refresh();
    }

    public void SetMenu()
    {
    }

    /// <summary> 감정 표시 UI를 초기화 시켜준다. </summary>
    public void Clear()
    {
        kEmotion.Clear();
    }

    /// <summary> 백스페이스 입력 처리. </summary>
    public void Backspace()
    {
        // Back input is ignored while the result panel is showing.
        if (kResult.gameObject.activeSelf)
        {
            return;
        }

        // 일시정지 화면을 띄울때
        if (kPuase.gameObject.activeSelf)
        {
            return;
        }
        else
        {
            kPuase.gameObject.SetActive(true);
            // A timeScale of 0 stops scaled time, so anything driven by Time.deltaTime halts until
            // the value is set back.
            Time.timeScale = 0;
        }
    }
}
