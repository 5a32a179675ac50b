// The Main scene (the home hub): the camera with MainController, the home planet with its items and rose garden, the
// stage planets with their circles, dashes and titles, the traveller and the plane, and the canvas with the shop buttons,
// counters, tutorial, character shop, planet shop, seed counters and rose garden. Layout: camera at z = -200 looking at
// the home planet (radius 7.5) at the origin; UI in screen pixels on a 1080 x 1920 portrait screen.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example {
public static class MainScene {
    static readonly string[] PlanetNames = { "MainPlanet", "SnakePlanet", "OceanPlanet", "MazePlanet", "DummyPlanet", "OceanPlanetGray", "MazePlanetGray" };
    static readonly string[] TitleNames = { "MainPlay", "SnakePlay", "OceanPlay", "MazePlay", "DummyPlay", "OceanPlayGray", "MazePlayGray" };
    static readonly string[] TitleCaptions = { "Home", "Snake Planet", "Ocean Planet", "Maze Planet", "Coming soon", "Ocean Planet", "Maze Planet" };
    static readonly Vector3[] PlanetPositions = { Vector3.zero, new Vector3(-10, 16, 0), new Vector3(11, 8, 0), new Vector3(-11, -10, 0),
        new Vector3(10, -18, 0), new Vector3(11, 8, 0), new Vector3(-11, -10, 0) };
    static readonly float[] PlanetRadii = { 7.5f, 3, 3, 3, 2.5f, 3, 3 };

    public static void Build() {
        GameObject camera = new GameObject("Main Camera", typeof(RectTransform)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -200);
        Camera cam = camera.Add<Camera>(c => c.fieldOfView = 22);
        camera.AddComponent<Animator>();   // only its isZoomIn parameter is read
        AudioSource audio = camera.AddComponent<AudioSource>();
        MainController mc = camera.AddComponent<MainController>();
        GameObject background = Kit.Obj("StarBackground", camera.transform, new Vector3(0, 0, 200));
        mc.backgroundRenderer = Kit.Renderer(background, "StarBackground");
        mc.backgroundTransform = background.transform;
        mc.scrollSpeed = 0.002f;
        mc.audioSource = audio;
        mc.btnClickAudio = Kit.Audio("BtnClick");
        new GameObject("EventSystem").AddComponent<EventSystem>();

        // Home planet with its light, item containers, planet items and the rose garden.
        GameObject home = Kit.Obj("MainPlanet", null, Vector3.zero);
        Kit.Sphere(home, 7.5f);
        home.Add<PlanetRotation>(r => r.baseTransform = home.transform);
        Kit.Obj("Light", home.transform, new Vector3(0, 0, 0)).AddComponent<UnityEngine.Light>();
        mc.mainPlanetTransform = home.transform;
        mc.planetObjs = Kit.Obj("PlanetObjs", home.transform, Vector3.zero);
        mc.itemObjs = Kit.Obj("ItemObjs", home.transform, Vector3.zero);
        mc.roseGardenItems = Kit.Obj("RoseGardenItems", home.transform, Vector3.zero);
        mc.planetItemObjs = new GameObject[50];
        for (int g = 0; g < 8; g++)
            for (int s = 0; s < 3; s++)
                mc.planetItemObjs[g * 5 + s] = Kit.Obj("PlanetItem" + (g * 5 + s).ToString("00"), mc.planetObjs.transform, Vector3.zero)
                    .Add<SetItemObjPos>(p => { p.yAngle = 45 * g; p.xAngle = 40 + 25 * s; p.distance = 7.5f; }).gameObject;
        string[] abilities = { "FlyItem", "TimerItem", "DetoxItem", "TransItem" };
        for (int k = 0; k < abilities.Length; k++) {
            GameObject item = Kit.Obj(abilities[k], mc.itemObjs.transform, Quaternion.Euler(0, 90 * k, 60) * new Vector3(0, 7.5f, 0));
            Animation basic = item.AddComponent<Animation>();
            basic.AddClip(basic.clip = Kit.Clip("Basic", 2, true), "Basic");
            item.Add<AutoRotate>(a => { a.anim = basic; a.rotateSpeed = 30; a.animSpeed = 1; });
        }
        RoseGardenCtrl garden = Kit.Obj("RoseGardenPlanet", null, Vector3.zero).AddComponent<RoseGardenCtrl>();

        // Stage planets (list index = planet id), each with its circle whose dash shows the planet's title.
        GameObject[] titles = new GameObject[7], circles = new GameObject[7];
        for (int i = 0; i < 7; i++) titles[i] = Engine.MakeAsset(Title(TitleNames[i], TitleCaptions[i], i >= 1 && i <= 3, i >= 5));
        mc.planets = new List<GameObject> { home };
        RuntimeAnimatorController spin = Kit.Controller("Spin", Kit.Clip("CircleSpin", 1, true, (0.3f, "EnableDash", null)));
        for (int i = 0; i < 7; i++) {
            if (i > 0) {
                GameObject planet = Kit.Obj(PlanetNames[i], null, PlanetPositions[i]);
                Kit.Sphere(planet, PlanetRadii[i]);
                if (i == 4) Kit.Obj("Ring", planet.transform, PlanetPositions[i]).Add<SelfRotate>(r => r.rotateSpeed = 20);
                mc.planets.Add(planet);
            }
            circles[i] = Kit.Obj(PlanetNames[i] + "Circle", null, PlanetPositions[i], active: false);
            circles[i].AddComponent<CircleCtrl>();
            Kit.Animator(circles[i], spin);
            GameObject dash = Kit.Obj("Dash", circles[i].transform, PlanetPositions[i], active: false);
            dash.AddComponent<DashCtrl>();
            Kit.Animator(dash, Kit.Controller("Draw", Kit.Clip("DashDraw" + i, 1, true, (0.3f, "EnablePlanetTitle", titles[i]))));
        }
        mc.oceanPlanetGray = mc.planets[5];
        mc.mazePlanetGray = mc.planets[6];
        mc.mainPlanetCircle = circles[0]; mc.snakePlanetCircle = circles[1]; mc.oceanPlanetCircle = circles[2]; mc.mazePlanetCircle = circles[3];
        mc.dummyPlanetCircle = circles[4]; mc.oceanPlanetGrayCircle = circles[5]; mc.mazePlanetGrayCircle = circles[6];
        mc.snakePlanetFox = Kit.Obj("SnakeFox", null, PlanetPositions[1] + new Vector3(0, 3, 0), active: false);
        mc.oceanPlanetFox = Kit.Obj("OceanFox", null, PlanetPositions[2] + new Vector3(0, 3, 0), active: false);
        mc.mazePlanetFox = Kit.Obj("MazeFox", null, PlanetPositions[3] + new Vector3(0, 3, 0), active: false);

        // The traveller runs round the home planet toward the marker ahead of it; decorations show by character level.
        GameObject player = Kit.Obj("Player", null, new Vector3(0, 7.5f, 0));
        player.transform.rotation = Quaternion.Euler(0, 90, 0);
        Transform ahead = Kit.Obj("PlayerDest", player.transform, Vector3.zero).transform.At(0, 0, 2);
        string[] moves = { "Idle", "Run", "Jump", "Flying", "Bump", "BittenSnake", "GameOver", "GameClear", "InShop" };
        var clips = new AnimationClip[moves.Length];
        Animation playerAnimation = player.AddComponent<Animation>();
        for (int k = 0; k < moves.Length; k++) playerAnimation.AddClip(clips[k] = Kit.Clip("Player" + moves[k], 1, k != 2 && k != 4), clips[k].name);
        playerAnimation.clip = clips[1];
        mc.playerAnim = new PlayerAnim { idle = clips[0], run = clips[1], jump = clips[2], flying = clips[3], bump = clips[4], bittenSnake = clips[5],
                                        gameOver = clips[6], gameClear = clips[7], inShop = clips[8] };
        mc.playerAnimation = playerAnimation;
        mc.playerObj = player;
        mc.charDecos = new GameObject[10];
        for (int k = 0; k < 10; k++) mc.charDecos[k] = Kit.Obj("Deco" + k, player.transform, player.transform.position, active: false);
        MainPlayerCtrl traveller = player.Add<MainPlayerCtrl>(p => { p.baseTransform = home.transform; p.destTr = ahead;
                                                                   p.flyTargetTransform = camera.transform; p.rotSpeed = 2; });

        // The plane sweeps up from under the planet to the traveller's start in 3 s.
        GameObject plane = Kit.Obj("Plane", null, new Vector3(0, -12, 0), active: false);
        AnimationClip fly = Kit.Clip("Fly", 3, false);
        fly.sample = (go, t) => go.transform.position = Quaternion.AngleAxis(60 * t, Vector3.forward) * new Vector3(0, -12, 0);
        Animation planeAnimation = plane.AddComponent<Animation>();
        planeAnimation.AddClip(planeAnimation.clip = fly, "Fly");
        Kit.Obj("Propeller", plane.transform, plane.transform.position).Add<SelfRotate>(r => r.rotateSpeed = 720);
        mc.planeObj = plane;

        // Prefab assets: shooting star (removed by ShootingStarEnd), touch effect (removed by its clip event), tutorial fingers.
        GameObject star = Engine.MakeAsset(Kit.Obj("ShootingStar", null, Vector3.zero));
        var starController = new RuntimeAnimatorController { name = "ShootingStarController" };
        AnimatorState flying = starController.AddState("Fly", Kit.Clip("ShootingStarFly", 1, false));
        flying.AddTransition(starController.AddState("End", null, new ShootingStarEnd()), hasExitTime: true);
        Kit.Animator(star, starController);
        mc.shootingStarObj = star;
        GameObject touch = Engine.MakeAsset(Kit.Ui("TouchRipple", null, 0, 0, 120, 120));
        Kit.Image(touch, "TouchRipple", raycast: false);
        touch.AddComponent<TouchEffectScript>();
        Kit.Animator(touch, Kit.Controller("Ripple", Kit.Clip("TouchRipple", 0.5f, false, (0.5f, "dest", null))));
        mc.touchEffect = touch;
        GameObject dragFinger = Engine.MakeAsset(Kit.Picture("FingerDrag", null, 0, 0, 120, 160, "FingerDrag").gameObject);
        GameObject tapFinger = Engine.MakeAsset(Kit.Picture("FingerTap", null, 0, 0, 120, 160, "FingerTap").gameObject);
        mc.tutorialFingerObjs = new GameObject[24];
        mc.tutorialImgsEng = new Sprite[24];
        mc.tutorialImgsKor = new Sprite[24];
        mc.tutorialFingerPos = new Vector3[24];
        for (int k = 0; k < 24; k++) {
            mc.tutorialFingerObjs[k] = k == 0 ? dragFinger : tapFinger;
            mc.tutorialImgsEng[k] = Kit.Sprite("TutorialEng" + k.ToString("00"));
            mc.tutorialImgsKor[k] = Kit.Sprite("TutorialKor" + k.ToString("00"));
            mc.tutorialFingerPos[k] = new Vector3(540, 960, 0);
        }
        // Local to Tutorials (the screen centre): the first group button, its first item, its Buy button, the character level-up.
        mc.tutorialFingerPos[4] = new Vector3(0, -200, 0);
        mc.tutorialFingerPos[17] = new Vector3(300, 640, 0);
        mc.tutorialFingerPos[18] = new Vector3(300, 520, 0);
        mc.tutorialFingerPos[19] = new Vector3(300, 260, 0);
        mc.tutorialFingerPos[22] = new Vector3(380, 530, 0);
        mc.maxBtn = Kit.Sprite("BtnMax");

        BuildCanvas(mc, cam, garden, traveller);
    }

    // A planet's title (a prefab): [0] Title -> [0] Name, [1] Info; Info of a playable planet holds the level picker
    // [1] LvBtns -> [0] Txt, [1] BtnLvLeft, [2] BtnLvRight.
    static GameObject Title(string name, string caption, bool picker, bool locked) {
        GameObject root = Kit.Ui(name, null, 0, 0, 10, 10);
        Transform title = Kit.Image(Kit.Ui("Title", root.transform, 0, 0, 300, 200), "TitleBoard", raycast: false).At(160, 120).transform;
        Kit.Text(Kit.Ui("Name", title, 0, 0, 280, 60), caption).At(0, 60);
        Transform info = Kit.Ui("Info", title, 0, 0, 280, 120).transform.At(0, -30);
        if (!picker) { Kit.Text(Kit.Ui("Label", info, 0, 0, 280, 60), locked ? "Locked" : "").At(0, 0); return root; }
        Kit.Text(Kit.Ui("Label", info, 0, 0, 280, 40), "Level").At(0, 30);
        Transform lv = Kit.Ui("LvBtns", info, 0, 0, 280, 80).transform.At(0, -30);
        Kit.Text(Kit.Ui("Txt", lv, 0, 0, 80, 80), "01").At(0, 0);
        Kit.Button("BtnLvLeft", lv, 0, 0, 80, 80, null, null).At(-100, 0).tag = "EtcBtn";
        Kit.Button("BtnLvRight", lv, 0, 0, 80, 80, null, null).At(100, 0).tag = "EtcBtn";
        return root;
    }

    // Hub buttons are tagged EtcBtn so that MainController does not take their taps for taps on the planets.
    static Button Btn(string name, Transform parent, float x, float y, float w, float h, Object target, string method, params object[] args) {
        Button b = Kit.Button(name, parent, x, y, w, h, target, method, args);
        b.tag = "EtcBtn";
        return b;
    }

    static void BuildCanvas(MainController mc, Camera cam, RoseGardenCtrl garden, MainPlayerCtrl traveller) {
        GameObject canvasObj = Kit.Ui("Canvas", null, 540, 960, 1080, 1920);
        canvasObj.AddComponent<Canvas>();
        MainCanvasCtrl cc = canvasObj.AddComponent<MainCanvasCtrl>();
        Transform canvas = canvasObj.transform;
        mc.canvasControllerObj = canvasObj;
        cc.mainCamera = cam;

        // 0 Fade
        Image fade = Kit.Picture("Fade", canvas, 540, 960, 1080, 1920, "Fade");
        fade.color = new Color(0, 0, 0, 1);
        mc.fadeImg = traveller.fadeImg = fade;

        // 1 ShopBtnBG: the three shop buttons, the finished-rose badge, the reset (debug) button.
        Transform shopBg = Kit.Picture("ShopBtnBG", canvas, 540, 150, 1080, 300, "ShopBtnBG").transform;
        Kit.Localized(Btn("BtnRoseShop", shopBg, 220, 150, 200, 200, mc, "GoRoseGarden").gameObject, "BtnRoseShop");
        Kit.Localized(Btn("BtnPlanetShop", shopBg, 540, 150, 200, 200, mc, "GoPlanetShop").gameObject, "BtnPlanetShop");
        Kit.Localized(Btn("BtnCharShop", shopBg, 860, 150, 200, 200, mc, "GoCharatorShop").gameObject, "BtnCharShop");
        cc.comProseCntObj = Kit.Picture("RoseBadge", shopBg, 300, 230, 70, 70, "RoseBadge").gameObject;
        cc.comRoseCntTxt = Kit.Label("RoseBadgeCount", cc.comProseCntObj.transform, 300, 230, 70, 70);
        Btn("BtnReset", shopBg, 990, 1700, 140, 80, mc, "ResetAllPoints");

        // 2 LightOfPlanet: a glow whose animator state flickers at a random speed (Light).
        GameObject glow = Kit.Picture("LightOfPlanet", canvas, 540, 960, 700, 700, "LightOfPlanet").gameObject;
        Kit.Animator(glow, Kit.Controller("Glow", Kit.Clip("PlanetGlow", 2, true), new global::Light()));

        // 3 PlanetTitle (title clones go here), 4 Goods (rose and star counts), 5 GetRoseBtns
        mc.planetTitleObj = Kit.Ui("PlanetTitle", canvas, 540, 960, 1080, 1920);
        Transform goods = Kit.Ui("Goods", canvas, 300, 1860, 560, 100).transform;
        Kit.Picture("RoseMark", goods, 60, 1860, 70, 70, "RoseMark");
        mc.rosePointText = Kit.Label("RoseCount", goods, 170, 1860, 140, 70);
        Kit.Picture("StarMark", goods, 300, 1860, 70, 70, "StarMark");
        mc.starPointText = Kit.Label("StarCount", goods, 410, 1860, 140, 70);
        GameObject getRoseBtns = Kit.Ui("GetRoseBtns", canvas, 540, 960, 1080, 1920);
        cc.getRoseBtn = getRoseBtns;

        // 6 Tutorials (caption; fingers are created here), 7 TouchEffect
        cc.tutorialObj = Kit.Ui("Tutorials", canvas, 540, 960, 1080, 1920);
        cc.tutorialCaptionObj = Kit.Image(Kit.Ui("TutorialCaption", cc.tutorialObj.transform, 540, 660, 900, 300, active: false), null, raycast: false).gameObject;
        Kit.Ui("TouchEffect", canvas, 540, 960, 1080, 1920);

        BuildCharShop(mc, canvas);
        BuildPlanetShop(mc, canvas);

        // 10 GoodsSeed: seed count, grow time and rose yield of each seed
        Transform seeds = Kit.Ui("GoodsSeed", canvas, 280, 1700, 560, 240).transform;
        var seedTexts = new Text[3, 3];
        for (int k = 0; k < 3; k++) {
            float y = 1770 - 80 * k;
            Kit.Picture("Seed" + (k + 1) + "Mark", seeds, 60, y, 60, 60, "Seed" + (k + 1));
            seedTexts[k, 0] = Kit.Label("Seed" + (k + 1) + "Count", seeds, 150, y, 100, 60);
            seedTexts[k, 1] = Kit.Label("Seed" + (k + 1) + "Time", seeds, 290, y, 140, 60);
            seedTexts[k, 2] = Kit.Label("Seed" + (k + 1) + "Roses", seeds, 420, y, 100, 60);
        }
        mc.seed1PointText = seedTexts[0, 0]; mc.seed2PointText = seedTexts[1, 0]; mc.seed3PointText = seedTexts[2, 0];
        mc.seed1TimeText = seedTexts[0, 1]; mc.seed2TimeText = seedTexts[1, 1]; mc.seed3TimeText = seedTexts[2, 1];
        mc.seed1NumRoseText = seedTexts[0, 2]; mc.seed2NumRoseText = seedTexts[1, 2]; mc.seed3NumRoseText = seedTexts[2, 2];

        // 11 RoseGarden: nine plots (3 x 3, 100 px apart, as the seed menu's positions assume), the seed menu, Done.
        Transform roseGarden = Kit.Ui("RoseGarden", canvas, 540, 960, 1080, 1920).transform;
        Transform plots = Kit.Ui("Plots", roseGarden, 208, 1050, 300, 360).transform;
        for (int i = 0; i < 9; i++) {
            float x = 108 + 100 * (i % 3), y = 1170 - 120 * (i / 3);
            GameObject plot = Kit.Ui("GardenBtn" + (i + 1).ToString("00"), plots, x, y, 90, 110);
            Kit.Image(plot, "PlotBG");
            plot.AddComponent<Button>().tag = "EtcBtn";
            Text info = Kit.Label("Info", plot.transform, x, y - 40, 90, 30);
            Kit.Picture("Lock", info.transform, x - 30, y - 40, 24, 24, "Lock");
            Kit.Picture("Icon", plot.transform, x, y + 10, 70, 70, null);
            GameObject gauge = Kit.Picture("Gauge", plot.transform, x, y + 10, 56, 56, "GaugeBG").gameObject;
            gauge.AddComponent<Mask>();
            Kit.Picture("Fill", gauge.transform, x, y + 10, 56, 56, "GaugeFill");
        }
        GameObject seedMenu = Kit.Ui("SeedMenu", roseGarden, 0, 0, 10, 10, active: false).transform.At(-532, 210).gameObject;
        for (int k = 1; k <= 3; k++) Btn("Seed" + k, seedMenu.transform, 0, 0, 100, 100, garden, "RoseGardenSeed" + k + "BtnClick").At(290 + 110 * k, 0);
        Btn("BtnDone", roseGarden, 540, 130, 300, 120, mc, "GoHome");
        cc.roseGardenTr = plots;
        cc.roseCtrl1 = garden;

        // The garden's models and buttons.
        GameObject rose = Engine.MakeAsset(Kit.Obj("Rose", null, Vector3.zero));
        string[] colours = { "Blue", "Red", "Yellow" };   // child groups: type 3, type 1, type 2
        for (int k = 0; k < 15; k++) Kit.Obj("Rose" + colours[k / 5] + (k % 5 + 1), rose.transform, Vector3.zero);
        GameObject roseBtn = Engine.MakeAsset(Kit.Ui("RoseBtn", null, 0, 0, 80, 80));
        Kit.Image(roseBtn, "RoseBtn");
        roseBtn.AddComponent<Button>();
        garden.planetId = 1;
        garden.maxRoses = 9;
        garden.lockSprite = Kit.Sprite("Lock");
        garden.roseSprite = Kit.Sprite("Rose");
        garden.seedSprite = Kit.Sprite("Seed");
        garden.roseObj = rose;
        garden.roseCanvasObj = roseBtn;
        garden.getRoseBtns = getRoseBtns.transform;
        garden.mainCamera = cam;
        garden.audioSource = mc.audioSource;
        garden.putSeedAudio = Kit.Audio("PutSeed");
        garden.getRoseAudio1 = Kit.Audio("GetRose1");
        garden.getRoseAudio2 = Kit.Audio("GetRose2");
        garden.unlockRoseAudio = Kit.Audio("UnlockRose");
        garden.seedMenu = seedMenu;
        garden.roseGardenItems = mc.roseGardenItems.transform;
    }

    // 8 CharShopMenu: one row per ability (item button, gauge, level-up button with its price), and Done. The rows sit in
    // the right 40% of the screen, where presses don't turn the camera.
    static void BuildCharShop(MainController mc, Transform canvas) {
        Transform menu = Kit.Ui("CharShopMenu", canvas, 540, 960, 1080, 1920).transform;
        var rows = new (string name, int item, int cells, string lvUp)[] {
            ("Char", 0, 9, "LvUpChar"), ("Fly", 1, 5, "LvUpFlyingTime"), ("Timer", 2, 5, "LvUpIncTimer"),
            ("Trans", 4, 5, "LvUpTransTime"), ("Detox", 3, 5, "LvUpDetoxTime") };
        var gauges = new GameObject[5]; var buttons = new Button[5]; var prices = new Text[5];
        for (int r = 0; r < 5; r++) {
            float y = 1560 - 260 * r;
            Btn(rows[r].name + "Item", menu, 745, y, 150, 150, mc, "CharShopBtnClick", rows[r].item);
            gauges[r] = Kit.Ui(rows[r].name + "Gauge", menu, 950, y + 45, 250, 30);
            for (int k = 0; k < rows[r].cells; k++) Kit.Picture("Cell" + (k + 1), gauges[r].transform, 838 + 28 * k, y + 45, 24, 24, "GaugeCell").color = new Color(1, 1, 1, 26 / 255f);
            buttons[r] = Btn("Btn" + rows[r].name + "LvUp", menu, 950, y - 40, 220, 90, mc, rows[r].lvUp);
            prices[r] = Kit.Label(rows[r].name + "Price", buttons[r].transform, 950, y - 40, 200, 80);
        }
        Btn("BtnDone", menu, 860, 130, 300, 120, mc, "GoHome");
        mc.charLvGauge = gauges[0]; mc.flyingTimeLvGauge = gauges[1]; mc.incTimerLvGauge = gauges[2]; mc.transTimeLvGauge = gauges[3]; mc.detoxTimeLvGauge = gauges[4];
        mc.charLvBtn = buttons[0]; mc.flyingTimeLvBtn = buttons[1]; mc.incTimerLvBtn = buttons[2]; mc.transTimeLvBtn = buttons[3]; mc.detoxTimeLvBtn = buttons[4];
        mc.charLvPriceTxt = prices[0]; mc.flyingPriceTxt = prices[1]; mc.incTimerPriceTxt = prices[2]; mc.transTimePriceTxt = prices[3]; mc.detoxTimePriceTxt = prices[4];
    }

    // 9 PlanetShopMenu: a scroll list (right 40%) of a header and eight group panels. A panel is its group button
    // (BtnItem, ShopBtnCtrl: [0] label, [1] arrow), the group's three item toggles ([0] price tag -> [0] price, [1] check,
    // [2] name, [3] icon, [4] sell) and its Buy button. Panels are 140 high and grow by 360 when opened.
    static void BuildPlanetShop(MainController mc, Transform canvas) {
        Transform menu = Kit.Ui("PlanetShopMenu", canvas, 540, 960, 1080, 1920).transform;
        GameObject view = Kit.Ui("ScrollView", menu, 870, 960, 420, 1920);
        view.AddComponent<Mask>();
        ScrollRect scroll = view.AddComponent<ScrollRect>();
        Transform list = Kit.Ui("List", view.transform, 870, 960, 400, 1920).transform;
        RectTransform upside = (RectTransform)Kit.Picture("Header", list, 870, 1760, 400, 120, "ShopHeaderEng").transform;
        Kit.Localized(upside.gameObject, "ShopHeader");
        mc.planetItemBtns = new Toggle[50];
        for (int g = 0; g < 8; g++) {
            Transform panel = Kit.Ui("Panel" + g, list, 0, 0, 400, 140).transform.At(0, 680 - 140 * g);
            Button open = Kit.Button("BtnItem", panel, 0, 0, 400, 130, null, null).At(0, 0);
            open.tag = "ShopListBtn";
            ShopBtnCtrl ctrl = open.gameObject.Add<ShopBtnCtrl>(c => { c.upsideTransform = upside; c.scrollRect = scroll; c.upSize = 360; c.idx = g; });
            open.onClick.AddPersistentListener(ctrl, "SetOpenClose");
            Kit.Text(Kit.Ui("Label", open.transform, 0, 0, 300, 60), "Group " + (g + 1)).At(-40, 0);
            Kit.Image(Kit.Ui("Arrow", open.transform, 0, 0, 40, 40), "Arrow", raycast: false).At(160, 0);
            var toggles = new Toggle[3];
            for (int s = 0; s < 3; s++) {
                int idx = g * 5 + s;
                GameObject slot = Kit.Ui("Item" + idx.ToString("00"), panel, 0, 0, 380, 80).transform.At(0, -130 - 90 * s).gameObject;
                Kit.Image(slot, "ItemSlot");
                toggles[s] = mc.planetItemBtns[idx] = slot.AddComponent<Toggle>();
                Transform tag = Kit.Image(Kit.Ui("PriceTag", slot.transform, 0, 0, 90, 60), "PriceTag", raycast: false).At(80, 0).transform;
                Kit.Text(Kit.Ui("Price", tag, 0, 0, 90, 60)).At(0, 0);
                Kit.Image(Kit.Ui("Check", slot.transform, 0, 0, 40, 40), "Check", raycast: false).At(-165, 0);
                Kit.Text(Kit.Ui("Name", slot.transform, 0, 0, 120, 60), "Item " + idx.ToString("00")).At(-20, 0);
                Kit.Image(Kit.Ui("Icon", slot.transform, 0, 0, 60, 60), "PlanetItem" + idx.ToString("00"), raycast: false).At(-110, 0);
                Btn("Sell" + idx.ToString("00"), slot.transform, 0, 0, 50, 50, mc, "SellPlanetItem", idx).At(160, 0);
            }
            Button buy = Btn("BtnBuy" + g, panel, 0, 0, 300, 60, mc, "BuyPlanetItem", g).At(0, -395);
            buy.interactable = false;
            BuyBtnCtrl check = buy.gameObject.Add<BuyBtnCtrl>(b => b.toggles = toggles);
            foreach (Toggle t in toggles) t.onValueChanged.AddPersistentListener(check, "CheckToggleEnable", g);
            upside = (RectTransform)panel;
        }
        Btn("BtnDone", menu, 200, 130, 300, 120, mc, "GoHome");
    }
}
}
