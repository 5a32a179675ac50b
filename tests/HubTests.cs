// The Loading scene and the home hub, played through the example's scene builders and the stand-in loop without
// pacing: a test for each feature, then the branches they rest on. Progress is seeded in the save file only where a test needs it.
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test and calls Dispose after it, so every test starts with
/// its own log and host. The constructor routes all engine output into the log, and Dispose puts
/// the console output and the caller's LC_ALL back.
/// </summary>
public class HubTests : FreshGame, IDisposable
{
    /// <summary>
    /// Read once, when the class is first used and before any test changes it, so Dispose can
    /// restore the value the process started with.
    /// </summary>
    static readonly string lang = Environment.GetEnvironmentVariable("LC_ALL");
    readonly List<string> log = new List<string>();
    /// <summary>
    /// The host runs scene commands without pacing. The rose-garden test builds a paced host for
    /// the one wait that must let the real clock move.
    /// </summary>
    readonly Host host = new Host(paced: false);

    public HubTests()
    {
        // Scenes are registered before any Load, because host.Load looks them up by name
        // ("Loading", "Main").
        Host.RegisterScenes();
        // Every "[scene]", "[sound]", "[dialog]", "[notification]" and "[quit]" line lands in the
        // log, and the tests assert on it.
        Engine.Output = log.Add;
        // English by default, so the text and sprite names the tests expect are the English ones
        // unless a theory switches language first.
        Language("en_US.UTF-8");
    }

    /// <summary>
    /// Explicit interface implementation, so the plain Dispose() call at the end reaches the
    /// inherited Dispose rather than recursing into this one.
    /// </summary>
    void IDisposable.Dispose()
    {
        Engine.Output = Console.WriteLine;
        Environment.SetEnvironmentVariable("LC_ALL", lang);
        Dispose();
    }

    /// <summary>
    /// Scene scripts choose texts and sprites from this variable; the Loading and tutorial theories
    /// show ko_KR giving Korean text and "...Kor" sprites.
    /// </summary>
    static void Language(string value) => Environment.SetEnvironmentVariable("LC_ALL", value);

    /// <summary>
    /// Commands run in order on the same host, for example "tap x y", "click Name", "down/move/up",
    /// "key Escape", "choose No" and "wait seconds".
    /// </summary>
    void Run(params string[] lines) { foreach (string line in lines) host.Execute(line); }

    // Loads the hub on a save holding these keys and lets it fade in.
    void Hub(params (string key, int value)[] save)
    {
        // The keys are written before Load so the hub's scripts read them while starting up.
        foreach (var (key, value) in save) PlayerPrefs.SetInt(key, value);
        host.Load("Main");
        // One second is enough for the black fade to clear: HubOpensWithTheSavedProgressAndFadesIn
        // sees alpha above 0.9 at load and 0 after "wait 1".
        Run("wait 1");
    }

    /// <summary>
    /// A step of -1 keeps the tutorial off. An empty save starts it at step 0, as the tutorial
    /// theory shows, and Reset writes -1.
    /// </summary>
    static readonly (string, int) NoTutorial = ("TutorialStep", -1);

    // Runs frames until the condition holds (at most 15 s of game time).
    static void Until(Func<bool> done)
    {
        // 600 frames cap the wait, matching the 15 s stated above. The assert after the loop fails
        // the test if the condition never holds, instead of looping forever.
        for (int i = 0; i < 600 && !done(); i++) Engine.Frame();
        Assert.True(done());
    }

    // The scene's object of that name, the active one first.
    static GameObject Obj(string name) => Engine.All.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).First();
    /// <summary>
    /// Each helper goes through Obj, so with duplicated names it reads the active copy.
    /// </summary>
    static string Txt(string name) => Obj(name).GetComponent<Text>().text;
    static bool On(string name) => Obj(name).activeInHierarchy;
    static bool Enabled(string name) => Obj(name).GetComponent<Selectable>().interactable;
    /// <summary>
    /// Null when the Image has no sprite, so a missing sprite compares as null rather than
    /// throwing.
    /// </summary>
    static string Sprite(string name) => Obj(name).GetComponent<Image>().sprite?.name;
    static float Alpha(string name) => Obj(name).GetComponent<Graphic>().color.a;
    /// <summary>
    /// Joins every Text under the object, for example the planet title reading "Ocean
    /// Planet|Level|05".
    /// </summary>
    static string Texts(string name) => string.Join("|", Obj(name).GetComponentsInChildren<Text>().Select(t => t.text));
    /// <summary>
    /// Counts lit gauge segments, meaning children whose Image alpha is above 0.5. A CharLevel of 9
    /// gives 9.
    /// </summary>
    static int Lit(string gauge) => Obj(gauge).transform.Cast<Transform>().Count(c => c.GetComponent<Image>().color.a > 0.5f);
    /// <summary>
    /// Plot(1) reads "GardenBtn01". The first child's text is the countdown, "Done", a padded
    /// unlock cost such as "   10", or "" for an empty plot.
    /// </summary>
    static string Plot(int n) => Obj("GardenBtn" + n.ToString("00")).transform.GetChild(0).GetComponent<Text>().text;

    // A tap on one UI object among several of the same name, as the host's click delivers it.
    static void Click(GameObject go) { Assert.True(EventSystem.Click(go)); Engine.Frame(); }
    /// <summary>
    /// Every panel has a child named BtnItem, so it is found under its own panel and tapped with
    /// Click rather than by name through "click".
    /// </summary>
    static GameObject GroupButton(int g) => Obj("Panel" + g).transform.Find("BtnItem").gameObject;
    static ShopBtnCtrl Group(int g) => GroupButton(g).GetComponent<ShopBtnCtrl>();

    // ---- a test for each feature ----

    [Theory]
    [InlineData("en_US.UTF-8", "Loading...", "WarningEng")]
    [InlineData("ko_KR.UTF-8", "로딩 중...", "WarningKor")]
    public void LoadingGoesBlackWhiteWarningThenMain(string language, string loading, string warning)
    {
        // Set before Load, because the scene picks its loading text and warning sprite on start.
        Language(language);
        host.Load("Loading");
        Material background = Obj("Background").GetComponent<MeshRenderer>().sharedMaterial;
        // The timeline under test: black at load, white after 2 s, the warning and loading text at
        // 5.5 s, and Main only after a further second.
        Assert.Equal((Color.black, false, ""), (background.color, On("WarningText"), Txt("LoadingText")));
        Run("wait 2");
        Assert.Equal((Color.white, false, ""), (background.color, On("WarningText"), Txt("LoadingText")));
        Run("wait 3.5");
        Assert.Equal((true, warning, loading), (On("WarningText"), Sprite("WarningText"), Txt("LoadingText")));
        Assert.DoesNotContain("[scene] Main", log);
        Run("wait 1");
        // Exactly these two lines, so nothing else was logged in the whole sequence.
        Assert.Equal(new[] { "[scene] Loading", "[scene] Main" }, log);
    }

    [Fact]
    public void HubOpensWithTheSavedProgressAndFadesIn()
    {
        foreach (var (key, value) in new[] { ("Seed1Point", 5), ("Seed2Point", 6), ("Seed3Point", 7), ("RosePoint", 40), ("StarPoint", 20),
                 ("CharLevel", 9), ("FlyTimeLevel", 2), ("TimerLevel", 5), ("DetoxTimeLevel", 4), ("PlanetItem000", 1), NoTutorial })
            PlayerPrefs.SetInt(key, value);
        host.Load("Main");
        Assert.True(Alpha("Fade") > 0.9f);   // black at the start
        Run("wait 1");
        Assert.Equal(0f, Alpha("Fade"));
        // Each seed shows its count, grow time and rose yield, with the yields fixed by the
        // scripts: seed 1 takes 00:10 for 1 rose, seed 2 10:00 for 9, seed 3 30:00 for 30.
        Assert.Equal("5 00:10 1 6 10:00 9 7 30:00 30 40 20", string.Join(" ", new[] { "Seed1Count", "Seed1Time", "Seed1Roses", "Seed2Count",
            "Seed2Time", "Seed2Roses", "Seed3Count", "Seed3Time", "Seed3Roses", "RoseCount", "StarCount" }.Select(Txt)));
        // Char and Timer are at their saved caps, so their buttons are disabled and show BtnMax.
        // TransTimeLevel has no key and reads as level 1, with price 6.
        Assert.Equal(new[] { "Char 250 False BtnMax 9", "Fly 18 True BtnFlyLvUp 2", "Timer 117 False BtnMax 5", "Trans 6 True BtnTransLvUp 1",
                             "Detox 80 False BtnDetoxLvUp 4" },
            new[] { "Char", "Fly", "Timer", "Trans", "Detox" }.Select(r =>
                $"{r} {Txt(r + "Price")} {Enabled("Btn" + r + "LvUp")} {Sprite("Btn" + r + "LvUp")} {Lit(r + "Gauge")}"));
        // PlanetItem000 = 1 shows PlanetItem00 only.
        Assert.Equal((true, false), (On("PlanetItem00"), On("PlanetItem01")));
    }

    [Fact]
    public void EmptySaveShowsTheFreshValues()
    {
        Hub();
        // A fresh save starts with one seed 1 and one star.
        Assert.Equal("1 0 0 0 1", string.Join(" ", new[] { "Seed1Count", "Seed2Count", "Seed3Count", "RoseCount", "StarCount" }.Select(Txt)));
        // With 1 star only the Char upgrade, which costs 1, is affordable. The other four cost 6
        // and stay disabled.
        Assert.Equal(new[] { "1 True 1", "6 False 1", "6 False 1", "6 False 1", "6 False 1" },
            new[] { "Char", "Fly", "Timer", "Trans", "Detox" }.Select(r => $"{Txt(r + "Price")} {Enabled("Btn" + r + "LvUp")} {Lit(r + "Gauge")}"));
        Assert.DoesNotContain(Obj("PlanetObjs").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
    }

    [Fact]
    public void DraggingOrbitsTheCameraAndItCoastsAfterTheRelease()
    {
        Hub(NoTutorial);
        Transform cam = Obj("Main Camera").transform;
        Vector3 start = cam.position;
        // The drag moves 320 px to the right from the screen centre. The "up" and waits below let
        // the orbit coast and then settle.
        Run("down 540 960", "move 700 960", "move 860 960");
        Vector3 dragged = cam.position;
        Run("up", "wait 0.5");
        Vector3 coasted = cam.position;
        Run("wait 2");
        Vector3 stopped = cam.position;
        Run("wait 1");
        Assert.True(Vector3.Angle(start, dragged) > 10 && Vector3.Angle(dragged, coasted) > 5);
        // The camera stays on a radius-200 circle at height 0 around the planet, while the forward
        // check keeps it aimed at the origin.
        Assert.Equal((200f, 0f), ((float)Math.Round(coasted.magnitude, 1), (float)Math.Round(coasted.y, 1)));   // round the planet, level
        Assert.True(Vector3.Angle(cam.forward, -cam.position) < 1);                                          // still facing it
        Assert.Equal(stopped, cam.position);                                                                 // the coast ends
    }

    [Fact]
    public void TappingAPlanetShowsItsTitleAndPickerAndTappingAgainFliesToGamePlay()
    {
        // A StageCurrentLv1 of 3 unlocks Ocean, as the gray theory shows. A saved level 4 makes
        // the picker open on 05, the level after the record.
        Hub(("StageCurrentLv1", 3), ("StageCurrentLv2", 4), NoTutorial);
        Run("tap 812 1158");   // OceanPlanet
        Transform dash = Obj("OceanPlanetCircle").transform.GetChild(0);
        Assert.Equal((true, true, false), (On("OceanPlanetCircle"), On("OceanFox"), dash.gameObject.activeSelf));
        Assert.Contains("[sound] BtnClick", log);
        Run("wait 1");   // the circle's clip shows the dash, whose clip shows the title
        Assert.Equal((true, "Ocean Planet|Level|05", true, false, false),
            (dash.gameObject.activeSelf, Texts("PlanetTitle"), Enabled("BtnLvLeft"), Enabled("BtnLvRight"), On("MainPlanetCircle")));
        Run("click BtnLvLeft");
        Assert.Equal(("04", true), (Txt("Txt"), Enabled("BtnLvRight")));
        Run("click BtnLvRight");
        Assert.Equal(("05", false), (Txt("Txt"), Enabled("BtnLvRight")));
        // A second tap on the selected planet starts the flight. The picker was moved back to 04,
        // which becomes GlobalInfo.mapLv.
        Run("click BtnLvLeft", "tap 812 1158");
        Assert.Equal((true, false), (On("Plane"), On("ShopBtnBG")));
        Image fade = Obj("Fade").GetComponent<Image>();
        Transform player = Obj("Player").transform, cam = Obj("Main Camera").transform;
        // Frames run until the fade turns fully black. The player should then have flown close to
        // the camera before GamePlay loads.
        Until(() => fade.color.a >= 1);
        Assert.True(Vector3.Distance(player.position, cam.position) < 15);
        Until(() => log.Contains("[scene] GamePlay"));
        Assert.Equal((2, 4), (GlobalInfo.mapID, GlobalInfo.mapLv));
    }

    [Fact]
    public void CharShopRaisesEachAbilityWithStarsAndTurnsThePlanetToTheChosenOne()
    {
        // One upgrade per row from level 1 costs 1 + 6 + 6 + 6 + 6 = 25 stars, leaving the 75
        // checked below.
        Hub(("StarPoint", 100), NoTutorial);
        Run("click BtnCharShop", "wait 1");
        Assert.Equal((true, false), (On("CharShopMenu"), On("ShopBtnBG")));
        string[] rows = { "Char", "Fly", "Timer", "Trans", "Detox" };
        foreach (string r in rows) Run("click Btn" + r + "LvUp", "wait 0.6");
        Assert.Equal(new[] { "17 2 True", "18 2 True", "18 2 True", "18 2 True", "18 2 True" },
            rows.Select(r => $"{Txt(r + "Price")} {Lit(r + "Gauge")} {Enabled("Btn" + r + "LvUp")}"));
        Assert.Equal(("75", 75), (Txt("StarCount"), PlayerPrefs.GetInt("StarPoint", 0)));
        Assert.Equal(new[] { 2, 2, 2, 2, 2 }, new[] { "CharLevel", "FlyTimeLevel", "TimerLevel", "TransTimeLevel", "DetoxTimeLevel" }.Select(k => PlayerPrefs.GetInt(k, 0)));
        // Level 2 shows decorations Deco0 to Deco2, while level 9 shows Deco4 to Deco9 in the
        // upgrade-cap test.
        Assert.Equal("Deco0 Deco1 Deco2", string.Join(" ", Obj("Player").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith("Deco")).Select(t => t.name)));
        Run("click FlyItem", "wait 3");   // flying time level 2: the planet tilts 75 degrees about -X
        Assert.True(Quaternion.Angle(Obj("MainPlanet").transform.rotation, Quaternion.Euler(-75, 0, 0)) <= 2);
    }

    [Fact]
    public void PlanetShopOpensAGroupSellsAndBuysItemsWithRoses()
    {
        Hub(("RosePoint", 30), NoTutorial);
        Run("click BtnPlanetShop", "wait 1");
        Assert.Equal((true, false), (On("PlanetShopMenu"), On("ShopBtnBG")));
        Click(GroupButton(0));
        Run("wait 1");
        Click(GroupButton(2));
        Run("wait 1");
        // Opening group 2 closes group 0. The panel height tells them apart: 140 when closed, 500
        // when open.
        Assert.Equal((false, true, 140f, 500f), (Group(0).isOpened, Group(2).isOpened,
            ((RectTransform)Obj("Panel0").transform).sizeDelta.y, ((RectTransform)Obj("Panel2").transform).sizeDelta.y));
        // Buying waits for a chosen item, and Item11 waits until Item10 is owned.
        Assert.Equal((false, false), (Enabled("BtnBuy2"), Enabled("Item11")));
        Run("click Item10");   // shown on the planet before it is bought
        Assert.Equal((true, true), (On("PlanetItem10"), Enabled("BtnBuy2")));
        Run("click BtnBuy2", "wait 0.6");
        // 30 - 10 = 20 roses. The PlanetItem010 key is "PlanetItem0" followed by the item's two
        // digits, and the hidden first child is the item's price tag.
        Assert.Equal(("20", 1, false, true), (Txt("RoseCount"), PlayerPrefs.GetInt("PlanetItem010", 0), Obj("Item10").transform.GetChild(0).gameObject.activeSelf, Enabled("Item11")));
        // 20 - 14 = 6 roses, and selling Item11 back for 7 leaves 13, with PlanetItem011 cleared
        // again.
        Run("click Item11", "click BtnBuy2", "wait 0.6", "click Sell11", "wait 0.6");   // 14 roses, sold back for 7
        Assert.Equal(("13", 1, 0), (Txt("RoseCount"), PlayerPrefs.GetInt("PlanetItem010", 0), PlayerPrefs.GetInt("PlanetItem011", 0)));
        Run("click BtnDone", "wait 1");
        Assert.Equal((true, true, false), (On("ShopBtnBG"), On("PlanetItem10"), On("PlanetItem11")));
    }

    [Fact]
    public void RoseGardenUnlocksPlantsGrowsByTheClockAndHarvests()
    {
        // DateTime ticks are 100 ns, so dividing by 1,000,000 gives tenths of a second. now - 50
        // therefore means planted 5 s ago.
        int now = (int)(DateTime.Now.Ticks / 1000000L);   // the scripts' clock, in tenths of a second
        // Plot 1 holds a type-1 plant, which has a 10 s grow time, so it is half grown.
        Hub(("Seed2Point", 1), NoTutorial, ("RosePlanet1Num0Exsit", 1), ("RosePlanet1Num0Type", 1), ("RosePlanet1Num0PlantTime", now - 50));
        Run("click BtnRoseShop", "wait 1");
        Assert.Equal((true, false), (On("RoseGarden"), Obj("RoseBadge").activeSelf));
        Assert.Matches("^00:0[0-5]$", Plot(1));                                       // planted 5 s ago, 5 s to go
        // Unlocking plot 2 costs the single star a fresh save has, so StarCount drops to 0.
        Run("click GardenBtn02", "wait 0.6");                                         // costs 1 star
        Assert.Equal(("0", "", false), (Txt("StarCount"), Plot(2), Obj("GardenBtn02").transform.GetChild(0).GetChild(0).gameObject.activeSelf));
        Run("click GardenBtn02");
        Assert.True(On("SeedMenu"));
        Run("click Seed2", "wait 0.6");
        Assert.Equal(("0", false, 2), (Txt("Seed2Count"), On("SeedMenu"), PlayerPrefs.GetInt("RosePlanet1Num1Type", 0)));
        string planted = Plot(2);
        // A type-2 plant takes 10:00, and the scheduled notification fires after the same 600 s.
        Assert.Matches("^(10:00|09:5[0-9])$", planted);
        Assert.Contains(log, l => l.StartsWith("[notification] in 600 s: ") && l.EndsWith(": Please connect to the game and harvest the roses."));
        // The paced host lets about 5.5 s of real clock pass, so the DateTime-based timers move.
        // Plot 1 finishes, and plot 2 drops below 10:00.
        new Host(paced: true).Execute("wait 5.5");
        Assert.Equal(("Done", true, "1"), (Plot(1), Obj("RoseBadge").activeSelf, Txt("RoseBadgeCount")));
        Assert.Matches("^09:[0-5][0-9]$", Plot(2));
        Assert.NotEqual(planted, Plot(2));
        Run("click GardenBtn01", "wait 0.6");
        // A type-1 harvest gives 1 rose, and once nothing is ready the badge hides.
        Assert.Equal(("1", "", false), (Txt("RoseCount"), Plot(1), Obj("RoseBadge").activeSelf));
        Assert.Equal(new[] { "[sound] UnlockRose", "[sound] PutSeed", "[sound] GetRose2" }, log.Where(l => l.StartsWith("[sound]")));
    }

    [Theory]
    [InlineData("BtnCharShop", "CharShopMenu")]
    [InlineData("BtnPlanetShop", "PlanetShopMenu")]
    [InlineData("BtnRoseShop", "RoseGarden")]
    public void DoneGoesBackHome(string button, string menu)
    {
        Hub(NoTutorial);
        Run("click " + button, "wait 1");
        Assert.Equal((true, false, false), (On(menu), On("ShopBtnBG"), On("SnakePlanet")));
        Run("click BtnDone", "wait 1");
        Camera cam = Obj("Main Camera").GetComponent<Camera>();
        Assert.Equal((false, true, true, 0f), (On(menu), On("ShopBtnBG"), On("SnakePlanet"), Alpha("Fade")));
        // Done resets the hub view: camera at (0, 0, -200) with a 22 degree field of view.
        Assert.Equal((new Vector3(0, 0, -200), 22f), (cam.transform.position, cam.fieldOfView));
    }

    [Theory]
    [InlineData("en_US.UTF-8", "TutorialEng")]
    [InlineData("ko_KR.UTF-8", "TutorialKor")]
    public void TutorialStartsOnAnEmptySaveAndMovesOnWhenItsStepIsDone(string language, string captions)
    {
        Language(language);
        Hub();
        string Shown() => string.Join(" ", Obj("Tutorials").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal((captions + "00", "TutorialCaption FingerDrag(Clone)"), (Sprite("TutorialCaption"), Shown()));
        Run("down 540 960", "move 700 960", "move 860 960", "up", "wait 0.5");   // step 0 asks for a drag
        // Step 0 ends on a drag. The new step is saved at once, so the reload below resumes on
        // caption 01.
        Assert.Equal((1, 1), (GlobalInfo.tutorialStep, PlayerPrefs.GetInt("TutorialStep", 0)));
        Assert.Equal((captions + "01", "TutorialCaption FingerTap(Clone)"), (Sprite("TutorialCaption"), Shown()));
        host.Load("Main");
        Run("wait 1");
        Assert.Equal(captions + "01", Sprite("TutorialCaption"));
    }

    [Fact]
    public void BackButtonAsksBeforeQuitting()
    {
        Hub(NoTutorial);
        Run("key Escape");
        Assert.Contains("[dialog] Exit: Do you want to exit the game? [Yes] [No]", log);
        // "choose" taps the dialog button with that label. No closes the dialog without quitting.
        Run("choose No", "wait 0.5");
        Assert.False(Engine.quit);
        Run("key Escape", "choose Yes");
        Assert.Equal((true, "[quit]"), (Engine.quit, log.Last()));
    }

    [Fact]
    public void ResetWritesTheStartValues()
    {
        Hub(("PlanetItem000", 1), ("StageCurrentLv1", 2), ("CharLevel", 3));
        Run("click BtnReset");
        // CharLevel is read with a default of 1, so a missing key and a stored 1 both satisfy this
        // check.
        Assert.Equal(new[] { 99, 99, 99, 1500, 1500, 9, 9, 9, -1, 0, 1 },
            new[] { "Seed1Point", "Seed2Point", "Seed3Point", "RosePoint", "StarPoint", "StageCurrentLv1", "StageCurrentLv2", "StageCurrentLv3",
                    "TutorialStep", "PlanetItem000", "CharLevel" }.Select(k => PlayerPrefs.GetInt(k, k == "CharLevel" ? 1 : 0)));
        host.Load("Main");
        Run("wait 1");
        // The reset values show after a reload, where 9 on the first two planets unlocks Ocean and
        // Maze. The tutorial stays hidden because reset wrote step -1.
        Assert.Equal(("1500", "1500", "99", true, true, false), (Txt("RoseCount"), Txt("StarCount"), Txt("Seed1Count"),
            On("OceanPlanet"), On("MazePlanet"), On("TutorialCaption")));
    }

    // ---- branches the features rest on ----

    [Theory]
    [InlineData(0, "01", false, false)]   // a fresh planet: level 1 only
    [InlineData(10, "10", true, false)]   // at the last level: no further
    public void LevelPickerStaysWithinItsBounds(int record, string shown, bool left, bool right)
    {
        Hub(("StageCurrentLv1", record), NoTutorial);
        Run("tap 293 1355", "wait 1");
        // The picker opens one past the record but no higher than 10: record 0 shows 01, and
        // record 10 shows 10, with only the left arrow enabled.
        Assert.Equal((shown, left, right), (Txt("Txt"), Enabled("BtnLvLeft"), Enabled("BtnLvRight")));
    }

    [Theory]
    [InlineData(2, 3, true, false)]
    [InlineData(3, 2, false, true)]
    [InlineData(3, 3, false, false)]
    public void OceanAndMazeStayGrayUntilThePlanetBeforeReachesLevel3(int snake, int ocean, bool oceanGray, bool mazeGray)
    {
        Hub(("StageCurrentLv1", snake), ("StageCurrentLv2", ocean), NoTutorial);
        // Ocean needs StageCurrentLv1 of 3 or more, and Maze needs StageCurrentLv2 of 3 or more.
        // Otherwise the gray copy is shown in place of the planet.
        Assert.Equal((oceanGray, !oceanGray, mazeGray, !mazeGray), (On("OceanPlanetGray"), On("OceanPlanet"), On("MazePlanetGray"), On("MazePlanet")));
    }

    [Fact]
    public void GrayPlanetShowsLockedAndNeverStarts()
    {
        Hub(NoTutorial);
        Run("tap 812 1158", "wait 1");   // OceanPlanetGray
        Assert.Equal((true, "Ocean Planet|Locked"), (On("OceanPlanetGrayCircle"), Texts("PlanetTitle")));
        // A second tap and 8 s of waiting still start no flight and no scene load.
        Run("tap 812 1158", "wait 8");
        Assert.Equal((false, true), (On("Plane"), On("ShopBtnBG")));
        Assert.DoesNotContain("[scene] GamePlay", log);
    }

    [Fact]
    public void UpgradeButtonGreysOutAtTheCapOrWhenStarsRunShort()
    {
        Hub(("StarPoint", 206), ("CharLevel", 8), NoTutorial);
        Run("click BtnCharShop", "wait 1", "click BtnCharLvUp", "wait 0.6", "click BtnFlyLvUp");
        // Char level 8 to 9 costs all 206 stars and reaches the cap, so its button shows BtnMax.
        // Fly then costs more than the 0 stars left.
        Assert.Equal(("0", false, "BtnMax", 9, false, "BtnFlyLvUp"), (Txt("StarCount"), Enabled("BtnCharLvUp"), Sprite("BtnCharLvUp"),
            Lit("CharGauge"), Enabled("BtnFlyLvUp"), Sprite("BtnFlyLvUp")));
        Assert.Equal("Deco4 Deco5 Deco6 Deco7 Deco8 Deco9", string.Join(" ", Obj("Player").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith("Deco")).Select(t => t.name)));
    }

    [Fact]
    public void PlanetItemCannotBeBoughtWithTooFewRoses()
    {
        Hub(("RosePoint", 9), NoTutorial);
        Run("click BtnPlanetShop", "wait 1", "click Item10");   // costs 10
        // Toggling Item10 still previews it on the planet, but Buy stays disabled because 9 roses
        // are fewer than the 10 it costs.
        Assert.Equal((true, true, false), (Obj("Item10").GetComponent<Toggle>().isOn, On("PlanetItem10"), Enabled("BtnBuy2")));
        Assert.Equal(("9", 0), (Txt("RoseCount"), PlayerPrefs.GetInt("PlanetItem010", 0)));
    }

    [Fact]
    public void LockedPlotStaysLockedWithTooFewStars()
    {
        Hub();   // 1 star
        Run("click BtnRoseShop", "wait 1", "click GardenBtn03", "wait 0.6");   // costs 10
        // Plot 3's unlock cost of 10 stays on display, the lock icon stays, and
        // RosePlanet1Num2Lock keeps its value of 1.
        Assert.Equal(("1", "   10", true, 1), (Txt("StarCount"), Plot(3), Obj("GardenBtn03").transform.GetChild(0).GetChild(0).gameObject.activeSelf,
            PlayerPrefs.GetInt("RosePlanet1Num2Lock", 1)));
        Assert.DoesNotContain("[sound] UnlockRose", log);
    }

    [Fact]
    public void SeedWithNoneLeftPlantsNothing()
    {
        Hub(NoTutorial);   // no seed 2 on a fresh save
        Run("click BtnRoseShop", "wait 1", "click GardenBtn01", "click Seed2", "wait 0.6");
        // Seed 2 has a count of 0, so the menu closes with nothing planted, no Exsit key written,
        // and no sound or notification.
        Assert.Equal(("0", "", false, 0), (Txt("Seed2Count"), Plot(1), On("SeedMenu"), PlayerPrefs.GetInt("RosePlanet1Num0Exsit", 0)));
        Assert.DoesNotContain(log, l => l.StartsWith("[sound] PutSeed") || l.StartsWith("[notification]"));
    }
}
