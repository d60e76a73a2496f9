/*
 * Awake publishes the component as the static Instance and sets kInstanceDone; OnPrepare does no
 * work.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GoogleService : SequenceController
{
    public enum SingState
    {
        None,
        Trying,
        Connect,
        Failed
    }

    public static GoogleService Instance;

    //! 리더 보드 ID
    private const string LEADER_BOARD_ID = "YOUR_LEADERBOARD_ID";

    
    private void Awake()
    {
        // If a second GoogleService wakes, it overwrites Instance, so the last one awakened is the
        // one reached.
        Instance = this;

        kInstanceDone = true;
    }

    public override void OnPrepare()
    {
    }
}
