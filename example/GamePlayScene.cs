// Builds the GamePlay scene in code (the engine's part): the traveller rig with the Player, the Main Camera with
// its Animator, CameraController and GameController, the minimap camera, the overlay Canvas with the play UI wired like the
// editor would, and the prefabs (inactive templates under "Prefabs") and grounds that GameController instantiates.
// Art is blank: sprites, clips and sounds are named objects; grounds are empty objects with the colliders and tags.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Example {
/// <summary>
/// One public entry, Build, which calls the private helpers below; the class keeps no state between
/// calls apart from its two constants.
/// </summary>
public static class GamePlayScene {
    const float CX = 540, CY = 960;                                   // screen centre (the Canvas' position)
    /// <summary>
    /// Euler(90,0,0) undoes the ground's Euler(-90,0,0) turn about x. Positions and rotations
    /// worked out with world up as the start pole are multiplied by it first, so once the ground
    /// turns them they point that way again.
    /// </summary>
    static readonly Quaternion ToGround = Quaternion.Euler(90, 0, 0); // grounds are instantiated turned by Euler(-90,0,0)

    /// <summary>
    /// Works in four passes: animator controllers, then the inactive prefab templates and grounds,
    /// then the live scene objects and Canvas, then the field wiring. The controllers come first
    /// because the prefabs and camera take them. The wiring comes last because it hands objects
    /// made in every earlier pass to PlayerController, GameController and CanvasController.
    /// </summary>
    public static void Build() {
        // ---- animator controllers (scenes.md §3.5) ----
        var beginClip = Kit.Clip("PlayBeginCamera", 3f, false);
        // The event sits at the clip's full 3-second length, so it fires only as the fly-in clip
        // ends.
        beginClip.AddEvent(new AnimationEvent { time = 3f, functionName = "FlyingFinished" });
        var camCtrl = new RuntimeAnimatorController { name = "MainCamera" };
        var begin = camCtrl.AddState("PlayBeginCamera", beginClip, new PlayBeginCamera());
        var send = camCtrl.AddState("StartCountDownSend", Kit.Clip("StartCountDownSend", 0.5f, false), new StartCountDownSend());
        var count = camCtrl.AddState("StartCountDown", Kit.Clip("StartCountDown", 3f, false), new StartCountDown());
        var playing = camCtrl.AddState("Playing", Kit.Clip("Playing"));
        var end = camCtrl.AddState("PlayEndCamera", Kit.Clip("PlayEndCamera", 2f, false), new PlayEndCamera());
        var done = camCtrl.AddState("End", Kit.Clip("End"));
        // Begin, send and count pass straight on without testing a parameter. Leaving Playing is
        // the only step that reads one.
        begin.AddTransition(send, null, true);
        send.AddTransition(count, null, true);
        count.AddTransition(playing, null, true);
        // Playing is left only when the integer PlayerState equals exactly 1. End, added above,
        // has no transition out, so the camera stays there.
        playing.AddTransition(end, a => a.GetInteger("PlayerState") == 1);
        end.AddTransition(done, null, true);

        var foxCtrl = new RuntimeAnimatorController { name = "Fox" };
        var fStop = foxCtrl.AddState("FoxStop", null, new FoxStop());
        var fWalk = foxCtrl.AddState("FoxWalk", null, new FoxWalk());
        var fJump = foxCtrl.AddState("FoxJump", null, new FoxJump());
        // Both ways out of FoxStop wait for FoxRemaining to drop below zero, and FoxFoundPlayer
        // picks between them. The two conditions exclude each other, so at most one can match.
        fStop.AddTransition(fWalk, a => a.GetFloat("FoxRemaining") < 0 && !a.GetBool("FoxFoundPlayer"));
        fStop.AddTransition(fJump, a => a.GetFloat("FoxRemaining") < 0 && a.GetBool("FoxFoundPlayer"));
        // Walking ends on the timer alone, whatever FoxFoundPlayer says.
        fWalk.AddTransition(fStop, a => a.GetFloat("FoxRemaining") < 0);
        // The jump is not timed: it returns to FoxStop only once FoxFoundPlayer goes false.
        fJump.AddTransition(fStop, a => !a.GetBool("FoxFoundPlayer"));

        var snakeCtrl = new RuntimeAnimatorController { name = "Snake" };
        var sStop = snakeCtrl.AddState("SnakeStop", null, new SnakeStop());
        var sWalk = snakeCtrl.AddState("SnakeWalk", null, new SnakeWalk());
        var sRun = snakeCtrl.AddState("SnakeRun", null, new SnakeRun());
        sStop.AddTransition(sWalk, a => a.GetFloat("SnakeRemaining") < 0 && !a.GetBool("SnakeFoundPlayer"));
        sStop.AddTransition(sRun, a => a.GetFloat("SnakeRemaining") < 0 && a.GetBool("SnakeFoundPlayer"));
        // Unlike the fox, a walking snake stops as soon as it finds the player. From SnakeStop it
        // then needs the timer below zero as well before it runs.
        sWalk.AddTransition(sStop, a => a.GetFloat("SnakeRemaining") < 0 || a.GetBool("SnakeFoundPlayer"));
        // Running ends only on the timer, not when SnakeFoundPlayer clears.
        sRun.AddTransition(sStop, a => a.GetFloat("SnakeRemaining") < 0);

        var glowCtrl = new RuntimeAnimatorController { name = "Glow" };   // the Light behaviour re-rolls the speed each loop
        // global:: picks the Light behaviour in the global namespace, not UnityEngine.Light, which
        // is used for the directional light further down.
        var glow = glowCtrl.AddState("Glow", Kit.Clip("Glow"), new global::Light());
        glow.AddTransition(glow, null, true);

        var starCtrl = new RuntimeAnimatorController { name = "ShootingStar" };
        // Fly hands over to End, whose ShootingStarEnd behaviour runs there. End has no transition
        // out.
        starCtrl.AddState("Fly", Kit.Clip("ShootingStarFly", 1.5f, false)).AddTransition(starCtrl.AddState("End", null, new ShootingStarEnd()), null, true);

        // ---- prefabs: inactive templates ----
        Transform pf = Go("Prefabs", null).transform;
        // With the root inactive, every template below it is inactive in the hierarchy, so their
        // components stay idle until copies are made.
        pf.gameObject.SetActive(false);

        var fox = Go("Fox", pf, default, "Fox");
        Sphere(fox, 1.2f);
        var foxMover = fox.AddComponent<FoxMover>();
        foxMover.showDistance = 10; foxMover.farDistance = 20;
        // The same clip objects are stored on the mover and added to the model's legacy Animation,
        // so both refer to one set.
        foxMover.anim = new FoxAnim { idle = Kit.Clip("FoxIdle"), walk = Kit.Clip("FoxWalk"), jump = Kit.Clip("FoxJump", 1.6f, false) };
        fox.AddComponent<Animator>().runtimeAnimatorController = foxCtrl;
        // Legacy makes the first clip passed (idle) the default clip.
        Legacy(Go("Model", fox.transform), foxMover.anim.idle, foxMover.anim.walk, foxMover.anim.jump);
        Go("pointer", fox.transform, new Vector3(0, 3, 0));

        var snake = Go("Snake", pf, default, "Snake");
        Sphere(snake, 1f);
        var snakeMover = snake.AddComponent<SnakeMover>();
        snakeMover.moveSpeed = 15; snakeMover.showDistance = 10; snakeMover.farDistance = 15;
        snakeMover.anim = new SnakeAnim { idle = Kit.Clip("SnakeIdle"), walk = Kit.Clip("SnakeWalk"), run = Kit.Clip("SnakeRun") };
        snake.AddComponent<Animator>().runtimeAnimatorController = snakeCtrl;
        Legacy(Go("Model", snake.transform), snakeMover.anim.idle, snakeMover.anim.walk, snakeMover.anim.run);
        Go("pointer", snake.transform, new Vector3(0, 3, 0));

        var trees = new GameObject[4];
        for (int i = 0; i < trees.Length; i++) {
            trees[i] = Go("Tree" + i, pf, default, "Tree");
            var c = trees[i].AddComponent<CapsuleCollider>();
            // Centred at y = 3 with height 8, the trigger spans y = -1 to 7 around the tree's
            // origin.
            c.radius = 1f; c.height = 8f; c.center = new Vector3(0, 3, 0); c.isTrigger = true;
        }
        var cutTrees = new GameObject[3];
        var leaves = new GameObject[3];
        for (int i = 0; i < 3; i++) {
            cutTrees[i] = Go("CutTree" + (i + 1), pf, default, "CutTree");
            // Cut trees are numbered from 1 and get radii 3, 4 and 5; the matching leaves below
            // get 2.5, 3.5 and 4.5.
            Capsule(cutTrees[i], 3f + i);
            cutTrees[i].AddComponent<CutTreeController>();
            leaves[i] = Go("Leaf" + (i + 1), pf, default, "Leaf");
            Capsule(leaves[i], 2.5f + i);
            var lr = leaves[i].AddComponent<LeafRotate>();
            lr.minRotateSpeed = 20; lr.maxRotateSpeed = 60;
        }
        // Icon templates share one shape: a radius-1 trigger sphere turning at 90 per second.
        GameObject Icon(string name, string tag) {
            var g = Go(name, pf, default, tag);
            Sphere(g, 1f);
            g.AddComponent<AutoRotate>().rotateSpeed = 90;
            return g;
        }
        var star = Icon("Star", "StarIcon");
        var planeIcon = Icon("PlaneIcon", "PlaneIcon");
        var clockIcon = Icon("ClockIcon", "ClockIcon");
        var hurdle = Go("Hurdle", pf, default, "MazeWall");
        Box(hurdle, new Vector3(6, 3, 1));
        var sample = Go("Sample", pf);
        Go("Head", sample.transform, new Vector3(0, 1, 0));
        var jumpDest = Go("JumpDest", pf);
        var fireworks = new List<GameObject>();
        for (int i = 0; i < 3; i++) fireworks.Add(Go("Firework" + i, pf));
        var shootingStar = Go("ShootingStar", pf);
        shootingStar.AddComponent<Animator>().runtimeAnimatorController = starCtrl;

        // grounds: one per level tier (maps 1, 2) or per level (map 3), sized from the stage table
        float Radius(int map, int lv) => StageList.Instance.GetStageInfo(map, lv).groundSize;
        var snakeGround = new GameObject[3];
        var oceanGround = new GameObject[3];
        for (int k = 0; k < 3; k++) {
            snakeGround[k] = Go("SnakeGround" + k, pf);
            Go("Surface", snakeGround[k].transform);
            Transform marks = Go("Volcanoes", snakeGround[k].transform).transform;
            int n = k == 2 ? 9 : 3;
            // Each snake ground is sized from the first level of its tier: k = 0, 1, 2 reads map 1
            // levels 1, 4 and 7.
            float r = Radius(1, 3 * k + 1);
            for (int i = 0; i < n; i++) {
                // spread over the sphere outside a 40° cap around the start pole (world up)
                float y = 0.766f - (i + 0.5f) / n * 1.766f, s = Mathf.Sqrt(1 - y * y), phi = i * 137.5f * Mathf.Deg2Rad;
                // s = sqrt(1 - y²) makes dir unit length. y steps down from 0.766 toward -1; for n
                // = 3 it is about 0.472, -0.117 and -0.706. phi advances 137.5° a marker (0,
                // 137.5, 275 degrees), so neighbouring markers land on different meridians.
                var dir = new Vector3(s * Mathf.Cos(phi), y, s * Mathf.Sin(phi));
                GameObject m;
                // The markers cycle volcano, rock, lake. Three markers give one of each and nine
                // give three of each. The lake tag is "Lakes".
                switch (i % 3) {
                    case 0: m = Go("Volcano", marks, default, "Volcano"); Sphere(m, 2.5f); break;
                    case 1: m = Go("Rock", marks, default, "Rock"); Box(m, new Vector3(3, 2.4f, 3)); break;
                    default: m = Go("Lake", marks, default, "Lakes"); Sphere(m, 5f); break;
                }
                OnGround(m, dir, r);
            }
            oceanGround[k] = Go("OceanGround" + k, pf);
            Transform sea = Go("Sea", oceanGround[k].transform).transform;
            foreach (string part in new[] { "Water", "Road", "Extra" }) Go(part, sea);
        }
        // The maze gets one ground per level, 1 to 10, stored at index level - 1, each sized from
        // map 3's entry for that level.
        var mazeGround = new GameObject[10];
        for (int lv = 1; lv <= 10; lv++) {
            mazeGround[lv - 1] = Go("MazeGround" + lv, pf);
            Go("Surface", mazeGround[lv - 1].transform);
            MazeWalls(Go("Walls", mazeGround[lv - 1].transform).transform, lv, Radius(3, lv));
        }

        // ---- 3D scene ----
        var lightGo = Go("Directional Light", null, new Vector3(0, 100, 0));
        // Spelled out as UnityEngine.Light because a global Light behaviour also exists (the Glow
        // controller uses it).
        var light0 = lightGo.AddComponent<UnityEngine.Light>();
        var bgObj = new GameObject[4];
        // Slot 0 is null and the loop starts at 1, so bgObj[0] stays null and the three
        // backgrounds fill indices 1 to 3.
        string[] bgNames = { null, "BgSnake", "BgOcean", "BgMaze" };
        for (int i = 1; i < 4; i++) {
            bgObj[i] = Go(bgNames[i], null);
            // Each of the three Glow objects gets its own Animator on the shared Glow controller.
            for (int j = 0; j < 3; j++) Go("Glow" + j, bgObj[i].transform).AddComponent<Animator>().runtimeAnimatorController = glowCtrl;
            bgObj[i].SetActive(false);
        }

        var root = Go("Traveller", null, new Vector3(0, 25, 0));
        // With the root at (0,25,0) and unrotated, the player starts at world (0,55,-50).
        var player = Go("Player", root.transform, new Vector3(0, 30, -50));   // flies in from behind and above
        player.transform.localRotation = Quaternion.Euler(30, 0, 0);
        var pc = player.AddComponent<PlayerController>();
        player.AddComponent<AudioSource>();
        // This is the only collider Build leaves solid. Every other collider it makes is a
        // trigger.
        Sphere(player, 0.8f, false);
        var model = Go("Model", player.transform);
        var pa = new PlayerAnim {
            idle = Kit.Clip("Idle"), run = Kit.Clip("Run"), jump = Kit.Clip("Jump", 0.8f, false), flying = Kit.Clip("Flying"),
            bump = Kit.Clip("Bump", 0.5f, false), bittenSnake = Kit.Clip("BittenSnake", 1.5f, false), gameOver = Kit.Clip("GameOver", 1f, false),
            gameClear = Kit.Clip("GameClear"), inShop = Kit.Clip("InShop") };
        pc.playerAnim = pa;
        pc.playerAnimation = Legacy(model, pa.idle, pa.run, pa.jump, pa.flying, pa.bump, pa.bittenSnake, pa.gameOver, pa.gameClear, pa.inShop);
        pc.charDecos = new GameObject[10];
        // Ten Deco objects hang under the model, which also carries the legacy Animation.
        for (int i = 0; i < 10; i++) pc.charDecos[i] = Go("Deco" + i, model.transform);
        var plane = Go("Plane", player.transform);
        pc.planeObj = plane;
        pc.planeAnim = Legacy(plane, Kit.Clip("Fly"));

        // Pitched 45° from local (0,20,-15), the camera's view ray drops 15 units while it moves
        // 15 forward. It reaches local z = 0 at height 5, just above the Traveller origin.
        var camGo = Go("Main Camera", root.transform, new Vector3(0, 20, -15), "MainCamera");
        camGo.transform.localRotation = Quaternion.Euler(45, 0, 0);
        var cam = camGo.AddComponent<Camera>();
        camGo.AddComponent<Animator>().runtimeAnimatorController = camCtrl;
        camGo.AddComponent<CameraController>().playerControllerObj = pc;
        // GameController is a child of the camera, so it moves with the camera and, through it,
        // with the Traveller.
        var gcGo = Go("GameController", camGo.transform);
        var gc = gcGo.AddComponent<GameController>();
        // The offset is in the camera's local frame, so Background sits 80 units out along the
        // camera's view axis.
        var background = Go("Background", camGo.transform, new Vector3(0, 0, 80));

        // The jump arrow hangs on the Traveller root, with its end point 0.8 ahead, and starts
        // hidden.
        var arrow = Go("JumpArrow", root.transform);
        Go("ArrowEndPoint", arrow.transform, new Vector3(0, 0, 0.8f));
        arrow.SetActive(false);

        // Not under the Traveller, so nothing here makes it follow the player. A 90° pitch points
        // it straight down, and it is orthographic.
        var mm = Go("MinimapCamera", null, new Vector3(0, 100, 0));
        mm.transform.rotation = Quaternion.Euler(90, 0, 0);
        var mmCam = mm.AddComponent<Camera>();
        mmCam.orthographic = true;

        Go("EventSystem", null).AddComponent<EventSystem>();

        // ---- Canvas (screen-space overlay: positions are screen pixels) ----
        var canvas = UI("Canvas", null, CX, CY, 1080, 1920, false);
        canvas.AddComponent<Canvas>();
        var cc = canvas.AddComponent<CanvasController>();
        Transform ct = canvas.transform;
        // A fully opaque black sheet over the whole screen. With raycastTarget off it takes no
        // clicks, so the buttons under it still respond.
        var fade = UI("Fade", ct, CX, CY, 1080, 1920).GetComponent<Image>();
        fade.color = new Color(0, 0, 0, 1); fade.raycastTarget = false;
        var title = UI("TitleImg", ct, CX, 1800, 600, 160).GetComponent<Image>();
        Txt("LvText", title.transform, CX, 1800);
        var timeTxt = Txt("TimeCount", title.transform, CX, 1740);
        var gauge = UI("TimeGauge", title.transform, CX, 1700, 400, 20).GetComponent<Image>();
        var topStars = new Animator[3];
        string[] tiers = { "Gold", "Silver", "Bronze" };
        for (int i = 0; i < 3; i++) {
            // x = 540 + 80·(i - 1) puts gold, silver and bronze at 460, 540 and 620.
            topStars[i] = UI("TopStar" + tiers[i], title.transform, CX + 80 * (i - 1), 1640, 70, 70).AddComponent<Animator>();
            topStars[i].runtimeAnimatorController = TopStar(tiers[i]);
        }
        var countImg = UI("ImgCountDown", ct, CX, 1100, 400, 400).GetComponent<Image>();
        // t is seconds into the 3-second clip: t = 0.4 shows Count3, 1.2 shows Count2, and 2.9
        // shows Count1. At t = 3 the value 0 clamps back to 1.
        count.clip.sample = (g, t) => countImg.sprite = Kit.Sprite("Count" + Mathf.Clamp(3 - (int)t, 1, 3));   // 3, 2, 1
        UI("Minimap", ct, 880, 1480, 360, 360).GetComponent<Image>().raycastTarget = false;
        var jump = UI("BtnJump", ct, 900, 300, 260, 260);
        jump.AddComponent<BtnJumpCtr>().playerCtrObj = player;
        // the left, run and right buttons sit where the stick reads the same steer (left, straight on, right)
        Transform left = UI("LeftBtns", ct, 250, 380, 460, 300, false).transform;
        // Left and right sit 300 px apart inside LeftBtns. BtnDirection below sits at x = 250,
        // halfway between them.
        GameObject btnLeft = UI("BtnLeft", left, 100, 330, 120, 120), btnRight = UI("BtnRight", left, 400, 330, 120, 120);
        btnLeft.AddComponent<Button>();
        btnLeft.AddComponent<BtnLeftCtr>().playerCtrObj = player;
        btnRight.AddComponent<Button>();
        btnRight.AddComponent<BtnRightCtr>().playerCtrObj = player;
        UI("BtnRun", left, 250, 480, 120, 120).AddComponent<BtnRunCtr>().playerCtrObj = player;
        var direction = UI("BtnDirection", ct, 250, 330, 100, 100);
        direction.GetComponent<Image>().raycastTarget = false;
        // The click calls GameController's method by name, like the Pause panel buttons below.
        Kit.Button("BtnPause", ct, 1000, 1840, 120, 120, gc, "PauseBtnClick");
        Transform goods = UI("Goods", ct, CX, 1560, 1080, 80, false).transform;
        Text[] points = new Text[5];
        string[] pointNames = { "Seed1Point", "Seed2Point", "Seed3Point", "RosePoint", "StarPoint" };
        // x = 140 + 200·i gives 140, 340, 540, 740 and 940. The last label, StarPoint, goes to
        // both PlayerController and GameController.
        for (int i = 0; i < 5; i++) points[i] = Txt(pointNames[i], goods, 140 + 200 * i, 1560);
        var tutorials = UI("Tutorials", ct, CX, CY, 1080, 1920, false);
        var caption = UI("Caption", tutorials.transform, CX, CY - 300, 900, 300);
        caption.GetComponent<Image>().raycastTarget = false;
        caption.SetActive(false);
        tutorials.SetActive(false);
        // Buttons stack 150 px apart from 150 above centre, so three buttons land at y = 1110, 960
        // and 810. Each panel starts hidden.
        void Panel(string name, params (string button, string method)[] buttons) {
            Transform p = UI(name, ct, CX, CY, 800, 900).transform;
            for (int i = 0; i < buttons.Length; i++) Kit.Button(buttons[i].button, p, CX, CY + 150 - 150 * i, 240, 120, gc, buttons[i].method);
            p.gameObject.SetActive(false);
        }
        Panel("Pause", ("BtnResume", "ResumeBtnClick"), ("BtnHome", "GoHomeBtnClick"));
        Panel("GameOver", ("BtnRetry", "RetryBtnClick"), ("BtnHome", "GoHomeBtnClick"));
        Panel("GameClear", ("BtnNext", "NextBtnClick"), ("BtnRetry", "RetryBtnClick"), ("BtnHome", "GoHomeBtnClick"));

        // ---- wiring (the inspector's fields) ----
        pc.gameControllerObj = gcGo;
        pc.mainCamera = cam;
        pc.minimapCameraTransform = mm.transform;
        pc.curveAngle = 2.5f; pc.accel = 16; pc.curveAccel = 10; pc.scrollSpeed = 0.001f;
        pc.runPercent = 1; pc.curvePercent = 1;   // full speed and full turn for the buttons; the stick overwrites both
        pc.starPointText = points[4];
        pc.jumpArrow = arrow.transform;
        pc.jumpDestPtr = jumpDest;
        pc.btnPlaneDownImg = jump.GetComponent<Image>();
        // Keeps the jump button's starting sprite next to the plane-down sprite that replaces it.
        pc.rollbackSprite = pc.btnPlaneDownImg.sprite;
        pc.planeDownSprite = Kit.Sprite("BtnPlaneDown");
        pc.jumpBtnObj = jump;
        pc.jumpAudio = Kit.Audio("Jump"); pc.snakeTouchAudio = Kit.Audio("SnakeTouch"); pc.bumpAudio = Kit.Audio("Bump"); pc.starAudio = Kit.Audio("Star");
        pc.timeAudio = Kit.Audio("Time"); pc.foxTouchAudio = Kit.Audio("FoxTouch"); pc.fireworkAudio = Kit.Audio("Firework");

        // GameController gets the Traveller root, not the Player object, as its player transform.
        gc.playerTransform = root.transform;
        gc.cameraTransform = camGo.transform;
        // These are the inactive templates under Prefabs, not live objects.
        gc.foxObj = fox; gc.treeObj = trees; gc.snakeObj = snake;
        gc.cutTreeObj1 = cutTrees[0]; gc.cutTreeObj2 = cutTrees[1]; gc.cutTreeObj3 = cutTrees[2];
        gc.leafObj1 = leaves[0]; gc.leafObj2 = leaves[1]; gc.leafObj3 = leaves[2];
        gc.starObj = star; gc.hurdleObj = hurdle; gc.sampleObj = sample;
        gc.minimapCam = mmCam;
        gc.snakeGround = snakeGround; gc.oceanGround = oceanGround; gc.mazeGround = mazeGround;
        gc.seed1PointText = points[0]; gc.seed2PointText = points[1]; gc.seed3PointText = points[2];
        gc.rosePointText = points[3]; gc.starPointText = points[4];
        gc.timeCountTxt = timeTxt;
        gc.planeIconCreatInterval = 10; gc.clockIconCreatInterval = 10; gc.transIconCreatInterval = 10;
        gc.planeIconObj = planeIcon; gc.clockIconObj = clockIcon;
        gc.shootingStarObj = shootingStar;
        gc.backgroundTransform = background.transform;
        gc.fireList = fireworks;
        gc.fadeImg = fade;
        gc.timeGaugeImg = gauge;
        gc.topStarGoldAnim = topStars[0]; gc.topStarSilverAnim = topStars[1]; gc.topStarBronzeAnim = topStars[2];
        gc.titleImg = title;
        // TitleMain sits at 0, and the other three follow the bgNames order (snake, ocean, maze)
        // at 1 to 3.
        gc.titleImgSprite = new[] { Kit.Sprite("TitleMain"), Kit.Sprite("TitleSnake"), Kit.Sprite("TitleOcean"), Kit.Sprite("TitleMaze") };
        gc.playerCtrl = pc;
        gc.directionBtnTr = direction.transform;
        gc.bgObj = bgObj;
        gc.light0 = light0;

        cc.tutorialObj = tutorials;
        cc.tutorialCaptionObj = caption;
    }

    // The top star of one tier: Hidden ⇄ Shown on isExist; the clips show or hide the tier's sprite.
    static RuntimeAnimatorController TopStar(string tier) {
        var c = new RuntimeAnimatorController { name = "TopStar" + tier };
        var sprite = Kit.Sprite("Star" + tier);
        var hidden = c.AddState("Hidden", Kit.Clip(tier + "StarHidden", 0.3f, false));
        var shown = c.AddState("Shown", Kit.Clip(tier + "StarShown", 0.3f, false));
        // Both samples ignore t and set the whole image at once: the tier's sprite at alpha 0 for
        // Hidden and at alpha 1 for Shown. Each tier gets its own controller, so each closure
        // holds its own sprite.
        hidden.clip.sample = (g, t) => { var im = g.GetComponent<Image>(); im.sprite = sprite; im.color = new Color(1, 1, 1, 0); };
        shown.clip.sample = (g, t) => { var im = g.GetComponent<Image>(); im.sprite = sprite; im.color = new Color(1, 1, 1, 1); };
        hidden.AddTransition(shown, a => a.GetBool("isExist"));
        shown.AddTransition(hidden, a => !a.GetBool("isExist"));
        return c;
    }

    // Maze walls of map 3 (too tall to jump over). Rings of wall boxes between the corridor latitudes where GameController
    // places things, each with one gap, the gaps alternating sides so that the way to the far pole winds; and walls along
    // the meridians that cross the corridors: one across each inner band, on one side of its gaps only, and two spurs
    // into each polar band that stop short of the pole. Every part stays reachable; near a cross wall the probe's rays
    // hit it, so placement skips the spots beside it.
    static void MazeWalls(Transform walls, int lv, float r) {
        // Latitudes of the corridors in degrees from the start pole. Levels 1-2 have two
        // corridors, level 3 three, level 4 four, and every later level six.
        float[] corridors = lv <= 2 ? new[] { 65f, 115f } : lv == 3 ? new[] { 50f, 90f, 130f } : lv == 4 ? new[] { 40f, 74f, 106f, 140f }
            : new[] { 34f, 56f, 78f, 102f, 124f, 146f };
        int m = corridors.Length;
        float Ring(int w) => (corridors[w] + corridors[w + 1]) / 2;   // latitude (from the start pole) of ring w
        void Wall(float lat, float lon, float width, float length) {
            float la = lat * Mathf.Deg2Rad, lo = lon * Mathf.Deg2Rad;
            // lat is measured from the +y pole, so lat 0 points straight up and lat 90 lies on the
            // equator.
            var dir = new Vector3(Mathf.Sin(la) * Mathf.Cos(lo), Mathf.Cos(la), Mathf.Sin(la) * Mathf.Sin(lo));
            var east = new Vector3(-Mathf.Sin(lo), 0, Mathf.Cos(lo));
            var wall = Go("Wall", walls, default, "MazeWall");
            Box(wall, new Vector3(width, 12, length));   // x along the ring, z along the meridian
            wall.transform.localPosition = ToGround * (dir * r);
            // Up is the outward normal. Forward, cross(east, dir), runs along the meridian toward
            // the start pole: at lat 90, lon 0 it is (0,1,0).
            wall.transform.localRotation = ToGround * Quaternion.LookRotation(Vector3.Cross(east, dir), dir);
        }
        for (int w = 0; w + 1 < m; w++) {
            float ring = r * Mathf.Sin(Ring(w) * Mathf.Deg2Rad);
            // A ring of radius 50 at lat 90 is 314.16 long, giving n = 32 segments of 11.25°, each
            // 9.82 + 0.5 = 10.32 wide so neighbours overlap.
            int n = (int)Math.Ceiling(2 * Mathf.PI * ring / 10f);
            // Gaps sit at 45, 225, 405 (= 45)… degrees, so they alternate sides. gapHalf = 8/ring
            // in degrees, 9.17° for a ring of 50.
            float step = 360f / n, gap = 180f * w + 45f, gapHalf = 8f / ring * Mathf.Rad2Deg;
            // The Repeat term is the signed angle from the gap, folded into -180…180. With a gap
            // at 45° and 11.25° steps, only segment 4 (distance 0) falls inside 9.17° and is left
            // out.
            for (int i = 0; i < n; i++)
                if (Mathf.Abs(Mathf.Repeat(i * step - gap + 180f, 360f) - 180f) >= gapHalf) Wall(Ring(w), i * step, 2 * Mathf.PI * ring / n + 0.5f, 1);
        }
        for (int k = 0; k < m; k++) {   // band k holds corridor k; its way in is ring k-1's gap, its way out ring k's
            // Polar bands mirror the neighbouring ring about their corridor. For corridors 65 and
            // 115 (ring 90), band 0 runs 40°–90° and band 1 runs 90°–140°, both stopping short of
            // a pole.
            float from = k == 0 ? 2 * corridors[0] - Ring(0) : Ring(k - 1), to = k == m - 1 ? 2 * corridors[k] - Ring(k - 1) : Ring(k);
            // A band's gate is ring k-1's gap. Band 0 has no ring before it and uses ring 0's gap,
            // 45°. length turns the band's span into arc length: 50° is 0.873·r.
            float gate = k == 0 ? 45f : 180f * (k - 1) + 45f, length = (to - from) * Mathf.Deg2Rad * r;
            // When there are only two corridors, both bands are polar and each gets two spurs, at
            // 135° and -45°.
            if (k == 0 || k == m - 1) { Wall((from + to) / 2, gate + 90, 1, length); Wall((from + to) / 2, gate - 90, 1, length); }
            else Wall((from + to) / 2, gate + 90, 1, length);
        }
    }

    static void OnGround(GameObject g, Vector3 dir, float r) {
        // Same placement as the maze walls: out along dir to radius r, then the ToGround pre-turn.
        // FromToRotation stands the marker's local up along dir.
        g.transform.localPosition = ToGround * (dir * r);
        g.transform.localRotation = ToGround * Quaternion.FromToRotation(Vector3.up, dir);
    }

    static GameObject Go(string name, Transform parent, Vector3 local = default, string tag = null) {
        var g = new GameObject(name);
        // SetParent with false keeps the local values, so the localPosition set next is relative
        // to the parent. With no parent it is the world position.
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = local;
        if (tag != null) g.tag = tag;
        return g;
    }

    static GameObject UI(string name, Transform parent, float x, float y, float w, float h, bool image = true) {
        GameObject g = Kit.Ui(name, parent, x, y, w, h);
        if (image) Kit.Image(g, name);
        return g;
    }

    /// <summary>
    /// Labels are fixed at 200×60.
    /// </summary>
    static Text Txt(string name, Transform parent, float x, float y) => Kit.Label(name, parent, x, y, 200, 60);

    /// <summary>
    /// Colliders made through here are triggers unless the caller passes false, as it does for the
    /// player.
    /// </summary>
    static SphereCollider Sphere(GameObject g, float radius, bool trigger = true) {
        SphereCollider c = Kit.Sphere(g, radius);
        c.isTrigger = trigger;
        return c;
    }

    static void Capsule(GameObject g, float radius) {
        var c = g.AddComponent<CapsuleCollider>();
        // Height = 2·radius lets the two end caps meet, so the capsule is a sphere of that radius.
        c.radius = radius; c.height = 2 * radius; c.isTrigger = true;
    }

    static void Box(GameObject g, Vector3 size) {
        var c = g.AddComponent<BoxCollider>();
        c.size = size; c.isTrigger = true;
    }

    static Animation Legacy(GameObject g, params AnimationClip[] clips) {
        var a = g.AddComponent<Animation>();
        foreach (var c in clips) a.AddClip(c, c.name);
        // The clip array must not be empty: clips[0] becomes the default clip.
        a.clip = clips[0];
        return a;
    }
}
}
