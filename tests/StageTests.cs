// The GamePlay stage through the example's scenes and commands: a test for each feature of a stage, then the
// branches they rest on.
// A stage loads as the hub leaves it (Main starts; mapID/mapLv set; GamePlay loads). Contact: the traveller's root is
// moved onto the spot of what it touches, and the stand-in's physics delivers the trigger.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test loads Main and then GamePlay through the Host, drives the stage with text commands,
/// steps frames with Engine.Frame, and reads the output log to see sounds, ads and scene loads.
/// </summary>
public class StageTests : FreshGame
{
    readonly Host host = new Host(paced: false);
    /// <summary>
    /// Every Engine output line collects here; Sound and the scene and ad checks search it, and
    /// tests clear it before a step whose output must be new.
    /// </summary>
    readonly List<string> log = new List<string>();
    /// <summary>
    /// Reassigned after every GamePlay load, because each load brings a new GameController.
    /// </summary>
    GameController gc;
    PlayerController pc => gc.playerCtrl;
    Transform root => gc.playerTransform;
    /// <summary>
    /// The ground radius: a groundSize of 202 gives 101, the height the traveller stands at on map
    /// 1 level 7.
    /// </summary>
    static float R => GlobalInfo.groundSize / 2;

    /// <summary>
    /// A fixed random seed, so every run lays out the same stage.
    /// </summary>
    public StageTests() { Host.RegisterScenes(); Engine.Output = log.Add; UnityEngine.Random.InitState(7); }

    void Stage(int map, int lv)
    {
        // The saved tutorial step is set to -1 before the hub starts; the tutorial test instead
        // saves 3 and goes through the hub.
        PlayerPrefs.SetInt("TutorialStep", -1);
        host.Load("Main");
        // The map and level are set between the two loads, where the test expects GamePlay to read
        // them.
        GlobalInfo.mapID = map; GlobalInfo.mapLv = lv;
        host.Load("GamePlay");
        gc = Obj("GameController").GetComponent<GameController>();
    }
    void Play(int map, int lv) { Stage(map, lv); Playing(); }
    static void Playing() => Assert.True(Until(() => GlobalInfo.nowPlayState == PlayState.PLAYING));
    void Do(params string[] commands) { foreach (string c in commands) host.Execute(c); }
    void Wait(float s) => host.Execute("wait " + s.ToString(CultureInfo.InvariantCulture));
    /// <summary>
    /// One frame counts as 1/40 s, so the default 10 s gives 400 frames; done is checked one last
    /// time at the end, so a condition met on the final frame still counts.
    /// </summary>
    static bool Until(Func<bool> done, float seconds = 10) { for (int i = 0; i < seconds * 40 && !done(); i++) Engine.Frame(); return done(); }
    /// <summary>
    /// Active objects sort first, because false orders before true; if no object has the name, the
    /// result is null.
    /// </summary>
    static GameObject Obj(string name) => Engine.All.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
    /// <summary>
    /// The prefix, optional digits and "(Clone)": "Tree(Clone)" and "Tree3(Clone)" match "Tree",
    /// but "SnakeGround2(Clone)" does not match "Snake", and an object that was never cloned never
    /// matches.
    /// </summary>
    static List<GameObject> Clones(string prefix) => Engine.All.Where(g => Regex.IsMatch(g.name, "^" + prefix + @"\d*\(Clone\)$")).ToList();
    static bool Shown(string name) => Engine.All.Any(g => g.name == name && g.activeInHierarchy);
    static string Sprite(string name) => Obj(name).GetComponent<Image>().sprite.name;
    static string Txt(string name) => Obj(name).GetComponent<Text>().text;
    static Animator Anim(GameObject g) => g.GetComponent<Animator>();
    /// <summary>
    /// Only layer 0 of the animator is checked.
    /// </summary>
    static bool In(GameObject g, string state) => Anim(g).GetCurrentAnimatorStateInfo(0).IsName(state);
    static GameObject Nearest(string prefix, Vector3 p) => Clones(prefix).OrderBy(g => Vector3.Distance(g.transform.position, p)).First();
    bool Sound(string clip) => log.Contains("[sound] " + clip);
    /// <summary>
    /// The controller's height within the traveller's root: 0 on the ground, positive in a jump or
    /// on the plane, below -1 when sinking.
    /// </summary>
    float Height => pc.transform.localPosition.y;

    // The traveller arrives upright at p's spot on the surface.
    void GoTo(Vector3 p)
    {
        Vector3 up = p.normalized;
        // The rotation turns the current up onto the new radial direction, so the heading changes
        // as little as it can.
        root.rotation = Quaternion.FromToRotation(root.up, up) * root.rotation;
        root.position = up * R;
    }
    // The point as far from the centre as p, d away from it.
    static Vector3 Near(Vector3 p, float d)
    {
        // Any axis at right angles to p will do; near a pole right is used instead of up, so the
        // cross product does not shrink towards zero.
        Vector3 axis = Vector3.Cross(p, Mathf.Abs(p.normalized.y) < 0.9f ? Vector3.up : Vector3.right);
        // A chord of length d on a circle of radius |p| spans 2·asin(d/2|p|); with |p| 101 and d 8
        // that is about 4.54°.
        return Quaternion.AngleAxis(2 * Mathf.Asin(d / (2 * p.magnitude)) * Mathf.Rad2Deg, axis) * p;
    }
    // A spot on the surface 8 from anything touchable (and meeting ok).
    Vector3 Open(Func<Vector3, bool> ok = null)
    {
        // Every active collider counts except those under the traveller's own root.
        var things = Engine.All.Where(g => g.activeInHierarchy && g.GetComponent<Collider>() != null && g.transform.root != root)
                               .Select(g => g.transform.position).ToList();
        // i·0.45° reaches 179.55° at i = 399, so the spiral runs from pole to pole while the
        // 137.5° steps spread the points round it; First throws if no point qualifies.
        return Enumerable.Range(0, 400).Select(i => Quaternion.Euler(i * 0.45f, i * 137.5f, 0) * Vector3.up * R)   // a spiral over the sphere
                         .First(p => things.All(t => Vector3.Distance(t, p) > 8) && (ok == null || ok(p)));
    }
    /// <summary>
    /// Progress along the heading the traveller had before act: positive means it went ahead,
    /// negative means it was pushed back.
    /// </summary>
    float Forward(Action act) { Vector3 p = root.position, f = root.forward; act(); return Vector3.Dot(root.position - p, f); }

    void Tier(string stars, int ground)
    {
        // All three top-star animators must use the controller named after the tier, and exactly
        // one numbered snake ground must exist.
        Assert.All(new[] { gc.topStarGoldAnim, gc.topStarSilverAnim, gc.topStarBronzeAnim }, a => Assert.Equal("TopStar" + stars, a.runtimeAnimatorController.name));
        Assert.Equal("SnakeGround" + ground + "(Clone)", Assert.Single(Clones("SnakeGround")).name);
    }

    // ---- a test for each feature ----

    [Fact]
    public void StageIsBuiltFromTheTable()
    {
        Stage(1, 7);
        var info = StageList.Instance.GetStageInfo(1, 7);
        // Map 1 level 7 has a ground of 101 in the table and a groundSize of 202 here, so the root
        // starts at (0, 101, 0), the top of the sphere.
        Assert.Equal((202f, "Lv.07", "TitleSnake", 106.05f), (GlobalInfo.groundSize, Txt("LvText"), Sprite("TitleImg"), (float)Math.Round(gc.minimapCam.orthographicSize, 2)));
        Assert.True(root.position == new Vector3(0, 101, 0) && Shown("BgSnake") && !Shown("BgOcean") && !Shown("BgMaze"));
        Tier("Gold", 2);
        GameObject fox = Assert.Single(Clones("Fox"));
        Assert.Equal(30f, Vector3.Angle(Vector3.up, fox.transform.position), 1);
        List<GameObject> trees = Clones("Tree"), snakes = Clones("Snake"), stars = Clones("Star");
        Assert.Equal((info.numTree, info.numSnake), (trees.Count, snakes.Count));
        // The star count is checked only within 2 to 8 times numStar, 60 to 240 at this level, not
        // as an exact number.
        Assert.InRange(stars.Count, 2 * info.numStar, 8 * info.numStar);
        Assert.All(stars, g => Assert.Equal(100.7f, g.transform.position.magnitude, 2));
        foreach (Vector3 p in trees.Concat(snakes).Select(g => g.transform.position))
        {
            // Trees and snakes stay at least 30° from the starting pole, and every pair of trees,
            // snakes and stars is at least 22 apart.
            Assert.True(Vector3.Angle(Vector3.up, p) >= 30 && Math.Abs(p.magnitude - 100.7f) < 0.01f);
            Assert.All(trees.Concat(snakes).Concat(stars).Select(b => b.transform.position).Where(q => q != p), q => Assert.True(Vector3.Distance(p, q) >= 22));
        }
        // Each snake starts at least one radius, 101, from the traveller.
        Assert.All(snakes, s => Assert.True(Vector3.Distance(s.transform.position, root.position) >= 101));
    }

    [Fact]
    public void IntroFliesInLandsCountsDownThenShowsTheControls()
    {
        Stage(1, 1);
        // The fly-in should end 2.5 above the top of the ground; the first check needs only the
        // distance to shrink.
        Vector3 landing = new Vector3(0, R + 2.5f, 0);
        float far = Vector3.Distance(pc.transform.position, landing);
        Assert.Equal((PlayState.INTRO_FLY, "Flying", true, true, false), (GlobalInfo.nowPlayState, pc.playerAnimation.clip.name, pc.planeObj.activeSelf, Shown("Fade"), Shown("TitleImg") || Shown("BtnJump")));
        Wait(1);
        Assert.True(Vector3.Distance(pc.transform.position, landing) < far);
        Assert.True(Until(() => GlobalInfo.nowPlayState == PlayState.INTRO_COUNTDOWN));
        Assert.Equal((new Vector3(0, R, 0), false, "Idle"), (pc.transform.position, pc.planeObj.activeSelf, pc.playerAnimation.clip.name));
        Assert.True(Shown("ImgCountDown") && Shown("TitleImg") && !Shown("BtnJump") && !Shown("Fade"));
        Wait(1.5f);
        // After 1.5 s of countdown the test expects the clock to stand between 30% and 70% of
        // maxTimeCount, not yet at the full limit.
        Assert.InRange(GlobalInfo.timeCount, 0.3f * gc.maxTimeCount, 0.7f * gc.maxTimeCount);
        Playing();
        // 90.9 s shows as "01:30": the tenths are not rounded up to a second.
        Assert.Equal((90.9f, "01:30"), (GlobalInfo.timeCount, Txt("TimeCount")));
        Assert.True(new[] { "BtnJump", "LeftBtns", "BtnDirection", "BtnPause" }.All(Shown) && !Shown("ImgCountDown"));
    }

    [Fact]
    public void StickButtonsAndChargedJumpMoveTheTraveller()
    {
        Play(1, 1);
        Vector3 right = root.right;
        // The screen point (250, 700) counts as straight up on the stick and runs; (100, 200)
        // counts as flat left and turns.
        Assert.True(Forward(() => Do("down 250 700", "wait 0.5")) > 0.5f);   // straight up the stick: run
        Assert.Equal("Run", pc.playerAnimation.clip.name);
        Do("move 100 200", "wait 0.5", "up", "wait 1.5");                  // flat left: turn
        Assert.True(Vector3.Dot(root.forward, right) < -0.05f);
        // After the stick is released and the traveller has settled, it no longer moves.
        Assert.Equal(0, Forward(() => Wait(0.3f)), 3);
        Assert.True(Forward(() => Do("press BtnRun", "wait 0.5", "release BtnRun")) > 0.5f);
        Wait(1.5f);
        // Each button turns the heading to its own side: BtnLeft moves the forward vector against
        // the old right and BtnRight with it.
        foreach (var (button, side) in new[] { ("BtnLeft", -1), ("BtnRight", 1) })
        {
            right = root.right;
            Do("press " + button, "wait 0.5", "release " + button);
            Assert.True(side * Vector3.Dot(root.forward, right) > 0.05f, button);
        }
        Do("press BtnJump", "wait 0.3");
        // Holding jump shows the arrow, and its x scale has already grown above 0.
        Assert.True(pc.jumpArrow.gameObject.activeSelf && pc.jumpArrow.localScale.x > 0);
        float moved = Forward(() =>
        {
            Do("release BtnJump", "wait 0.2");
            // On release the jump sound plays, the traveller rises and one destination marker
            // appears while the arrow hides; the marker is gone again by landing.
            Assert.True(Sound("Jump") && Height > 0.5f && Clones("JumpDest").Count == 1 && !pc.jumpArrow.gameObject.activeSelf);
            Assert.True(Until(() => Height == 0, 1.5f));
        });
        Assert.True(moved > 0.5f && Clones("JumpDest").Count == 0);
    }

    [Fact]
    public void StarsCountLakesSinkAndTreesVolcanoesAndLowRocksKnockBack()   // the snake's bite: in the snakes' test
    {
        Play(1, 2);
        int stars = Clones("Star").Count, points = GlobalInfo.starPoint;
        // Moving onto the nearest star should take one from the field, add one to the count and
        // show it in StarPoint.
        GoTo(Nearest("Star", root.position).transform.position);
        Wait(0.1f);
        Assert.Equal((points + 1, (points + 1).ToString(), stars - 1, true), (GlobalInfo.starPoint, Txt("StarPoint"), Clones("Star").Count, Sound("Star")));
        // A dry run on open ground, with 1.5 s to settle, is the baseline the lake run is compared
        // with.
        float dry = Forward(() => Do("press BtnRun", "wait 0.5", "release BtnRun", "wait 1.5"));
        GoTo(Obj("Lake").transform.position);
        float wet = Forward(() => Do("press BtnRun", "wait 0.5", "release BtnRun"));
        // In the lake the same press covers less than half the distance, the traveller sinks below
        // -1 and the jump button hides.
        Assert.True(wet < 0.5f * dry && Height < -1 && !Shown("BtnJump"));
        Wait(1.5f);
        // A spot 8 from anything with a collider puts the traveller back on dry ground.
        GoTo(Open());
        Wait(0.1f);
        Assert.True(Height == 0 && Shown("BtnJump"));
        foreach (GameObject hazard in new[] { Nearest("Tree", root.position), Obj("Volcano"), Obj("Rock") })
        {
            // The log is cleared for each hazard so that a Bump from the one before cannot pass
            // this check.
            log.Clear();
            GoTo(hazard.transform.position);
            Assert.True(Forward(() => Do("press BtnRun", "wait 0.5", "release BtnRun")) < -0.5f && Sound("Bump"), hazard.name);
        }
    }

    [Fact]
    public void FoxIdlesWandersFleesTheTravellerNearbyAndShowsOnTheMinimapWhenNear()
    {
        Stage(1, 1);
        GameObject fox = Clones("Fox")[0], pointer = fox.transform.Find("pointer").gameObject;
        Vector3 start = fox.transform.position;
        Assert.True(In(fox, "FoxStop"));
        Playing();
        // The pointer is on layer 9 while the fox is close and on layer 0 once the traveller is on
        // the far side.
        Assert.Equal(9, pointer.layer);
        Assert.True(Until(() => In(fox, "FoxWalk"), 8));
        Wait(0.5f);
        Assert.True(Vector3.Distance(fox.transform.position, start) > 1);
        Assert.True(Until(() => In(fox, "FoxStop"), 3));
        // 8 away is close enough for the fox to notice the traveller and jump off.
        GoTo(Near(fox.transform.position, 8));
        Assert.True(Until(() => In(fox, "FoxJump"), 7));
        Wait(0.5f);
        Assert.True(Vector3.Distance(fox.transform.position, root.position) > 9);
        // The negated position is the point opposite the fox, as far from it as the sphere allows.
        GoTo(-fox.transform.position);
        Wait(0.1f);
        Assert.Equal((false, 0), (Anim(fox).GetBool("FoxFoundPlayer"), pointer.layer));
        Assert.True(Until(() => In(fox, "FoxStop"), 1));
    }

    [Fact]
    public void SnakesIdleWanderChaseTheTravellerAndTheirBiteFreezesIt()
    {
        Stage(1, 7);
        GameObject snake = Clones("Snake")[0];
        Vector3 start = snake.transform.position;
        Playing();
        Assert.True(In(snake, "SnakeStop") && snake.transform.position == start);
        Assert.True(Until(() => In(snake, "SnakeWalk"), 5));
        Wait(0.5f);
        Assert.True(Vector3.Distance(snake.transform.position, start) > 1);
        // 9 away is inside the snake's range, so it sets SnakeFoundPlayer, starts running and
        // closes in until it touches.
        GoTo(Near(snake.transform.position, 9));
        Wait(0.1f);
        Assert.True(Anim(snake).GetBool("SnakeFoundPlayer"));
        Assert.True(Until(() => In(snake, "SnakeRun"), 1));
        float d = Vector3.Distance(snake.transform.position, root.position);
        Assert.True(Until(() => Vector3.Distance(snake.transform.position, root.position) < d - 2, 1));
        Assert.True(Until(() => Sound("SnakeTouch"), 4));
        Do("press BtnRun");
        // After the bite, holding run moves the traveller nowhere for 3.5 s, and the snake gives
        // up the chase.
        Assert.Equal(("BittenSnake", 0f), (pc.playerAnimation.clip.name, Forward(() => Wait(3.5f))));
        Assert.True(Vector3.Distance(snake.transform.position, root.position) > R && !Anim(snake).GetBool("SnakeFoundPlayer"));
        // After a further second the traveller runs again.
        Assert.True(Forward(() => Wait(1)) > 1);
    }

    [Fact]
    public void CatchingTheFoxClearsTheStageAndNextLoadsTheNextLevelOrReplaysTheLast()
    {
        // Level 10 is the last, so Next loads it again; level 3 moves on to 4.
        foreach (int lv in new[] { 3, 10 })
        {
            Play(1, lv);
            int seeds = GlobalInfo.seed1Point;
            GameObject fox = Clones("Fox")[0];
            GoTo(fox.transform.position);
            Wait(0.1f);
            // A destroyed object compares equal to null under Unity's own equality, which is how
            // the test sees the fox removed on touch.
            Assert.True(Sound("FoxTouch") && fox == null && GlobalInfo.nowPlayState == PlayState.ENDING_ANIM && In(gc.cameraTransform.gameObject, "PlayEndCamera"));
            Assert.True(Until(() => Clones("Firework").Count > 0, 3));
            // The reward and the record are checked only on level 3: three seeds of the first kind
            // and a record of 3.
            if (lv == 3) Assert.Equal((seeds + 3, seeds + 3, 3, "GameClear"), (GlobalInfo.seed1Point, PlayerPrefs.GetInt("Seed1Point"), PlayerPrefs.GetInt("StageCurrentLv1"), pc.playerAnimation.clip.name));
            Assert.False(Shown("GameClear"));
            Assert.True(Until(() => GlobalInfo.nowPlayState == PlayState.END, 4));
            Assert.True(log.Contains("[ad] interstitial shown") && Shown("BtnNext") && !Shown("BtnJump"));
            log.Clear();
            Do("click BtnNext", "wait 1.2");
            Assert.Equal(("[scene] GamePlay", lv == 3 ? 4 : 10, lv == 3 ? "Lv.04" : "Lv.10"), (log.Single(l => l.StartsWith("[scene]")), GlobalInfo.mapLv, Txt("LvText")));
        }
    }

    [Fact]
    public void TimeRunningOutEndsInGameOverWhoseRetryAndHomeWork()
    {
        foreach (string button in new[] { "BtnRetry", "BtnHome" })
        {
            // BtnRetry must come first: its reload leaves a fresh level 2 running, and the BtnHome
            // pass only waits for that stage to play.
            if (button == "BtnRetry") Play(1, 2); else Playing();
            // Half a second left runs out within a second of frames.
            GlobalInfo.timeCount = 0.5f;                                      // the clock nearly run down
            Assert.True(Until(() => GlobalInfo.nowPlayState == PlayState.GAMEOVER, 1));
            Assert.Equal(("00:00", "BittenSnake", false), (Txt("TimeCount"), pc.playerAnimation.clip.name, Shown("GameOver")));
            Wait(2.1f);
            Assert.True(Shown("GameOver") && !Shown("BtnJump"));
            log.Clear();
            Do("click " + button, "wait 1.2");
            Assert.Equal(button == "BtnRetry" ? "[scene] GamePlay" : "[scene] Main", log.Single(l => l.StartsWith("[scene]")));
            // The retry created a new GameController, so gc is found again before the Home pass
            // uses it.
            if (button == "BtnRetry") { gc = Obj("GameController").GetComponent<GameController>(); Assert.Equal((2, "Lv.02"), (GlobalInfo.mapLv, Txt("LvText"))); }
        }
    }

    [Fact]
    public void PauseButtonBackKeyFocusAndAppPauseStopTheStageUntilResumed()
    {
        Play(1, 1);
        // Four ways in and out of pause: the button, the back key with the resume button, focus
        // loss and regain, and app pause and unpause.
        foreach (var (pause, resume) in new (Action, Action)[] { (() => Do("click BtnPause"), () => Do("click BtnResume")),
                (() => Do("key Escape"), () => Do("click BtnResume")), (() => Do("focus off"), () => Do("focus on")),
                (() => Do("pause on"), () => Do("pause off")) })
        {
            pause();
            float left = GlobalInfo.timeCount;
            Assert.True(GlobalInfo.nowPlayState == PlayState.PAUSE && Time.timeScale == 0 && Shown("BtnResume") && !Shown("BtnJump"));
            // While paused the stick moves nothing and the clock does not change.
            Assert.Equal(0, Forward(() => Do("down 250 700", "wait 1", "up")), 3);
            Assert.Equal(left, GlobalInfo.timeCount);
            resume();
            Assert.True(GlobalInfo.nowPlayState == PlayState.PLAYING && Time.timeScale == 1 && !Shown("Pause") && Shown("BtnJump"));
            Wait(0.5f);
            // Half a second after resuming the clock has lost 0.45 to 0.55 s, so it runs at normal
            // speed again.
            Assert.InRange(left - GlobalInfo.timeCount, 0.45f, 0.55f);
        }
        Do("click BtnPause", "click BtnHome", "wait 1.2");
        // Leaving for Main from the pause menu puts the time scale back to 1.
        Assert.Equal((1f, "[scene] Main"), (Time.timeScale, log.Last(l => l.StartsWith("[scene]"))));
    }

    [Fact]
    public void StageTutorialWalksStepsFourToEightOverTheControlsAfterTheHub()
    {
        PlayerPrefs.SetInt("TutorialStep", 3);                               // the hub's last step: tap the snake planet
        host.Load("Main");
        // The same screen point is tapped twice in the hub, which the test expects to lead into
        // GamePlay.
        Do("wait 1", "tap 293 1355", "wait 1", "tap 293 1355");
        Assert.True(Until(() => log.Contains("[scene] GamePlay"), 10));
        gc = Obj("GameController").GetComponent<GameController>();
        Playing();
        Wait(0.1f);
        // Each step shows caption TutorialEng0 plus the step number, at y -300 on step 4 and -50
        // on the later steps, with the finger sprite at the given point.
        void Step(int step, Vector3 finger) => Assert.Equal((step, true, "TutorialEng0" + step, step == 4 ? -300f : -50f, finger),
            (GlobalInfo.tutorialStep, GlobalInfo.isTutorialOn, Sprite("Caption"), Obj("Caption").transform.localPosition.y, Obj("FingerTap(Clone)").transform.position));
        Step(4, new Vector3(540, 760, 0));
        Do("down 250 700", "up", "wait 0.1");
        Step(5, new Vector3(250, 380, 0));
        Do("down 400 700", "wait 0.1");
        Step(6, new Vector3(250, 380, 0));
        Do("move 100 200", "wait 0.1");
        Step(7, new Vector3(250, 380, 0));
        Do("move 400 200", "up", "wait 0.1");
        Step(8, new Vector3(900, 300, 0));
        Do("press BtnJump", "release BtnJump", "wait 0.1");
        // The jump ends the tutorial: step 9 is stored both in memory and in PlayerPrefs, and the
        // caption and finger go away.
        Assert.Equal((9, 9, false), (GlobalInfo.tutorialStep, PlayerPrefs.GetInt("TutorialStep"), Shown("Caption")));
        Assert.Empty(Clones("FingerTap"));
    }

    // ---- the branches the features rest on ----

    [Theory]
    [InlineData(2, 0.5f, 0.01f, 1, 3, false)]    // above half the limit: 3 seeds of the tier's kind; no ad on map 1 levels 1-2
    [InlineData(4, 0.5f, -0.01f, 2, 2, true)]
    [InlineData(6, 0.2f, 0.01f, 2, 2, true)]
    [InlineData(7, 0.2f, -0.01f, 3, 1, true)]
    public void SeedsFollowTheTimeBandAndTheLevelTier(int lv, float part, float off, int kind, int seeds, bool ad)
    {
        Play(1, lv);
        int[] before = { 0, GlobalInfo.seed1Point, GlobalInfo.seed2Point, GlobalInfo.seed3Point };
        // The 0.025 s that one frame takes is added, and off sets the reading 0.01 above or below
        // the band edge: level 2 at half plus 0.01 gives 3 seeds of kind 1, level 7 at a fifth
        // minus 0.01 gives 1 of kind 3.
        GlobalInfo.timeCount = gc.maxTimeCount * part + off + 0.025f;       // what the clock reads after this frame
        Engine.Frame();
        GoTo(Clones("Fox")[0].transform.position);
        Assert.True(Until(() => GlobalInfo.nowPlayState == PlayState.END, 7));
        int[] after = { 0, GlobalInfo.seed1Point, GlobalInfo.seed2Point, GlobalInfo.seed3Point };
        // The sum over all kinds must match too, so no other kind of seed changes.
        Assert.Equal((seeds, seeds, ad), (after[kind] - before[kind], after.Sum() - before.Sum(), log.Contains("[ad] interstitial shown")));
    }

    [Fact]
    public void ClockAddsItsTimeButNeverPastTheLimitAndAnotherComesLater()
    {
        Play(1, 1);
        foreach (bool capped in new[] { true, false })
        {
            // The first clock appears within 1.5 s, while the clock is still near full, so taking
            // it fills the clock only to the limit; the second can take up to 11 s and adds the
            // whole clockAddTime.
            Assert.True(Until(() => Clones("ClockIcon").Count == 1, capped ? 1.5f : 11));
            float left = GlobalInfo.timeCount;
            GoTo(Clones("ClockIcon")[0].transform.position);
            Engine.Frame();
            // One frame, 0.025 s, has passed since the pickup.
            Assert.Equal((capped ? gc.maxTimeCount : left + pc.clockAddTime) - 0.025f, GlobalInfo.timeCount, 3);
            // Nine seconds later no clock is left on the field.
            Wait(9);
            Assert.Empty(Clones("ClockIcon"));
        }
    }

    [Fact]
    public void PlaneIconGivesAFlightThatEndsOnTimeOrWhenJumpIsPressed()
    {
        Play(1, 1);
        foreach (bool early in new[] { false, true })
        {
            Assert.True(Until(() => Clones("PlaneIcon").Count == 1, 11));
            GoTo(Clones("PlaneIcon")[0].transform.position);
            // One frame at most is given for the icon to be taken.
            Until(() => Clones("PlaneIcon").Count == 0, 0.1f);
            // On the plane the traveller flies at height 18, and the jump button shows the land
            // sprite.
            Assert.Equal((18f, true, "BtnPlaneDown", 0), ((float)Math.Round(Height, 2), pc.planeObj.activeSelf, Sprite("BtnJump"), Clones("PlaneIcon").Count));
            Assert.True(Forward(() => Wait(0.5f)) > 5);                       // at twice the running speed
            Wait(pc.onPlaneTime - 0.8f);
            Assert.True(pc.planeObj.activeSelf);
            // Pressed early, jump lands at once; otherwise the flight ends by itself within 0.6 s
            // of the last check.
            if (early) Do("press BtnJump"); else Assert.True(Until(() => !pc.planeObj.activeSelf, 0.6f));
            Assert.Equal((0f, false, "BtnJump", "Idle"), (Height, pc.planeObj.activeSelf, Sprite("BtnJump"), pc.playerAnimation.clip.name));
        }
        Wait(11);
        Assert.Single(Clones("PlaneIcon"));                                     // a pickup frees one place: the cap holds
    }

    [Fact]
    public void KnockbackInMidAirLandsFirstAndEndsOnlyOnceSlowedOnTheGround()
    {
        Play(1, 2);
        // A charged jump is released and the traveller moved onto a tree while still above 1.
        Do("press BtnJump", "wait 0.3", "release BtnJump", "wait 0.2");
        Assert.True(Height > 1);
        GoTo(Nearest("Tree", root.position).transform.position);
        Wait(0.5f);
        // The bump drops it to the ground and clears the jump marker before the push back starts.
        Assert.True(Sound("Bump") && Height == 0 && Clones("JumpDest").Count == 0);
        // It is pushed back more than 1 over 2 s, and after a further 0.8 s it has stopped.
        Assert.True(Forward(() => Wait(2)) < -1);
        Wait(0.8f);
        Assert.Equal(0, Forward(() => Wait(0.5f)), 2);
    }

    [Theory]
    [InlineData(1, 10f, 20f)]
    [InlineData(3, 20f, 20f)]
    public void FoxFindsTheTravellerInsideShowDistanceAndLosesItOnlyBeyondFarDistance(int map, float show, float far)
    {
        Play(map, 1);
        GameObject fox = Clones("Fox")[0];
        // Distances just inside and just outside both edges: map 1 notices at 9 and keeps the
        // traveller at 19 but not 21; on map 3 both edges are 20.
        foreach (var (d, found) in new[] { (show + 1, false), (show - 1, true), (far - 1, true), (far + 1, false) })
        {
            GoTo(Near(fox.transform.position, d));
            // One frame is enough for the fox to update FoxFoundPlayer.
            Engine.Frame();
            Assert.Equal((d, found), (d, Anim(fox).GetBool("FoxFoundPlayer")));
        }
    }

    [Fact]
    public void FoxStaysPutOnMap3AndJumpsToCoverAwayFromTheTravellerOnMap2()
    {
        Play(3, 1);
        GameObject fox = Clones("Fox")[0];
        Vector3 at = fox.transform.position;
        // On map 3 the fox notices the traveller 5 away but neither moves nor changes state.
        GoTo(Near(at, 5));
        Wait(3);
        Assert.True(Anim(fox).GetBool("FoxFoundPlayer") && In(fox, "FoxStop") && fox.transform.position == at);
        Play(2, 1);
        fox = Clones("Fox")[0];
        Vector3 from = root.position, start = fox.transform.position;
        Assert.True(Until(() => In(fox, "FoxJump"), 4));
        Animation clip = fox.GetComponentInChildren<Animation>();
        Assert.True(Until(() =>                                               // the traveller keeps it in sight
        { if (Vector3.Distance(fox.transform.position, root.position) > 15) GoTo(Near(fox.transform.position, 12)); return !clip.isPlaying; }, 4));
        Vector3 p = fox.transform.position;                                   // by cover (short by chord versus arc)
        Assert.True(Vector3.Distance(Nearest("CutTree", p).transform.position, p) < 0.25f * Vector3.Distance(p, start));
        // It lands more than 10 from where the traveller started.
        Assert.True(Vector3.Distance(p, from) > 10 && In(fox, "FoxJump"));
        // With all cover destroyed, the test expects the fox to neither turn nor jump again for 6
        // s.
        foreach (GameObject cover in Clones("CutTree").Concat(Clones("Leaf"))) UnityEngine.Object.Destroy(cover);
        Quaternion facing = fox.transform.rotation;                           // no cover left: it stays as it landed
        Assert.False(Until(() => fox.transform.rotation != facing || clip.isPlaying, 6));
        Assert.True(In(fox, "FoxJump") && fox.transform.position == p);
    }

    [Theory]
    [InlineData(3, "Bronze", 0)]
    [InlineData(6, "Silver", 1)]
    public void LevelTierPicksTheTopStarsAndTheGround(int lv, string tier, int ground)
    {
        Stage(1, lv);
        Tier(tier, ground);
    }

    [Fact]
    public void OnMap2CoverClustersOffTheRoadAndStarsSitOnIt()
    {
        Stage(2, 3);
        List<GameObject> cover = Clones("CutTree").Concat(Clones("Leaf")).ToList(), stars = Clones("Star");
        List<Vector3> spots = cover.Select(c => c.transform.position).Append(root.position).ToList();
        foreach (Vector3 p in spots.Take(cover.Count))
        {
            // Cover keeps clear of a band round the great circle at right angles to the x axis;
            // the band is 1200/groundSize + 7 degrees each side, 19° when groundSize is 100.
            Assert.True(Mathf.Abs(90 - Vector3.Angle(Vector3.left, p)) >= 1200f / GlobalInfo.groundSize + 7, "on the road");
            // Each piece of cover is at least 15 from the others and from the start, yet has a
            // neighbour within 20, so they group.
            Assert.All(spots.Where(q => q != p), q => Assert.True(Vector3.Distance(p, q) >= 15));
            Assert.Contains(spots, q => q != p && Vector3.Distance(p, q) < 20);
        }
        // 25 stars, each a child of a cut tree or a leaf.
        Assert.Equal(5 * 5, stars.Count);
        Assert.All(stars, s => Assert.Contains(s.transform.parent.tag, new[] { "CutTree", "Leaf" }));
        Assert.False(Clones("OceanGround")[0].transform.GetChild(0).GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void OnMap3TheFoxWaitsAtTheFarPoleAndStarsAndHurdlesLieOnTheCorridorRings()
    {
        Stage(3, 4);
        GameObject fox = Assert.Single(Clones("Fox"));
        // Map 3 level 4 has a ground of 39.5, so the fox sits at the bottom pole, turned upside
        // down.
        Assert.True(fox.transform.position == new Vector3(0, -39.5f, 0) && Vector3.Angle(Vector3.down, fox.transform.up) < 0.1f);
        // The rings lie at these angles from the top pole; every star and hurdle must be within
        // 0.5° of one.
        float[] rings = { 40, 74, 106, 140 };
        List<GameObject> hurdles = Clones("Hurdle");
        Assert.Equal(4, hurdles.Count);
        Assert.InRange(Clones("Star").Count, 2 * 8, 8 * 8);
        foreach (GameObject g in Clones("Star").Concat(hurdles))
            Assert.Contains(rings, r => Mathf.Abs(Vector3.Angle(Vector3.up, g.transform.position) - r) < 0.5f);
        // Each hurdle faces along its ring, at right angles to the meridian through it.
        Assert.All(hurdles, h => Assert.True(Vector3.Angle(h.transform.forward, Vector3.Cross(h.transform.position, Vector3.up)) < 5));
        Assert.Single(Clones("MazeGround4"));
    }

    [Fact]
    public void OnTheMazeTheStickRunsWhenSteepTurnsWhenFlatIgnoresDeadZoneAndFarRightAndWallsKnockBack()
    {
        Play(3, 1);
        Quaternion heading = root.rotation;
        // (258, 336) lies in the stick's dead zone and (800, 600) too far right, so neither may
        // turn the traveller.
        Do("down 258 336", "wait 0.3", "up", "down 800 600", "wait 0.3", "up");
        Assert.True(Quaternion.Angle(heading, root.rotation) < 0.01f);
        Vector3 right = root.right, at = root.position;
        // Flat right turns the traveller where it stands without moving it.
        Do("down 400 200", "wait 0.5", "up", "wait 0.5");
        Assert.True(Vector3.Dot(root.forward, right) > 0.05f && Vector3.Distance(root.position, at) < 0.01f);
        right = root.right;
        // Steep up runs straight, with the heading unchanged.
        Assert.True(Forward(() => Do("down 250 700", "wait 0.5", "up")) > 0.3f);
        Assert.Equal(0, Vector3.Dot(root.forward, right), 2);
        Wait(1);
        GoTo(Obj("Wall").transform.position);
        Assert.True(Forward(() => Wait(0.5f)) < -0.3f && Sound("Bump"));
    }

    [Fact]
    public void OnMap2OpenWaterSlowsAndSinksCutTreesHoldAndLeavesSpinTheTraveller()
    {
        Play(2, 3);
        float onRoad = Forward(() => Do("press BtnRun", "wait 0.5", "release BtnRun", "wait 1.5"));
        // Open water is found more than 20° off the road band, away from any collider.
        GoTo(Open(p => Mathf.Abs(90 - Vector3.Angle(Vector3.left, p)) > 20));
        float inWater = Forward(() => Do("press BtnRun", "wait 0.5", "release BtnRun", "wait 1.5"));
        Assert.True(inWater < 0.5f * onRoad && Height < -1 && !Shown("BtnJump"));
        // Only a cut tree or leaf more than 5 from every plane icon is used, so moving onto it
        // cannot also pick up a plane.
        Func<string, GameObject> bare = kind => Clones(kind).First(c => Clones("PlaneIcon").All(i => Vector3.Distance(i.transform.position, c.transform.position) > 5));
        GoTo(bare("CutTree").transform.position);
        Wait(0.2f);
        // On a cut tree the traveller stands at height 0 and can jump again.
        Assert.True(Height == 0 && Shown("BtnJump"));
        Transform leaf = bare("Leaf").transform;
        GoTo(leaf.position);
        Engine.Frame();
        Quaternion me = root.rotation, it = leaf.rotation;
        Wait(1);
        // The turn is taken from the traveller's rotation and compared with the leaf's own turn
        // over the same second.
        Quaternion turn = root.rotation * Quaternion.Inverse(me);             // the same turn as the leaf's, about the same axis
        Assert.True(Quaternion.Angle(turn, Quaternion.identity) > 10 && Quaternion.Angle(turn, leaf.rotation * Quaternion.Inverse(it)) < 1 && Height == 0);
    }
}
