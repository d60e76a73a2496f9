/*
 * Plays courses of the stage scene in simulated time. Each test picks a course through LocalInfo
 * and Stage, starts the engine, then drives by holding pad buttons (DriveTo) or moves the bus
 * straight into stops, cars, walkers or off the map (Serve and direct position writes). It then
 * reads back PlayManager state, the Recorder's saved progress, and HUD labels and sprites found by
 * path under StageUIRoot. Stage must come before EngineOn and any driving. The waits are sized
 * against the course clock, the 1.5 s slide-ins and the door cycle.
 */
using System.Linq;
using CommonEnum;
using StageEnum;
using UnityEngine;
using Xunit;

/// <summary>
/// The drive, on the example's level (Map/Town): the bus starts at x -60 heading east on
/// the lane z = -3; stop 0 at x -30 (5 riders wait there), the crossroad at the origin, a speed
/// bump at x 15, stop 1 (the last) at x 30. Bus01: MaxSpeed 12, Accel 4/s², Break 2/s², 10 seats.
/// </summary>
public class DriveTests : GameTest
{
    // Stage 1's first Normal course: 190 s, 5 riders paying 200 each.
    const int NORMAL = 20000010;
    /// <summary>
    /// Pad buttons held through EasyTouch. They stay pressed until Release is called with the same
    /// path.
    /// </summary>
    const string ACCEL = "Pad/VelocityCtrl/AccelButton", BRAKE = "Pad/VelocityCtrl/BreakButton";
    const string TIMER = "PlayState/Timer/Label", RIDERS = "PlayState/Passenger/Label", GOTO = "DriveInfo/BusStop/Goto/Label";

    /// <summary>
    /// These read the singletons on each use, so after a restart or scene reload they point at the
    /// current objects.
    /// </summary>
    static PlayManager Play { get { return PlayManager.Instance; } }
    static BusController Bus { get { return BusController.Instance; } }
    static UIResult Result { get { return StageUIRoot.Instance.kResult; } }

    [Fact]
    public void TheStageShowsItsCourseAndTheEngineButtonStartsTheBus()
    {
        // Set before Stage so the stage spawns Bus02. The clock then reads 190 + 2 = 192 s ("03 :
        // 12") and the seat count 12.
        LocalInfo.selectBus = 10000002;   // Bus02: 2 s more, 12 seats
        Stage(NORMAL);

        Assert.Equal(MissionType.Normal, Play.kMissionType);
        Assert.Equal("Bus02", Bus.name);
        Assert.Equal(new Vector3(-60f, 0f, -3f), Bus.transform.position);
        Assert.Equal(5, BusStop.kPassengerList.Count);
        Assert.Equal("03 : 12", Label(TIMER));
        Assert.Equal("0 / 12", Label(RIDERS));
        Assert.Equal("0", Label("PlayState/Gold/Label"));
        Assert.Equal("Go to stop 1/2", Label(GOTO));
        TweenPosition controls = Ui("Pad/DirectionCtrl").GetComponent<TweenPosition>();
        Assert.Equal(0f, controls.tweenFactor);
        // The clock does not run before the engine starts: after a second it still shows 03 : 12.
        Run(1f);
        Assert.Equal("03 : 12", Label(TIMER));

        EngineOn();
        Assert.False(Ui("Pad/EngineButton").GetComponent<UIButton>().isEnabled);
        // The engine start slides both control groups in (tweenFactor 0 to 1) and disables the
        // engine button.
        Assert.Equal(1f, controls.tweenFactor);
        Assert.Equal(1f, Ui("Pad/VelocityCtrl").GetComponent<TweenPosition>().tweenFactor);
        Assert.True(Bus.kIsEngineOn);
        // 192 s less the 1.5 s run inside EngineOn leaves 190.5 s, shown as 03 : 10.
        Assert.Equal("03 : 10", Label(TIMER));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PedalsAndSteeringMoveAndTurnTheBusTheNeedleFollowsAndTheHornSounds(bool _wheel)
    {
        // Picks the wheel or the two buttons for steering, before the stage reads it.
        LocalInfo.driveHandle = _wheel;
        Stage(NORMAL);
        EngineOn();
        Assert.Equal(_wheel, Ui("Pad/DirectionCtrl/DriveHandle").activeSelf);
        Assert.Equal(!_wheel, Ui("Pad/DirectionCtrl/DriveButton").activeSelf);

        Press(ACCEL);
        Run(1f);
        float speed = Bus.GetCurrentSpeed();
        // One second at 4/s² from rest gives speed about 4 and distance 0.5·4·1² = 2 m, so x is
        // near -58.
        Assert.InRange(speed, 3.8f, 4.2f);
        Assert.InRange(Bus.transform.position.x, -58.5f, -57.5f);
        // The needle angle is 360 − 180·v/12: v 4 gives 300°, and top speed 12 gives 180°. It is
        // compared to 2 decimal places.
        Assert.Equal(360f - 180f * speed / 12f, Ui("Pad/VelocityCtrl/InstrumentPanel/SpeedNeedle").transform.eulerAngles.z, 2);

        // A turn to the right: the wheel dragged clockwise a quarter round, or the right button held.
        GameObject steer = Ui(_wheel ? "Pad/DirectionCtrl/DriveHandle/RoundRange" : "Pad/DirectionCtrl/DriveButton/DriveRightButton");
        // Screen centre of the wheel. The presses go from 100 px right of it to 100 px below it, a
        // quarter turn clockwise with screen y up. On the button variant they just hold the right
        // button.
        Vector3 centre = StageUIRoot.Instance.kCamera.WorldToScreenPoint(Ui("Pad/DirectionCtrl/DriveHandle").transform.position);
        EasyTouch.Press(steer, new Vector2(centre.x + 100f, centre.y));
        Run(0.1f);
        EasyTouch.Press(steer, new Vector2(centre.x, centre.y - 100f));
        Run(0.5f);
        // The bus heads east (+x), so a right turn gives its heading a negative z part.
        Assert.True(Bus.transform.forward.z < -0.02f);
        // The active side's indicator is fully opaque and the other is dimmed to 0.35 alpha.
        Assert.Equal(1f, Ui("Pad/DirectionCtrl/HandleInfo/Right").GetComponent<UISprite>().color.a);
        Assert.Equal(0.35f, Ui("Pad/DirectionCtrl/HandleInfo/Left").GetComponent<UISprite>().color.a);
        EasyTouch.Release(steer);

        Run(2f);
        // Speed 4 plus 4/s² over another 2.6 s would pass 12, so it is capped at MaxSpeed.
        Assert.Equal(12f, Bus.GetCurrentSpeed());

        Release(ACCEL);
        Press(BRAKE);
        // Braking at 2/s² from 12 takes 6 s, so 6.5 s gives some margin to reach 0.
        Run(6.5f);
        Assert.Equal(0f, Bus.GetCurrentSpeed());

        StageUIRoot.Instance.kUIPad.OnHornButtonPress();
        Run(0.5f);
        // Single throws unless exactly one sound source has the horn clip, so it also checks there
        // is no duplicate.
        AudioSource horn = SoundManager.Instance.GetComponentsInChildren<AudioSource>().Single(s => s.clip != null && s.clip.name == "Bus Horn");
        Assert.True(horn.isPlaying);
        StageUIRoot.Instance.kUIPad.OnHornButtonRelease();
        Assert.False(horn.isPlaying);
    }

    [Fact]
    public void ParkedWhollyInTheStopTheDoorLetsRidersOnAndOffWithTheirFares()
    {
        Stage(NORMAL);
        EngineOn();
        // Each stop has its own guide. Only the next stop's guide is on.
        GameObject guide0 = BusStop.kRegistList[0].transform.Find("GuideLine0").gameObject;
        GameObject guide1 = BusStop.kRegistList[1].transform.Find("GuideLine0").gameObject;
        // The bus starts at x -60 and stop 0 is at -30, 30 m away.
        Assert.Equal("30m", Label("DriveInfo/IconText/BusStop/Label"));
        Assert.True(guide0.activeSelf);
        Assert.False(guide1.activeSelf);
        // The guide runs round the stop's own box.
        Assert.InRange(guide0.transform.position.x, -37f, -23f);

        // Half a bus short of the box: yellow guide, no door button, the door stays shut.
        DriveTo(-36f);
        // Counts as staying at stop 0, but the yellow guide and the panel that has not slid in
        // show the bus is not parked.
        Assert.Equal(0, Play.kStayBusStopIndex);
        Assert.Equal(Color.yellow, guide0.GetComponent<TrailRenderer>().startColor);
        Assert.Equal(0f, Ui("Pad/VelocityCtrl/InstrumentPanel").GetComponent<TweenPosition>().tweenFactor);
        // Opening the door is refused while the bus is only partly in the box.
        StageUIRoot.Instance.kUIPad.DoorOpen();
        Assert.False(Bus.kIsDoorOpen);

        DriveTo(-30f);
        // Wholly inside, the guide turns light green, the stay banner shows, the camera switches
        // to the stop view and the panel slides in.
        Assert.Equal(new Color(0.5f, 1f, 0.5f, 1f), guide0.GetComponent<TrailRenderer>().startColor);
        Assert.Equal("At stop 1/2", Label("DriveInfo/BusStop/Stay/Label"));
        Assert.Equal(CamView.BusStop, StageCamera.Instance.GetView());
        Assert.Equal(1f, Ui("Pad/VelocityCtrl/InstrumentPanel").GetComponent<TweenPosition>().tweenFactor);

        Transform entrance = Bus.GetComponent<BusModel>().kEntrance;
        bool bubble = false;
        StageUIRoot.Instance.kUIPad.DoorOpen();
        Assert.True(Bus.kIsDoorOpen);
        // Bubbles come and go, so each frame is checked until the door shuts, up to 1800 frames.
        for (int i = 0; i < 1800 && Bus.kIsDoorOpen; i++)
        {
            EngineHost.Frame();
            bubble |= StageUIRoot.Instance.kEmotion.GetComponentsInChildren<UIEmotionUnit>().Any(u => u.kTarget == entrance);
        }
        Assert.True(bubble);
        // The five riders boarded (10 seats on Bus01). No fare is paid yet, because fares are
        // taken as riders leave.
        Assert.Equal("5 / 10", Label(RIDERS));
        Assert.Equal("0", Label("PlayState/Gold/Label"));
        Assert.Equal("Go to stop 2/2", Label(GOTO));
        Assert.False(guide0.activeSelf);
        Assert.True(guide1.activeSelf);

        // At the last stop everyone gets off and pays.
        Serve(1);
        Assert.Equal("0 / 10", Label(RIDERS));
        Assert.Equal("1,000", Label("PlayState/Gold/Label"));
        Assert.Equal("+1000", Label("DriveInfo/GetMoney/Charge/GoldLabel"));
        Assert.Equal(5, Play.kDeliveredCount);
        Assert.True(Play.kIsClear);
    }

    [Fact]
    public void TheBeginnerPackageAddsHalfToEveryFareAndToTheParts()
    {
        // Set before the stage loads so the course run picks it up.
        LocalInfo.noAd = true;
        Stage(NORMAL);
        EngineOn();
        Serve(0);
        Serve(1);
        // Half again on each fare: 1000 × 1.5 = 1500.
        Assert.Equal("+1500", Label("DriveInfo/GetMoney/Charge/GoldLabel"));
        Assert.Equal("1,500", Label("PlayState/Gold/Label"));
        Assert.Equal(30, LocalInfo.myBusParts);
    }

    [Fact]
    public void AParkingNoticeAndAJunctionLetTheStarFillAndTheStopBannerFinish()
    {
        Stage(NORMAL);
        // Within the stars' 2.5 s fill and the banner's 3 s: parked in stop 0, then into the junction.
        Bus.transform.position = BusStop.kRegistList[0].transform.position;
        Bus.transform.rotation = BusStop.kRegistList[0].transform.rotation;
        Run(0.2f);
        // Which notice shows depends on the parking fit, so any one of the three is accepted.
        Assert.Contains(new[] { "Nice", "Good", "WellDone" }, n => Ui("DriveInfo/" + n).GetComponent<UISprite>().enabled);
        // Near the crossroad at the origin, just off the lane at z -3.
        Bus.transform.position = new Vector3(3.5f, 0f, -5f);
        Run(0.2f);
        Assert.True(Ui("DriveInfo/TrafficLight").activeSelf);
        // Four seconds outlast the 2.5 s fill and the 3 s banner.
        Run(4f);
        Assert.True(Ui("DriveInfo/Stars/Star2/Fill").GetComponent<UISprite>().fillAmount >= 1f);
        Assert.Equal(0f, Ui("DriveInfo/BusStop/Goto").GetComponent<TweenPosition>().tweenFactor);
    }

    [Fact]
    public void DiceRolledInOneFrameVaryAndLeaveTheSharedSequenceGoingOn()
    {
        // Twenty rolls each: with even odds, all twenty come out equal with chance 2 × 0.5^20,
        // about 1 in 524,288.
        bool[] percent = Enumerable.Range(0, 20).Select(_ => RandomHelper.IsDiceHandred(50)).ToArray();
        bool[] fraction = Enumerable.Range(0, 20).Select(_ => RandomHelper.IsDiceHandred(0.5f)).ToArray();
        Assert.Contains(true, percent);
        Assert.Contains(false, percent);
        Assert.Contains(true, fraction);
        Assert.Contains(false, fraction);

        // Each roll is followed by a draw from the shared UnityEngine.Random. The two draws must
        // differ, so a roll leaves the sequence moving on rather than starting it again.
        RandomHelper.IsDiceHandred(50);
        int first = Random.Range(0, int.MaxValue);
        RandomHelper.IsDiceHandred(50);
        Assert.NotEqual(first, Random.Range(0, int.MaxValue));
    }

    [Fact]
    public void HitsAndFallingOffTheMapEachCostAStarDownToNone()
    {
        Stage(NORMAL);
        EngineOn();

        // Moved onto the first car: the first hit takes the stars from 3 to 2.
        Bus.transform.position = Vehicle.kRegistList[0].transform.position;
        Run(0.2f);
        AssertStars(2);
        // Either hit banner is accepted.
        Assert.True(Ui("DriveInfo/Crash").GetComponent<UISprite>().enabled || Ui("DriveInfo/Oops").GetComponent<UISprite>().enabled);
        // Pooled mid-blink and taken out again, the car shows and can be hit again.
        Vehicle car = Vehicle.kRegistList[0];
        // Pooled a tenth of a second after the hit, while the car is still blinking.
        Run(0.1f);
        PoolManager.Instance.Push(car.gameObject);
        Assert.Same(car, PoolManager.Instance.GetVehicle(car.name));
        Assert.False(car.kIsCrash);
        Assert.True(car.GetComponentInChildren<Renderer>().enabled);

        // A walker is the second hit: 1 star left.
        Bus.transform.position = People.kWalkerList[0].transform.position;
        Run(0.2f);
        AssertStars(1);

        // Over the bump at more than half the top speed.
        Bus.transform.position = new Vector3(3f, 0f, -3f);
        Press(ACCEL);
        Run(2.5f);
        Release(ACCEL);
        AssertStars(0);

        // Off the map onto the ground below: back on the road, and no star left to lose.
        Bus.transform.position = new Vector3(-20f, -10f, -3f);
        Run(0.2f);
        Assert.Equal(4, Play.kCrashCount);
        AssertStars(0);
        Assert.Equal(0f, Bus.transform.position.y);
        Assert.Equal(0f, Bus.GetCurrentSpeed());
    }

    [Fact]
    public void CrazyModeTakesNoStarAndShowsNoCrash()
    {
        // Mode set before Stage. 20000016 is the Crazy course this test plays.
        LocalInfo.recentMode = (int)ModeType.Crazy;
        Stage(20000016);
        EngineOn();

        Bus.transform.position = People.kWalkerList[0].transform.position;
        Run(0.2f);
        // The crash is counted even though no star is taken.
        Assert.Equal(1, Play.kCrashCount);
        AssertStars(3);
        Assert.False(Ui("DriveInfo/Crash").GetComponent<UISprite>().enabled || Ui("DriveInfo/Oops").GetComponent<UISprite>().enabled);
    }

    [Fact]
    public void TheCameraFollowsBehindOrAheadByTheDrivingAndFartherAfterTheFarSetting()
    {
        Stage(NORMAL);
        Transform cam = StageCamera.Instance.transform;
        Assert.Equal(CamView.Parking, StageCamera.Instance.GetView());
        // Baseline distance with the near setting, before the engine starts.
        float near = Vector3.Distance(cam.position, Bus.transform.position);
        // The camera starts west of (behind) the bus and above the road.
        Assert.True(cam.position.x < Bus.transform.position.x && cam.position.y > 0f);

        // The far setting goes through the pause board in this order: control panel, far, commit,
        // continue.
        StageUIRoot.Instance.kPlayState.OnPauseButtonClick();
        UIPause pause = StageUIRoot.Instance.kPuase;
        pause.OnControlButtonClick();
        pause.OnCameraFarClick();
        pause.OnControlCommit();
        pause.OnContinueButtonClick();
        Run(2f);
        Assert.True(LocalInfo.camViewFar);
        // Far is 1.5 times the near distance, compared to 1 decimal place.
        Assert.Equal(near * 1.5f, Vector3.Distance(cam.position, Bus.transform.position), 1);

        EngineOn();
        Press(ACCEL);
        Run(1f);
        // Driving forward, the camera follows from behind.
        Assert.Equal(CamView.Forward, StageCamera.Instance.GetView());
        Assert.True(cam.position.x < Bus.transform.position.x);

        // Braked to a stop, then a fresh press backs up: the camera swings round ahead of the bus.
        Release(ACCEL);
        // From about 4 m/s a 2/s² brake stops the bus within 2.5 s. Letting go and pressing again
        // then backs up.
        Press(BRAKE);
        Run(2.5f);
        Release(BRAKE);
        Run(0.1f);
        Press(BRAKE);
        Run(2f);
        Assert.True(Bus.GetCurrentSpeed() < 0f);
        Assert.Equal(CamView.Backward, StageCamera.Instance.GetView());
        // Backing up, the bus still faces east, so a camera east of it is ahead of its nose.
        Assert.True(cam.position.x > Bus.transform.position.x);
    }

    [Fact]
    public void PauseStopsTheClockUntilContinueAndRestartPlaysTheCourseAfresh()
    {
        Stage(NORMAL);
        EngineOn();
        Serve(0);
        UIPause pause = StageUIRoot.Instance.kPuase;

        StageUIRoot.Instance.kPlayState.OnPauseButtonClick();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.gameObject.activeSelf);
        float left = Play.kRemainTime;
        Run(2f);
        // With timeScale 0 the remaining time does not drop over 2 s of frames.
        Assert.Equal(left, Play.kRemainTime);
        pause.OnContinueButtonClick();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.gameObject.activeSelf);
        Run(1f);
        Assert.True(Play.kRemainTime < left);

        // Escape pauses the same way as the pause button.
        EngineHost.PressKey(KeyCode.Escape);
        Run(0.1f);
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        pause.OnContinueButtonClick();

        // Restart sets timeScale back to 1 at once. The reload follows within 1.5 s.
        StageUIRoot.Instance.kPlayState.OnRestartClick();
        Assert.Equal(1f, Time.timeScale);
        Run(1.5f);
        // After the restart the course waits for the engine again. The Bus01 clock is back to the
        // full 190 s, the riders are back at stop 0 and the bus is at the start.
        Assert.False(Play.kIsPlay);
        Assert.Equal("03 : 10", Label(TIMER));
        Assert.Equal("0 / 10", Label(RIDERS));
        Assert.Equal("Go to stop 1/2", Label(GOTO));
        Assert.Equal(5, BusStop.kPassengerList.Count);
        Assert.Equal(new Vector3(-60f, 0f, -3f), Bus.transform.position);
    }

    [Fact]
    public void AClearShowsItsStarsBeforeTheCountUpRecordsTheRewardsAndLeadsToTheNextCourse()
    {
        // The three training courses are recorded as cleared (3 stars each) before NORMAL is
        // played.
        Cleared(20000001, 20000002, 20000003);
        Stage(NORMAL);
        EngineOn();
        // The fall costs one star, so the clear is worth 2.
        Bus.transform.position = new Vector3(-20f, -10f, -3f);   // a fall: two stars left
        Run(0.2f);
        Serve(0);
        Serve(1);

        Run(2f);
        Assert.True(Ui("Result/Successed").activeSelf);
        Assert.False(Ui("Result/Failed").activeSelf);
        Assert.Equal("New course: Old Town Normal Course 2", Label("Result/Successed/Sub/Grid/Notice0/Label"));
        Result.OnBoarderClick();
        Run(0.1f);
        Result.OnBoarderClick();

        // The stars fill first; the count-up waits for them.
        for (int i = 0; i < 300 && Label("Result/Successed/Main/Reward/MissionPayLabel") == "0"; i++)
        {
            EngineHost.Frame();
        }
        Assert.True(Star(0) && Star(1));
        Assert.False(Star(2));
        Assert.True(Ui("Result/Successed/Main/Reward/StarBonusLabel").activeSelf);
        Assert.False(Ui("Result/Successed/Main/Reward/PassBonusLabel").activeSelf);
        Run(3f);
        // Mission pay 14,000 plus the riders' 1,000 is the 15,000 gold recorded below.
        Assert.Equal("14,000", Label("Result/Successed/Main/Reward/MissionPayLabel"));
        Assert.Equal("1,000", Label("Result/Successed/Main/Reward/PassangerPayLabel"));
        Assert.Equal("50", Label("Result/Successed/Main/Reward/LicenseLabel"));
        Assert.True(Ui("Result/Menu").activeSelf);

        Assert.True(Recorder.instance.IsClearCourse(NORMAL));
        Assert.Equal(2, Recorder.instance.GetCourseStar(NORMAL));
        Assert.True(Recorder.instance.IsOpenCourse(NORMAL + 1));
        Assert.Equal(15000, LocalInfo.myGold);
        Assert.Equal(50, LocalInfo.myBusParts);
        Assert.Equal(5, QuestCount(LobbyEnum.QuestType.Passenger));
        // The fall keeps the accident quest at 0. The licence test's clean clear counts 1.
        Assert.Equal(0, QuestCount(LobbyEnum.QuestType.Accient));

        // Gems for an ad (a rider may have dropped one), once.
        int gems = LocalInfo.myGem;
        Assert.True(Ui("Result/Successed/Main/AdReward/GemButton").activeSelf);
        // The ad offer goes through a message box. Its OK grants 20 gems, and the button is then
        // disabled so the offer works once.
        Result.OnAddGemClick();
        CommonUIRoot.Instance.kMessage.OnOkClick();
        Run(0.5f);
        Assert.Equal(gems + 20, LocalInfo.myGem);
        Assert.Equal((Play.kGemCount + 20).ToString(), Label("Result/Successed/Main/AdReward/GemLabel"));
        Assert.False(Ui("Result/Successed/Main/AdReward/GemButton").GetComponent<UIButton>().isEnabled);

        Assert.True(Ui("Result/Menu/NextButton").GetComponent<UIButton>().isEnabled);
        // Next goes back to the lobby's course select with the following course chosen.
        Result.OnNextCourse1Click();
        Run(1.5f);
        Assert.Equal(SceneType.Lobby, Manager.kCurScene);
        Assert.Equal(NORMAL + 1, LocalInfo.selectCourse);
        Assert.Equal(LobbyEnum.Menu.CourseSelect, LobbyUIRoot.Instance.GetMenu());
    }

    [Fact]
    public void ClearingTheStagesLastMainCourseRaisesTheLicence()
    {
        // Every earlier course of the stage is cleared, so NORMAL + 2 is the stage's last main
        // course.
        Cleared(20000001, 20000002, 20000003, NORMAL, NORMAL + 1);
        Stage(NORMAL + 2);
        EngineOn();
        Serve(0);
        Serve(1);
        Run(3f);

        Assert.Equal(2, LocalInfo.myLicenseLev);
        Assert.Equal(1, QuestCount(LobbyEnum.QuestType.Accient));
        // The next stage's first course opens, matching the second notice.
        Assert.True(Recorder.instance.IsOpenCourse(20000019));
        Assert.Equal("New license: level 2", Label("Result/Successed/Sub/Grid/Notice0/Label"));
        Assert.Equal("New course: Riverside Normal Course 1", Label("Result/Successed/Sub/Grid/Notice1/Label"));
        // No next course is offered, since the new one is in another stage.
        Assert.False(Ui("Result/Menu/NextButton").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void PassingTheLastTrainingCourseOpensTheTwoModes()
    {
        Cleared(20000001, 20000002);
        Stage(20000003);
        // The third training course's tutorial takes four steps to reach the engine.
        for (int step = 0; step < 4; step++)
        {
            StageUIRoot.Instance.kTutorial.NextStep();   // the bus-stop chapter, up to the engine
        }
        EngineOn();
        Serve(0);
        Serve(1);
        Run(3f);

        // Passing it opens both extended modes, whose first courses are 20000004 and 20000007.
        Assert.True(Recorder.instance.IsExtendModeOpen());
        Assert.True(Recorder.instance.IsOpenCourse(20000004) && Recorder.instance.IsOpenCourse(20000007));
        Assert.Equal("New mode: Accident Free", Label("Result/Successed/Sub/Grid/Notice0/Label"));
        Assert.Equal("New mode: Crazy", Label("Result/Successed/Sub/Grid/Notice1/Label"));
        Result.OnBoarderClick();
        Run(3f);
        Assert.True(Ui("Result/Successed/Main/Font/Passed").activeSelf);
        // A training pass shows "Passed" and the pass bonus instead of stars and the star bonus.
        Assert.False(Ui("Result/Successed/Main/Stars").activeSelf);
        Assert.True(Ui("Result/Successed/Main/Reward/PassBonusLabel").activeSelf);
        Assert.False(Ui("Result/Successed/Main/Reward/StarBonusLabel").activeSelf);
        Assert.Equal("700", Label("Result/Successed/Main/Reward/PassangerPayLabel"));
    }

    [Fact]
    public void RunningOutOfTimeFailsWithRestartAndTheBusShopOnTheMenu()
    {
        Stage(NORMAL);
        // Shows the success board first, so the failure must switch the board back.
        Result.Successed();   // a success shown before on this board: the failure shows "Failed" again
        EngineOn();
        // 1.5 s went by in EngineOn, so after 188 s only 189.5 s of the 190 s clock has run. One
        // more second passes the limit.
        Run(188f);
        Assert.False(Play.kIsFinish);
        Run(1f);
        Assert.True(Play.kIsFinish);
        Assert.False(Play.kIsClear);
        Assert.Equal("00 : 00", Label(TIMER));
        Assert.True(Ui("Result/Failed").activeSelf);
        Assert.False(Ui("Result/Successed").activeSelf);
        // The menu appears 1.5 s after the board. A failure offers restart and the bus shop, but
        // no next course.
        Run(1.5f);
        Assert.False(Ui("Result/Menu/NextButton").activeSelf);
        Assert.True(Ui("Result/Menu/RestartButton").activeSelf);
        Assert.True(Ui("Result/Menu/BusShopButton").activeSelf);
        Assert.Contains("bus", Label("Result/Menu/BusShopButton/ExLabel"));
        Assert.False(Recorder.instance.IsClearCourse(NORMAL));

        Result.OnRestartClick();
        Run(1.5f);
        Assert.False(Play.kIsFinish);
        Assert.False(Result.gameObject.activeSelf);
        Assert.Equal("03 : 10", Label(TIMER));

        EngineOn();
        // 1.5 + 190 s times out again, putting the bus shop button back on the menu.
        Run(190f);
        Result.OnBusshopClick();
        Run(1.5f);
        Assert.Equal(SceneType.Lobby, Manager.kCurScene);
        Assert.Equal(LobbyEnum.Menu.BusShop, LobbyUIRoot.Instance.GetMenu());
    }

    [Fact]
    public void TheFirstTrainingCourseStepsThroughItsTooltipsAroundTheEngineStart()
    {
        // Training course 1 opens with its tutorial. The HUD and engine button stay hidden until
        // the tutorial reveals them.
        Stage(20000001);
        UIStageTutorial tutorial = StageUIRoot.Instance.kTutorial;
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.False(Ui("PlayState").activeSelf);
        Assert.False(Ui("Pad/EngineButton").activeSelf);
        Assert.Equal("Welcome, driver!", Label("Tutorial/Tooltip/Box/Label"));
        Assert.True(Ui("Tutorial/Chap0/Arrow0").activeSelf);

        tutorial.NextStep();
        Assert.Equal("Let's learn to drive.", Label("Tutorial/Tooltip/Box/Label"));
        Assert.False(Ui("Tutorial/Chap0/Arrow0").activeSelf);
        Assert.True(Ui("Tutorial/Chap0/Arrow1").activeSelf);

        // The engine step leaves the screen to the engine button, and the start moves it on.
        tutorial.NextStep();
        Assert.False(Ui("Tutorial/Tooltip").activeSelf);
        Assert.True(Ui("Pad/EngineButton").activeSelf);
        EngineOn();
        Assert.True(Ui("Tutorial/Tooltip").activeSelf);
        Assert.Equal("Press the pedal to go forward.", Label("Tutorial/Tooltip/Box/Label"));

        // Steps 4 to 7 each light their own arrow. The next step closes the tutorial and leaves
        // the controls shown.
        for (int step = 4; step < 8; step++)
        {
            tutorial.NextStep();
            Assert.True(Ui("Tutorial/Chap0/Arrow" + step).activeSelf);
        }
        tutorial.NextStep();
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.True(Ui("Pad/DirectionCtrl").activeSelf);
        Assert.True(Ui("Pad/VelocityCtrl").activeSelf);

        // Nobody rides: standing wholly in a stop serves it, and the last stop clears the course.
        Assert.Empty(BusStop.kPassengerList);
        DriveTo(-30f);
        Assert.Equal(1, Play.kNextBusStopIndex);
        Assert.False(Bus.kIsDoorOpen);
        DriveTo(30f);
        Assert.True(Play.kIsClear);
    }

    [Fact]
    public void ABrakeHeldThroughBoardingKeepsTheBusInTheStop()
    {
        Stage(NORMAL);
        EngineOn();
        // The brake stays held through the door cycle.
        DriveTo(-30f, true);
        Serve(0);
        Run(2f);
        Assert.Equal(0f, Bus.GetCurrentSpeed());
        // Compared to 0 decimal places: the bus must still be within half a metre of the stop's
        // centre.
        Assert.Equal(-30f, Bus.transform.position.x, 0);
    }

    [Fact]
    public void InAccidentFreeTheFirstCrashFailsTheMission()
    {
        // Mode set before Stage. 20000013 is the Accident Free course this test plays.
        LocalInfo.recentMode = (int)ModeType.AccidentFree;
        Stage(20000013);
        EngineOn();
        Bus.transform.position = People.kWalkerList[0].transform.position;
        Run(0.2f);
        Assert.True(Play.kIsFinish);
        Assert.False(Play.kIsClear);
        Assert.True(Ui("Result/Failed").activeSelf);
    }

    //=========================================================

    /// <summary> The course as the lobby's play button starts it, once the title has faded. </summary>
    void Stage(int _course)
    {
        // Set first, because ToStage starts whichever course LocalInfo names. The 1.5 s covers the
        // load.
        LocalInfo.selectCourse = _course;
        Manager.Instance.ToStage();
        Run(1.5f);
    }

    /// <summary> The engine button, then the controls' slide-in. </summary>
    void EngineOn()
    {
        // The 1.5 s covers the controls' slide-in, which ends with tweenFactor 1.
        StageUIRoot.Instance.kUIPad.EngineOn();
        Run(1.5f);
    }

    /// <summary>
    /// Along the lane: the accelerator until braking at Break would stop the bus at _x, then the
    /// brake held to a stop and a moment for the door button; the brake is let go unless _hold.
    /// </summary>
    void DriveTo(float _x, bool _hold = false)
    {
        // The selected bus's Break value from the data table, used as the brake deceleration.
        float brake = CDT_BusData_Manager.Instance.GetInfo(LocalInfo.selectBus).Break;
        Press(ACCEL);
        // Stops accelerating once x + v²/(2·Break) reaches _x. With Break 2 and 4/s² from x -60,
        // at v 8 the bus is at -60 + 64/8 = -52 and needs 64/4 = 16 m to stop, landing at -36.
        // Capped at 900 frames.
        for (int i = 0; i < 900 && Bus.transform.position.x + Bus.GetCurrentSpeed() * Bus.GetCurrentSpeed() / (2f * brake) < _x; i++)
        {
            EngineHost.Frame();
        }
        Release(ACCEL);
        Press(BRAKE);
        Run(0.2f);
        // Held on the brake, the speed settles at 0 instead of going negative, so this loop ends.
        // Capped at 900 frames.
        for (int i = 0; i < 900 && Bus.GetCurrentSpeed() > 0f; i++)
        {
            EngineHost.Frame();
        }
        // The same 1.2 s wait as in Serve, so the parking check and the door button have settled.
        Run(1.2f);
        if (!_hold)
        {
            // Letting go matters: a fresh press from a stop backs the bus up.
            Release(BRAKE);
        }
    }

    /// <summary> The bus put into stop _index (as if parked there), the door opened, until it shuts. </summary>
    void Serve(int _index)
    {
        // The stop's own position and rotation put the bus wholly inside its box.
        Bus.transform.position = BusStop.kRegistList[_index].transform.position;
        Bus.transform.rotation = BusStop.kRegistList[_index].transform.rotation;
        Run(1.2f);
        StageUIRoot.Instance.kUIPad.DoorOpen();
        Assert.True(Bus.kIsDoorOpen);
        // Up to 60 × 0.5 s = 30 s for riders to board or leave and the door to shut.
        for (int i = 0; i < 60 && Bus.kIsDoorOpen; i++)
        {
            Run(0.5f);
        }
    }

    static void Cleared(params int[] _courses)
    {
        foreach (int course in _courses)
        {
            // Records each course with 3 stars. The unlock outputs are not used here.
            Recorder.instance.CourseClear(course, 3, out int newCourse, out int newLicense, out bool extendModeOpen);
        }
    }

    void AssertStars(int _count)
    {
        Assert.Equal(_count, Play.kMissionStar);
        for (int i = 0; i < 3; i++)
        {
            // For _count 2, fills 0 and 1 are full and fill 2 is empty, compared to 2 decimal
            // places.
            Assert.Equal(i < _count ? 1f : 0f, Ui("PlayState/Stars/Star" + i + "/Fill").GetComponent<UISprite>().fillAmount, 2);
        }
    }

    static int QuestCount(LobbyEnum.QuestType _type)
    {
        // Single throws unless exactly one recorded quest has this type.
        return Recorder.instance.GetQuestInfo().Single(q => CDT_QuestData_Manager.Instance.GetInfo(q.uid).Type == (int)_type).curCount;
    }

    static bool Star(int _index)
    {
        return Ui("Result/Successed/Main/Stars/Star" + _index + "/Fill").GetComponent<UISprite>().enabled;
    }

    static void Press(string _path)
    {
        EasyTouch.Press(Ui(_path));
    }

    static void Release(string _path)
    {
        EasyTouch.Release(Ui(_path));
    }

    static GameObject Ui(string _path)
    {
        // Find never returns null in this harness, so a wrong path gives an empty placeholder
        // object.
        return StageUIRoot.Instance.transform.Find(_path).gameObject;
    }

    static string Label(string _path)
    {
        return Ui(_path).GetComponent<UILabel>().text;
    }
}
