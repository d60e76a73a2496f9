/*
 * Drives the lobby UI through the same handler methods its buttons call, then checks labels,
 * button states, active objects and the LocalInfo values that are saved. The helpers find objects
 * by exact child-name paths under a component, and fail the test when a step or the single
 * expected component is missing. Most tests set a wallet or clear courses, then call Restart so
 * the state is read back from the save. They then press handlers and call Run or Ok so that timed
 * effects finish while the base class checks that no exception was printed. Pop-up and reward
 * texts read as null while their panels are inactive, so tests can assert that nothing was shown.
 */
using System;
using CommonEnum;
using LobbyEnum;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The lobby (LobbyUIRoot and its panels), driven through the handlers its buttons are wired to.
/// </summary>
public class LobbyTests : GameTest
{
    /// <summary>
    /// Read on each access rather than cached, because Restart and scene changes replace the lobby
    /// root.
    /// </summary>
    static LobbyUIRoot Lobby => LobbyUIRoot.Instance;
    static UIMessageBox Box => CommonUIRoot.Instance.kMessage;

    /// <summary>
    /// includeInactive is true, so a panel is found even while it is hidden. That lets a test grab
    /// it before opening its menu.
    /// </summary>
    static T Panel<T>() where T : Component => Lobby.GetComponentInChildren<T>(true);

    /// <summary> The object at _path under _from; fails rather than making a placeholder. </summary>
    static GameObject Obj(Component _from, string _path)
    {
        // Walks one path segment per level, so "SelectBus/Assembly/InfoLabel" descends three
        // levels from _from.
        Transform t = _from.transform;
        foreach (string name in _path.Split('/'))
        {
            Transform next = null;
            // Only direct children of the current transform are searched. The loop stops at the
            // first child with that name, so if two siblings share a name, the earlier one wins.
            for (int i = 0; i < t.childCount && next == null; i++)
            {
                if (t.GetChild(i).name == name) next = t.GetChild(i);
            }
            // A missing segment fails the test with the full path in the message, instead of
            // silently returning null.
            Assert.True(next != null, "no " + _path);
            t = next;
        }
        return t.gameObject;
    }

    static T Get<T>(Component _from, string _path) where T : Component
    {
        // Assert.Single fails both when T is absent and when the object carries two components of
        // that type. An ambiguous path is therefore reported instead of guessed.
        T[] found = Obj(_from, _path).GetComponents<T>();
        Assert.Single(found);
        return found[0];
    }

    static string Text(Component _from, string _path) => Get<UILabel>(_from, _path).text;
    /// <summary>
    /// activeInHierarchy is false when any ancestor is inactive, so this means actually visible,
    /// not just switched on.
    /// </summary>
    static bool Shown(Component _from, string _path) => Obj(_from, _path).activeInHierarchy;
    /// <summary>
    /// The top bar keeps each wallet item's text in a child named Label, for example "Gold/Label".
    /// </summary>
    static string TopBar(string _item) => Text(Lobby.kTopMenu, _item + "/Label");
    /// <summary>
    /// Returns null while the reward pop-up is inactive, so tests can assert that no reward was
    /// granted.
    /// </summary>
    static string RewardText => CommonUIRoot.Instance.kReward.isActiveAndEnabled ? Text(CommonUIRoot.Instance.kReward, "Label") : null;
    /// <summary>
    /// The content label is read through a static field, so it is only meaningful while the box is
    /// active. Hence the null guard.
    /// </summary>
    static string BoxText => Box.isActiveAndEnabled ? UIMessageBox.kContentsLabel.text : null;

    /// <summary> A returning player with this wallet (saved, then the game started again). </summary>
    void Player(int _gold, int _gems, int _parts = 0, int _license = 1)
    {
        // These values only count for the test once Restart has quit (which saves) and booted
        // again. The wallet is then the one loaded from the save.
        LocalInfo.myGold = _gold;
        LocalInfo.myGem = _gems;
        LocalInfo.myBusParts = _parts;
        LocalInfo.myLicenseLev = _license;
        Restart();
    }

    static void Clear(params int[] _courses)
    {
        foreach (int course in _courses)
        {
            // Every course gets the same second argument, 2. The three out results are discarded
            // because only the recorded clear matters here.
            Recorder.instance.CourseClear(course, 2, out _, out _, out _);
        }
    }

    void Ok()
    {
        // The 0.2 second run lets the confirmed action take effect. Through the base Run, it also
        // fails the test if the OK handler threw.
        Box.OnOkClick();
        Run(0.2f);
    }

    /// <summary>
    /// Opens the shop on the gold tab, then the gem tab; each tab hides the other's slot grid. The
    /// first Escape leaves the shop for stage select. The second asks to quit, the third closes
    /// that question without quitting, and a fourth Escape followed by OK finally requests the
    /// quit.
    /// </summary>
    [Fact]
    public void TopBarShowsTheWalletPlusButtonsOpenTheShopAndEscapeGoesBackThenAsksToQuit()
    {
        Player(12345, 7, 0, 2);
        Assert.Equal("12,345", TopBar("Gold"));
        Assert.Equal("7", TopBar("Gem"));
        Assert.Equal("License 2", TopBar("License"));
        Assert.Equal(Menu.StageSelect, Lobby.GetMenu());

        // 12345 gold is shown with a thousands comma as "12,345", while 7 gems stay "7".
        Lobby.kTopMenu.OnGoldPlusButtonClick();
        Run(0.5f);
        Assert.Equal(Menu.CashShop, Lobby.GetMenu());
        Assert.True(Shown(Lobby.kCashShop, "GoldSlotGrid/Slot3"));
        Assert.False(Shown(Lobby.kCashShop, "GemSlotGrid"));
        Lobby.kTopMenu.OnGemPlusButtonClick();
        Run(0.5f);
        Assert.True(Shown(Lobby.kCashShop, "GemSlotGrid/Slot3"));
        Assert.False(Shown(Lobby.kCashShop, "GoldSlotGrid"));

        EngineHost.PressKey(KeyCode.Escape);
        Run(0.2f);
        Assert.Equal(Menu.StageSelect, Lobby.GetMenu());
        Assert.False(Lobby.kCashShop.gameObject.activeSelf);
        Assert.True(Shown(Lobby.kMainMenu, "StageSelect"));

        EngineHost.PressKey(KeyCode.Escape);
        Run(0.2f);
        Assert.Equal("Quit the game?", BoxText);
        EngineHost.PressKey(KeyCode.Escape);
        Run(0.2f);
        Assert.Null(BoxText);
        Assert.False(EngineHost.QuitRequested);
        EngineHost.PressKey(KeyCode.Escape);
        Run(0.2f);
        Ok();
        Assert.True(EngineHost.QuitRequested);
    }

    /// <summary>
    /// The free reward gives 5 gems and a 10:00 wait. The video reward needs an OK in the pop-up,
    /// gives 20 gems and a 15:00 wait. Both timers count down together while the game runs.
    /// </summary>
    [Fact]
    public void TimedGemRewardsPayThroughThePopUpAndCountDownAgain()
    {
        UIMainMenu menu = Lobby.kMainMenu;
        Run(0.5f);
        Assert.True(Get<UIButton>(menu, "FreeRewardButton").isEnabled);
        Assert.True(Get<UIButton>(menu, "VideoRewardButton").isEnabled);

        menu.OnFreeButtonClick();
        Run(0.5f);
        Assert.Equal(5, LocalInfo.myGem);
        Assert.Equal("X 5", RewardText);
        Assert.Equal("5", TopBar("Gem"));
        Assert.False(Get<UIButton>(menu, "FreeRewardButton").isEnabled);
        Assert.Equal("10:00", Text(menu, "FreeRewardButton/TimeLabel"));
        CommonUIRoot.Instance.kReward.OnSkipButtonClick();

        menu.OnVideoButtonClick();
        Assert.Equal("Watch an ad to get 20 gems?", BoxText);
        Ok();
        Assert.Equal(25, LocalInfo.myGem);
        Assert.Equal("X 20", RewardText);
        Assert.Equal("25", TopBar("Gem"));
        Assert.False(CommonUIRoot.Instance.kADBox.activeSelf);
        Assert.False(Get<UIButton>(menu, "VideoRewardButton").isEnabled);
        Assert.Equal("15:00", Text(menu, "VideoRewardButton/TimeLabel"));

        // After 60 seconds both timers have dropped by one minute. After 540 more, 600 seconds
        // have passed in total, so the 10:00 free timer is done while the video timer still has
        // 5:00 left.
        Run(60f);
        Assert.Equal("09:00", Text(menu, "FreeRewardButton/TimeLabel"));
        Assert.Equal("14:00", Text(menu, "VideoRewardButton/TimeLabel"));
        Run(540f);
        Assert.True(Get<UIButton>(menu, "FreeRewardButton").isEnabled);
        Assert.False(Get<UIButton>(menu, "VideoRewardButton").isEnabled);
        menu.OnFreeButtonClick();
        Run(0.5f);
        Assert.Equal(30, LocalInfo.myGem);
        Assert.Equal("10:00", Text(menu, "FreeRewardButton/TimeLabel"));

        // The running countdown survives the quit and reboot: one second after restarting it reads
        // 09:59, not a fresh 10:00.
        Restart();
        Run(1f);
        Assert.Equal("09:59", Text(Lobby.kMainMenu, "FreeRewardButton/TimeLabel"));
    }

    const string STAGES = "Scroll View/Grid/Page";

    /// <summary>
    /// Division binds before concatenation, so stage 5 yields "Scroll
    /// View/Grid/Page1/Stage5/ProgressLabel". There are four stages per page.
    /// </summary>
    static string Progress(UIStageSelect _select, int _stage) => Text(_select, STAGES + _stage / 4 + "/Stage" + _stage + "/ProgressLabel");
    static bool StageOpen(UIStageSelect _select, int _stage) => Get<UIButton>(_select, STAGES + _stage / 4 + "/Stage" + _stage).isEnabled;

    /// <summary>
    /// A new player has only stage 0 open at 0/3, and the extra modes are locked. Paging twice
    /// reaches the last page, whose page point turns black. Clearing the three courses of stage 0
    /// opens stage 1 and both modes. In the accident-free mode (recentMode 1), stage 0 shows no
    /// progress and is closed, and stage 1 starts at 0/3.
    /// </summary>
    [Fact]
    public void StageSelectShowsPagesLocksModesAndProgress()
    {
        UIStageSelect select = Panel<UIStageSelect>();
        Assert.True(StageOpen(select, 0));
        Assert.Equal("0/3", Progress(select, 0));
        Assert.False(StageOpen(select, 1));
        Assert.False(Get<UIButton>(select, "ModeGrid/AccidentFreeToggle").isEnabled);
        Assert.True(Get<UISprite>(select, "ModeGrid/CrazyToggle/Lock").enabled);
        Assert.False(Shown(select, "SelectMove/PrevButton"));

        select.OnNextButtonClick();
        Assert.True(Shown(select, "SelectMove/PrevButton"));
        select.OnNextButtonClick();
        Assert.False(Shown(select, "SelectMove/NextButton"));
        Assert.Equal(Color.black, Get<UISprite>(select, "SelectMove/PagePoint/2").color);

        Clear(20000001, 20000002, 20000003);
        Restart();
        select = Panel<UIStageSelect>();
        Assert.False(Shown(select, "SelectMove/NextButton"));
        Assert.Equal("3/3", Progress(select, 0));
        Assert.True(StageOpen(select, 1));
        Assert.True(Get<UIButton>(select, "ModeGrid/AccidentFreeToggle").isEnabled);
        Assert.False(Get<UISprite>(select, "ModeGrid/CrazyToggle/Lock").enabled);

        select.OnModeSelected(Get<UIData>(select, "ModeGrid/AccidentFreeToggle"));
        Run(0.2f);
        Assert.Equal(1, LocalInfo.recentMode);
        Assert.False(StageOpen(select, 0));
        Assert.Equal("-/-", Progress(select, 0));
        Assert.True(StageOpen(select, 1));
        Assert.Equal("0/3", Progress(select, 1));
        Assert.False(StageOpen(select, 2));
    }

    /// <summary>
    /// With stage 1's courses cleared as well, licence 1 still keeps stage 2 shut. Licence 2 opens
    /// it, while stage 3 stays shut because nothing in stage 2 has been cleared.
    /// </summary>
    [Fact]
    public void StagesStayLockedBelowTheirLicenceOrWithoutTheStageBefore()
    {
        Clear(20000001, 20000002, 20000003, 20000010, 20000011, 20000012);
        Player(0, 0, 0, 1);
        UIStageSelect select = Panel<UIStageSelect>();
        Assert.True(StageOpen(select, 1));
        Assert.False(StageOpen(select, 2));

        Player(0, 0, 0, 2);
        select = Panel<UIStageSelect>();
        Assert.True(StageOpen(select, 2));
        Assert.False(StageOpen(select, 3));
        Assert.Equal("0/3", Progress(select, 2));
    }

    /// <summary>
    /// Only the first course of stage 1 is cleared. Course1 therefore shows its stars without the
    /// Current marker, Course2 is current with no stars, and Course3 is locked with its button
    /// disabled. Play stays disabled until a course is picked. Picking Course2 and playing loads
    /// the stage scene with that course and removes the lobby root.
    /// </summary>
    [Fact]
    public void CourseSelectShowsStarsAndLocksAndPlayLoadsTheChosenCourse()
    {
        Clear(20000001, 20000002, 20000003, 20000010);
        Restart();
        UIStageSelect select = Panel<UIStageSelect>();
        select.OnCourseSelectClick(Get<UIData>(select, STAGES + "0/Stage1"));
        Run(0.5f);
        UICourseSelect courses = Lobby.kCourseSelect;
        Assert.Equal(Menu.CourseSelect, Lobby.GetMenu());
        Assert.Equal("Old Town", Text(courses, "TitleLabel"));
        Assert.Equal("200", Text(courses, "Charge/ChargeLabel"));
        Assert.Equal("spr_star", Get<UISprite>(courses, "CourseGrid/Course1/State/Star1").spriteName);
        Assert.Equal("spr_star_empty", Get<UISprite>(courses, "CourseGrid/Course1/State/Star2").spriteName);
        Assert.False(Shown(courses, "CourseGrid/Course1/State/Current"));
        Assert.True(Shown(courses, "CourseGrid/Course2/State/Current"));
        Assert.False(Get<UISprite>(courses, "CourseGrid/Course2/State/Star0").enabled);
        Assert.True(Get<UISprite>(courses, "CourseGrid/Course3/State/Lock").enabled);
        Assert.False(Get<UIButton>(courses, "CourseGrid/Course3/Button").isEnabled);
        UIButton play = Get<UIButton>(Lobby.kMainMenu, "CourseSelect/PlayButton");
        Assert.False(play.isEnabled);

        courses.OnCourseButtonClick(Get<UIData>(courses, "CourseGrid/Course2/Button"));
        Assert.True(play.isEnabled);
        Lobby.kMainMenu.OnPlayClick();
        Run(3f);
        Assert.Equal(20000011, LocalInfo.selectCourse);
        Assert.Equal(SceneType.Stage, Manager.kCurScene);
        Assert.True(StageUIRoot.Instance != null && LobbyUIRoot.Instance == null);
    }

    /// <summary>
    /// The result screen's next-course button brings the lobby up on course select, with the
    /// following course already chosen. Its bus-shop button opens the bus shop. Neither choice is
    /// saved: after Restart the lobby opens on stage select again.
    /// </summary>
    [Fact]
    public void ResultScreenOpensTheLobbyOnTheNextCourseOrTheBusShopOnce()
    {
        Clear(20000001);
        LocalInfo.selectCourse = 20000010;
        Manager.Instance.ToStage();
        Run(3f);
        StageUIRoot.Instance.kResult.OnNextCourse1Click();
        Run(3f);
        Assert.Equal(SceneType.Lobby, Manager.kCurScene);
        Assert.Equal(Menu.CourseSelect, Lobby.GetMenu());
        Assert.Equal(20000011, LocalInfo.selectCourse);
        Assert.Equal("Old Town", Text(Lobby.kCourseSelect, "TitleLabel"));

        Manager.Instance.ToStage();
        Run(3f);
        StageUIRoot.Instance.kResult.OnBusshopClick();
        Run(3f);
        Assert.Equal(Menu.BusShop, Lobby.GetMenu());
        Assert.True(Panel<UIBusShop>().gameObject.activeSelf);

        Restart();
        Assert.Equal(Menu.StageSelect, Lobby.GetMenu());
    }

    /// <summary> Opens the bus shop and browses to the bus at table index _index (licence tab, then arrows). </summary>
    static UIBusShop Browse(int _index)
    {
        Lobby.kMainMenu.OnShopButtonClick();
        UIBusShop shop = Panel<UIBusShop>();
        // Six buses per licence tab. Index 12 picks the licence 3 tab with no arrow presses, and
        // index 7 picks the licence 2 tab and presses next once.
        int license = _index / 6;
        if (license == 0) shop.OnLicense1Click();
        else if (license == 1) shop.OnLicense2Click();
        else shop.OnLicense3Click();
        for (int i = license * 6; i < _index; i++)
        {
            shop.OnNextBusView();
        }
        // Two frames are run so the panel can refresh its labels for the bus it now shows.
        EngineHost.Frames(2);
        return shop;
    }

    static string ShopInfo(UIBusShop _shop) => Text(_shop, "SelectBus/Assembly/InfoLabel");

    /// <summary>
    /// 385 parts against a 400-part bus leaves 15 missing. That is rounded up to 2 gems, and 2 gems
    /// cover 20 parts, so 5 parts remain. Gold drops from 5000 to 2000, and the new-bus pop-up must
    /// be confirmed before the select button appears.
    /// </summary>
    [Fact]
    public void BusShopBrowsesByLicenceBuysWithAGemTopUpAndSelectsTheBus()
    {
        Player(5000, 5, 385);
        UIBusShop shop = Browse(0);
        // Index 0 is a bus the new player already has in use, so it shows as selected and offers
        // no assembly.
        Assert.True(Shown(shop, "SelectBus/SelectedLabel"));
        Assert.False(Shown(shop, "SelectBus/Assembly"));

        shop.OnLicense2Click();
        EngineHost.Frames(2);
        Assert.Equal("Metro Mini", Text(shop, "SelectBus/BusName"));
        Assert.Equal("License too low", ShopInfo(shop));

        shop.OnLicense1Click();
        shop.OnNextBusView();
        EngineHost.Frames(2);
        Assert.Equal("City Lite", Text(shop, "SelectBus/BusName"));
        Assert.Equal("385/400", Text(shop, "SelectBus/Assembly/Parts/CountLabel"));
        Assert.Equal("You can buy this bus", ShopInfo(shop));
        Assert.True(Get<UIButton>(shop, "SelectBus/Assembly/BuyButton").isEnabled);

        shop.OnBuyBusButtonClick();
        Assert.Equal("15 parts missing. Use 2 gems?", BoxText);
        Ok();
        Assert.Equal(3, LocalInfo.myGem);
        Assert.Equal(5, LocalInfo.myBusParts);
        Assert.Equal(2000, LocalInfo.myGold);
        Assert.Equal("2,000", TopBar("Gold"));
        Assert.True(Recorder.instance.IsContainBus(10000002));
        Assert.True(Shown(shop, "NewBus"));
        Assert.Equal("City Lite", Text(shop, "NewBus/BusNameLabel"));
        shop.NewBusConfirm();
        Assert.True(Shown(shop, "SelectBus/SelectButton"));

        shop.OnSelectBusClick();
        Assert.Equal(10000002, LocalInfo.selectBus);
        Assert.True(Shown(shop, "SelectBus/SelectedLabel"));
        Assert.False(Shown(shop, "SelectBus/SelectButton"));
    }

    /// <summary>
    /// Each gate is checked in this order. Index 12 needs a licence 2 bus to be owned. Index 6
    /// needs a higher licence. Index 5 costs more gold than 5000. Index 1 needs 400 parts, which 39
    /// gems cannot cover, since 40 gems are needed. Buying anyway is refused by a message and adds
    /// no bus.
    /// </summary>
    [Fact]
    public void BusShopGatesApplyInOrderLicenceBusLicenceGoldThenPartsAndGems()
    {
        Player(5000, 39, 0);
        Assert.Equal("Own a license 2 bus first.", ShopInfo(Browse(12)));
        Assert.Equal("License too low", ShopInfo(Browse(6)));
        Assert.Equal("Not enough gold", ShopInfo(Browse(5)));
        UIBusShop shop = Browse(1);
        Assert.Equal("Not enough parts and gems", ShopInfo(shop));
        Assert.False(Get<UIButton>(shop, "SelectBus/Assembly/BuyButton").isEnabled);

        Browse(6).OnBuyBusButtonClick();
        Assert.Equal("Your license is too low for this bus.", BoxText);
        Ok();
        Assert.False(Recorder.instance.IsContainBus(10000007));

        Player(5000, 40, 0);
        Assert.Equal("You can buy this bus", ShopInfo(Browse(1)));
        // Owning a licence 2 bus passes the first gate for index 12. With licence 3 and 50000
        // gold, only the parts-and-gems check still fails.
        Recorder.instance.ContainBus(10000007);
        Player(50000, 40, 0, 3);
        Assert.Equal("Not enough parts and gems", ShopInfo(Browse(12)));
    }

    /// <summary>
    /// 380 parts leaves exactly 20 missing, which costs 2 gems with nothing left over, so parts end
    /// at 0. Cancelling the first offer keeps gems, parts and ownership unchanged.
    /// </summary>
    [Fact]
    public void GemTopUpOfWholeTensIsExactAndADeclinedTopUpChangesNothing()
    {
        Player(5000, 10, 380);
        UIBusShop shop = Browse(1);
        shop.OnBuyBusButtonClick();
        Assert.Equal("20 parts missing. Use 2 gems?", BoxText);
        Box.OnCancelClick();
        Run(0.2f);
        Assert.Equal(10, LocalInfo.myGem);
        Assert.Equal(380, LocalInfo.myBusParts);
        Assert.False(Recorder.instance.IsContainBus(10000002));

        shop.OnBuyBusButtonClick();
        Ok();
        Assert.Equal(8, LocalInfo.myGem);
        Assert.Equal(0, LocalInfo.myBusParts);
        Assert.Equal(2000, LocalInfo.myGold);
    }

    /// <summary>
    /// Gem prices and gold returned: 10 gives 10000, 50 gives 52500, 100 gives 110000 and 500 gives
    /// 600000. Starting with 600 gems makes even the largest pack affordable.
    /// </summary>
    [Theory]
    [InlineData('A', 10, 10000, "10,000")]
    [InlineData('B', 50, 52500, "52,500")]
    [InlineData('C', 100, 110000, "110,000")]
    [InlineData('D', 500, 600000, "600,000")]
    public void GoldPacksTradeGemsForGold(char _pack, int _price, int _gold, string _shown)
    {
        Player(0, 600);
        Lobby.kTopMenu.OnGoldPlusButtonClick();
        UICashShop shop = Lobby.kCashShop;
        // The cast on the third branch gives the nested conditional a delegate type, so the method
        // groups convert to Action.
        Action buy = _pack == 'A' ? shop.OnGoldGoodsAPurchaseClick : _pack == 'B' ? shop.OnGoldGoodsBPurchaseClick
            : _pack == 'C' ? (Action)shop.OnGoldGoodsCPurchaseClick : shop.OnGoldGoodsDPurchaseClick;
        buy();
        Assert.Equal("Spend " + _price + " gems?", BoxText);
        Ok();
        Assert.Equal(600 - _price, LocalInfo.myGem);
        Assert.Equal(_gold, LocalInfo.myGold);
        Assert.Equal("X " + _gold, RewardText);
        Assert.Equal(_shown, TopBar("Gold"));
        Assert.True(Shown(CommonUIRoot.Instance.kReward, "GoldGoods" + _pack));
    }

    /// <summary>
    /// 49 gems is one short of pack B's price of 50. Only a confirm button is offered, and the
    /// wallet and the reward pop-up stay untouched.
    /// </summary>
    [Fact]
    public void GoldPackIsRefusedWhenGemsFallShort()
    {
        Player(0, 49);
        Lobby.kTopMenu.OnGoldPlusButtonClick();
        Lobby.kCashShop.OnGoldGoodsBPurchaseClick();
        Assert.Equal("Not enough gems.", BoxText);
        Assert.True(Shown(Box, "Pivot/ConfirmButton"));
        Ok();
        Assert.Equal(49, LocalInfo.myGem);
        Assert.Equal(0, LocalInfo.myGold);
        Assert.Null(RewardText);
    }

    /// <summary>
    /// A purchase is credited only when MarkNextPurchasePaid came right before it. Unmarked, gem
    /// pack A gives nothing, and a marked pack D gives 3000 gems. The package, priced "$ 3",
    /// changes nothing unpaid. Paid, it sets noAd, adds 500 gems and hides the no-ad button, and
    /// that stays hidden after Restart.
    /// </summary>
    [Fact]
    public void RealMoneyPacksAndThePackageAreCreditedOnlyWhenPaid()
    {
        Lobby.kTopMenu.OnGemPlusButtonClick();
        Lobby.kCashShop.OnGemGoodsAPurchaseClick();
        Run(0.2f);
        Assert.Equal(0, LocalInfo.myGem);
        Assert.Null(RewardText);

        StoreStandIn.MarkNextPurchasePaid();
        Lobby.kCashShop.OnGemGoodsDPurchaseClick();
        Run(0.2f);
        Assert.Equal(3000, LocalInfo.myGem);
        Assert.Equal("X 3000", RewardText);
        Assert.Equal("3,000", TopBar("Gem"));
        CommonUIRoot.Instance.kReward.OnSkipButtonClick();

        Lobby.kMainMenu.ReturnMain();
        Assert.True(Shown(Lobby.kMainMenu, "NoAdButton"));
        Lobby.kMainMenu.OnPackageButtonClick();
        Assert.Equal("$ 3", Text(Box, "Pivot/RightButton/Label"));
        Ok();
        Assert.False(LocalInfo.noAd);
        Assert.Equal(3000, LocalInfo.myGem);
        Assert.True(Shown(Lobby.kMainMenu, "NoAdButton"));

        StoreStandIn.MarkNextPurchasePaid();
        Lobby.kMainMenu.OnPackageButtonClick();
        Ok();
        Assert.True(LocalInfo.noAd);
        Assert.Equal(3500, LocalInfo.myGem);
        Assert.Equal("X 500", RewardText);
        Assert.False(Shown(Lobby.kMainMenu, "NoAdButton"));
        Restart();
        Assert.False(Shown(Lobby.kMainMenu, "NoAdButton"));
    }

    /// <summary>
    /// Reaching a quest's goal shows the balloon after ReturnMain. Claiming it pays gold, gems or
    /// parts and moves the progress to the next goal, for example 10 / 50 for passengers, and
    /// disables the claim button.
    /// </summary>
    [Theory]
    [InlineData(QuestType.Tutorial, 1, "Clear 1 tutorial", "1,000", 1000, 0, 0, "1 / 5")]
    [InlineData(QuestType.MissionComplete, 1, "Clear 1 course", "10", 0, 10, 0, "1 / 5")]
    [InlineData(QuestType.Passenger, 10, "Carry 10 passengers", "100", 0, 0, 100, "10 / 50")]
    public void QuestRewardsAreClaimedFromTheList(QuestType _type, int _count, string _title, string _reward,
        int _gold, int _gems, int _parts, string _next)
    {
        // The quest list row is taken from the enum's numeric value, so this test relies on the
        // list being laid out in QuestType order.
        int row = (int)_type;
        Assert.False(Shown(Lobby.kMainMenu, "StageSelect/QuestBalloon"));
        Recorder.instance.AddQuestCount(_type, _count);
        Lobby.kMainMenu.ReturnMain();
        Assert.True(Shown(Lobby.kMainMenu, "StageSelect/QuestBalloon"));

        Lobby.kMainMenu.OnQuestClick();
        Run(1f);
        Transform item = Obj(Lobby.kQuest, "Scroll View/Grid").transform.GetChild(row);
        Assert.Equal(_title, Text(item, "Label"));
        Assert.Equal(_count + " / " + _count, Text(item, "Progress/Label"));
        Assert.Equal(_reward, Text(item, "RewardLabel"));
        UIButton claim = Get<UIButton>(item, "Button");
        Assert.True(claim.isEnabled);

        Lobby.kQuest.OnCompleteClick(claim.GetComponent<UIData>());
        Run(0.2f);
        Assert.Equal(_reward, Text(Lobby.kQuest, "RewardBox/Message/RewardLabel"));
        Assert.Equal(_gold, LocalInfo.myGold);
        Assert.Equal(_gems, LocalInfo.myGem);
        Assert.Equal(_parts, LocalInfo.myBusParts);
        Assert.Equal(StringHelper.ThousandCommaText(_gold), TopBar("Gold"));
        Assert.Equal(_next, Text(item, "Progress/Label"));
        Assert.False(claim.isEnabled);
        Lobby.kQuest.OnRewardBoxComfirmClick();
        Lobby.kMainMenu.ReturnMain();
        Assert.False(Shown(Lobby.kMainMenu, "StageSelect/QuestBalloon"));
    }

    static bool Playing(string _source) => Get<AudioSource>(SoundManager.Instance, _source).isPlaying;

    /// <summary>
    /// Tap sends the settings clicks through ExampleGame.Execute by object path. Turning BGM off
    /// stops the lobby music and turning it back on restarts it. The free reward plays an effect
    /// sound that stops when effects are turned off. The chosen camera and steering buttons show
    /// alpha 1 and the others 0.5. After Restart the toggles reflect the saved choices.
    /// </summary>
    [Fact]
    public void SettingsSwitchSoundCameraAndSteeringAndKeepThem()
    {
        Run(1.5f);
        Assert.True(Playing("LobbyBGM"));
        Lobby.kTopMenu.OnSettingButtonClick();
        UISetting setting = Panel<UISetting>();
        Assert.Equal(Menu.Setting, Lobby.GetMenu());

        Tap("Lobby UI Root/Setting/Etc/BGMButton", "OnBGMClick");
        Run(1f);
        Assert.False(LocalInfo.bgmSound);
        Assert.False(Playing("LobbyBGM"));
        Tap("Lobby UI Root/Setting/Etc/BGMButton", "OnBGMClick");
        Run(0.2f);
        Assert.True(Playing("LobbyBGM"));

        Lobby.kMainMenu.OnFreeButtonClick();
        Assert.True(Playing("Effect"));
        Tap("Lobby UI Root/Setting/Etc/EffectButton", "OnEffectClick");
        Assert.False(LocalInfo.effectSound);
        Assert.False(Playing("Effect"));

        setting.OnCameraFarClick();
        setting.OnDirveCtrlButton();
        Assert.True(LocalInfo.camViewFar);
        Assert.False(LocalInfo.driveHandle);
        Assert.Equal(1f, Get<UIButton>(setting, "Camera/CameraCtrlFar").defaultColor.a);
        Assert.Equal(0.5f, Get<UIButton>(setting, "Camera/CameraCtrlNear").defaultColor.a);
        Assert.Equal(0.5f, Get<UIButton>(setting, "Dirve/DriveCtrlHandle").defaultColor.a);

        Restart();
        Lobby.kTopMenu.OnSettingButtonClick();
        setting = Panel<UISetting>();
        Assert.False(Get<UIToggle>(setting, "Etc/EffectButton").value);
        Assert.True(Get<UIToggle>(setting, "Camera/CameraCtrlFar").value);
        Assert.True(Get<UIToggle>(setting, "Dirve/DriveCtrlButton").value);
        Assert.Equal(1f, Get<UIButton>(setting, "Dirve/DriveCtrlButton").defaultColor.a);
        setting.OnCameraNearClick();
        setting.OnDriveCtrlHandle();
        Assert.False(LocalInfo.camViewFar);
        Assert.True(LocalInfo.driveHandle);
    }

    /// <summary>
    /// An empty code and a lowercase code are both rejected, so the match is case-sensitive. The
    /// accepted code pays 500 gems and closes the box. After Restart the same code is refused as
    /// already used, so its use is saved.
    /// </summary>
    [Fact]
    public void CouponBoxPaysAValidCodeOnceAndExplainsAnEmptyOrUnknownOne()
    {
        Lobby.kTopMenu.OnSettingButtonClick();
        Panel<UISetting>().OnCouponClick();
        UICouponBox box = Lobby.kCoupon;
        UIInput input = Get<UIInput>(box, "Pivot/Input");
        Assert.True(box.gameObject.activeInHierarchy);
        Assert.Equal("", input.value);

        box.OnConfirmButtonClick();
        Assert.Equal("Invalid coupon.", BoxText);
        Ok();
        input.value = "unlicensed";
        box.OnConfirmButtonClick();
        Assert.Equal("Invalid coupon.", BoxText);
        Ok();
        Assert.Equal(0, LocalInfo.myGem);

        input.value = "UNLICENSED";
        box.OnConfirmButtonClick();
        Run(0.2f);
        Assert.Equal(500, LocalInfo.myGem);
        Assert.Equal("X 500", RewardText);
        Assert.Equal("500", TopBar("Gem"));
        Assert.False(box.gameObject.activeSelf);

        Restart();
        Lobby.kTopMenu.OnSettingButtonClick();
        Panel<UISetting>().OnCouponClick();
        Get<UIInput>(Lobby.kCoupon, "Pivot/Input").value = "UNLICENSED";
        Lobby.kCoupon.OnConfirmButtonClick();
        Assert.Equal("Coupon already used.", BoxText);
        Assert.Equal(500, LocalInfo.myGem);
    }

    static UILobbyTutorial Tutorial => Panel<UILobbyTutorial>();
    static string Tooltip => Text(Tutorial, "Tooltip/Box/Label");

    /// <summary>
    /// A new player gets the lobby tutorial. Each NextStep changes the tooltip and moves the arrow.
    /// The fourth step leaves the lobby and loads course 20000001.
    /// </summary>
    [Fact]
    public void LobbyTutorialIntroducesTheLobbyThenStartsTheFirstTrainingCourse()
    {
        Assert.True(Tutorial.gameObject.activeInHierarchy);
        Assert.Equal("Welcome to the bus company!", Tooltip);
        Assert.True(Shown(Tutorial, "Chap0/Arrow0"));
        Tutorial.NextStep();
        Assert.Equal("Buy and pick buses here.", Tooltip);
        Assert.False(Shown(Tutorial, "Chap0/Arrow0"));
        Assert.True(Shown(Tutorial, "Chap0/Arrow1"));
        Tutorial.NextStep();
        Tutorial.NextStep();
        Assert.Equal("Let's start training!", Tooltip);
        Assert.Equal(SceneType.Lobby, Manager.kCurScene);

        Tutorial.NextStep();
        Run(3f);
        Assert.Equal(SceneType.Stage, Manager.kCurScene);
        Assert.Equal(20000001, LocalInfo.selectCourse);
    }

    /// <summary>
    /// The modes tutorial stays hidden after two courses and appears only once the third is
    /// cleared. Its last step closes it without leaving the lobby, and it does not come back after
    /// Restart.
    /// </summary>
    [Fact]
    public void LobbyTutorialAnnouncesTheExtraModesOnceWhenTheyOpen()
    {
        Clear(20000001, 20000002);
        Restart();
        Assert.False(Tutorial.gameObject.activeInHierarchy);

        Clear(20000003);
        Restart();
        Assert.True(Tutorial.gameObject.activeInHierarchy);
        Assert.Equal("New modes are open!", Tooltip);
        Assert.True(Shown(Tutorial, "Chap1/Arrow0"));
        Tutorial.NextStep();
        Tutorial.NextStep();
        Assert.Equal("Try Crazy mode.", Tooltip);
        Tutorial.NextStep();
        Run(1f);
        Assert.False(Tutorial.gameObject.activeInHierarchy);
        Assert.Equal(SceneType.Lobby, Manager.kCurScene);

        Restart();
        Assert.False(Tutorial.gameObject.activeInHierarchy);
    }
}
