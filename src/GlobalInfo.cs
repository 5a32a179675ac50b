/*
 * Keeps the game's shared state in static fields and saves it with Unity's PlayerPrefs. Most Get
 * methods read a stored key, with a per-key fallback, into the matching field and push it to a UI
 * Text, Toggle, button or gauge. Most Set methods clamp the value where needed, update the field
 * and UI, write the key and call PlayerPrefs.Save. The upgrade-level getters compare against the
 * starPoint field, so star points should be loaded before those getters run. Gameplay values such
 * as run speed or fly time are recomputed from the level fields on each call. Planet items are
 * unlocked in order within each group of five.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalInfo
{
    public static int nowPlayState = PlayState.NONE;    // one of PlayState's values
    /// <summary>
    /// Also used as the index into stageCurrentLv by SetStageCurrentLv, so only 1 to 3 match a
    /// saved stage record; values above 3 fall outside that four-slot array and throw.
    /// </summary>
    public static int mapID = 1;           // 행성 ID
    public static int mapLv = 1;           // 행성 레벨
    //게임 레벨의 총 갯수
    public static int maxPlanetLevel = 10;
    public static int[] roseGardenUnlockStar =
    {
        0, 1, 10, 20, 28, 35, 41, 46, 50
    };

    /// <summary>
    /// Saved under the key TutorialStep. ResetAll stores -1 there, and GetTutorialStep falls back
    /// to 0 when the key is missing.
    /// </summary>
    public static int tutorialStep;                                     // Tutorial step
    public static Sprite[] tutorialImgs;                                // Tutorial sprites
    public static bool isTutorialOn;                                    // Tutorial On/Off
    public static MainController mainCtrl;
    /// <summary>
    /// Sprite that the upgrade-level getters put on a button once that level reaches its cap.
    /// </summary>
    public static Sprite maxBtn;

    /// <summary>
    /// Cap for charLv only; the other four upgrade levels use maxLevel. At the cap, GetPayChar(9)
    /// reads the last of charLvPayChar's ten entries.
    /// </summary>
    public static int maxCharLevel = 9;                                  // 캐릭터의 일반과 레이져 경유 속도의 최대 레벨
    /// <summary>
    /// Indexed directly by the current level, so the price shown at level lv is the entry labelled
    /// one level higher. At charLv 1 the shown price is 1, and at charLv 8 it is 200.
    /// </summary>
    public static int[] charLvPayChar = {
        0,                      // Level 1
        1,                      // Level 2
        17,                     // Level 3
        35,                     // Level 4
        60,                     // Level 5
        85,                     // Level 6
        115,                     // Level 7
        150,                     // Level 8
        200, // Level 9
        250 // Level 10
    };

    /// <summary>
    /// Cap for the fly time, timer, transform and detox levels. It is also the number of gauge
    /// cells that SetGauge resets to the dim colour.
    /// </summary>
    public static int maxLevel = 5;                                     // 캐릭터의 능력치 레벨의 최대치
    /// <summary>
    /// Read by GetPay(lv) at index lv, so level 1 shows a price of 6 and level 4 shows 80. At the
    /// cap of 5 the price shown is 117, but the button is disabled anyway.
    /// </summary>
    public static int[] charLvPay = {
        0,                      // Level 1
        6,                     // Level 2
        18,                     // Level 3
        45,                     // Level 4
        80,                     // Level 5
        117 // Level 6
    };
    public static float groundSize = 50.0f;                             // 바닥 반지름
    public static float timeCount = 0.0f;                               // 게임 진행 시간

    //씨앗들의 갯수
    public static int seed1Point = 0;
    public static int seed2Point = 0;
    public static int seed3Point = 0;

    //장미의 갯수 (재화성격)
    public static int rosePoint = 0;
    //업그레이드 2D에셋의 재화 (게임진행시 획득, 일정량 모이면 사라짐)
    public static int starPoint = 0;

    /// <summary>
    /// Falls back to 1 when the CharLevel key is missing. It drives both GetRunSpeedValue and
    /// GetJumpValue.
    /// </summary>
    public static int charLv = 1;                                       // 캐릭터의 일반과 레이져 경유 속도
    public static int flyTimeLv = 1;                                    // 캐릭터의 비행 지속 시간
    public static int timerLv = 1;                                      // 레이져 사용 시간
    public static int transTimeLv = 1;                                  // 지형 변형 시간
    public static int detoxTimeLv = 1;                                  // 정화 시간
    public static int enableTitlePlanet = -2;                           // 스토리 선택
    public static int choiceTitlePlanet = 0;                            // 선택한 스토리 진행도

    //선택지
    public static int[] planetItemPay = {
        1, 3, 5, 0 , 0,
        5, 8, 11, 0 , 0,
        10, 14, 18, 0 , 0,
        20, 25, 30, 0 , 0,
        30, 36, 42, 0 , 0,
        50, 57, 64, 0 , 0,
        70, 78, 86, 0 , 0,
        100,109,118, 0 , 0,
        130,130,140, 0 , 0,
        160,170,180, 0 , 0
    };

    public static float touchUpTime = 0.0f;

    /// <summary>
    /// Nine positions in three groups of three, the same count of rose slots that
    /// GetRosePlanetInfoAll loads for each planet.
    /// </summary>
    public static Vector3[] rosePosArr = {
        new Vector3(0.17f, 2.14f, 4.14f),
        new Vector3(0.77f, 2.32f, 3.97f),
        new Vector3(0.23f, 2.83f, 4.02f),

        new Vector3(1.29f, 1.78f, 4.11f),
        new Vector3(0.95f, 1.34f, 4.36f),
        new Vector3(1.34f, 1.21f, 3.87f),

        new Vector3(0.05f, 1.44f, 4.44f),
        new Vector3(0.35f, 0.83f, 4.87f),
        new Vector3(-0.22f, 0.84f, 4.03f)
    };
    /// <summary>
    /// Indexed by seed type 1 to 3 in the GetSeedNTimeRose methods, which do not read index 0.
    /// roseCnt is read at the same indices.
    /// </summary>
    public static int[] requiredTime = {0, 100, 6000, 18000};
    public static int[] roseCnt = {0, 1, 9, 30};

    /// <summary>
    /// Wipes every PlayerPrefs key, then writes fresh starting values: 99 of each seed, 1500 roses
    /// and 1500 stars, a stage record of 9 for maps 1 to 3, and tutorial step -1. Only the seed,
    /// rose and star fields are updated in memory. stageCurrentLv, tutorialStep and the upgrade
    /// levels keep their old values until their getters reload them.
    /// </summary>
    public static void ResetAll()
    {
        // Runs first, so all rose-planet and planet-item keys are gone afterwards and their
        // getters return to their defaults.
        PlayerPrefs.DeleteAll();

        int setCommonValue = 99;                                         // 초기 포인트 값
        GlobalInfo.seed3Point = setCommonValue;
        GlobalInfo.seed2Point = setCommonValue;
        GlobalInfo.seed1Point = setCommonValue;

        GlobalInfo.rosePoint = GlobalInfo.starPoint = 1500;              // 초기 장미 갯수
        
        PlayerPrefs.SetInt("Seed1Point", seed1Point);
        PlayerPrefs.SetInt("Seed2Point", seed2Point);
        PlayerPrefs.SetInt("Seed3Point", seed3Point);
        PlayerPrefs.SetInt("RosePoint", rosePoint);
        PlayerPrefs.SetInt("StarPoint", starPoint);


        PlayerPrefs.SetInt("StageCurrentLv1", 9);
        PlayerPrefs.SetInt("StageCurrentLv2", 9);
        PlayerPrefs.SetInt("StageCurrentLv3", 9);

        PlayerPrefs.SetInt("TutorialStep", -1);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// A stored step of 15, 20 or 23 is moved one step on when loaded, so loading one of those
    /// values gives 16, 21 or 24. Any other value, including the fallback 0, is kept. The moved
    /// value is not written back until SetTutorialStep runs.
    /// </summary>
    public static void GetTutorialStep()
    {
        tutorialStep = PlayerPrefs.GetInt("TutorialStep", 0);

        if (tutorialStep == 15)
        {
            tutorialStep = 16;
        }
        else if (tutorialStep == 20)
        {
            tutorialStep = 21;
        }
        else if (tutorialStep == 23)
        {
            tutorialStep = 24;
        }
    }

    /// <summary>
    /// Copies the sprite references into a new array, so later replacing slots in the caller's
    /// array does not change tutorialImgs. A null argument throws.
    /// </summary>
    public static void LoadTutorialImgs(Sprite[] imgs)
    {
        tutorialImgs = new Sprite[imgs.Length];
        for (int i = 0; i < imgs.Length; i++)
        {
            tutorialImgs[i] = imgs[i];
        }
    }

    /// <summary>
    /// Slot 0 is never filled by GetStageCurrentLv. Slots 1 to 3 hold the highest saved level for
    /// each map and stay 0 until GetStageCurrentLv runs.
    /// </summary>
    public static int[] stageCurrentLv = new int[4];
    public static void GetStageCurrentLv()
    {
        for (int i = 1; i <= 3; i++)
        {
            stageCurrentLv[i] = PlayerPrefs.GetInt("StageCurrentLv" + i, 0);
        }
    }

    /// <summary>
    /// roses needs at least nine entries, one for each slot 0 to 8; a shorter array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static void GetRosePlanetInfoAll(int planetId, Rose[] roses)
    {
        for (int i = 0; i < 9; i++)
        {
            GetRosePlanetInfo(planetId, i, roses[i]);
        }
    }

    /// <summary>
    /// Keys are built from RosePlanet, the planet id, Num, the slot number and a field suffix; for
    /// example, planet 2 slot 3 uses RosePlanet2Num3Lock. Slot 0 defaults to unlocked and every
    /// other slot to locked. A missing type reads as 1, and missing existence and plant time read
    /// as 0.
    /// </summary>
    public static void GetRosePlanetInfo(int planetId, int roseNum, Rose rose)
    {
        rose.roseType = PlayerPrefs.GetInt("RosePlanet" + planetId + "Num" + roseNum + "Type", 1);

        int initLockValue = (roseNum >= 1) ? 1 : 0;
        int lockValue = PlayerPrefs.GetInt("RosePlanet" + planetId + "Num" + roseNum + "Lock", initLockValue);
        rose.isLock = (lockValue == 1) ? true : false;

        // The Exsit suffix must match the one in SetRosePlanetInfo exactly, or saved existence
        // flags would not be found on load.
        int existValue = PlayerPrefs.GetInt("RosePlanet" + planetId + "Num" + roseNum + "Exsit", 0);
        rose.isExist = (existValue == 1) ? true : false;

        rose.plantTime = PlayerPrefs.GetInt("RosePlanet" + planetId + "Num" + roseNum + "PlantTime", 0);
    }

    /// <summary>
    /// Writes the same four keys that GetRosePlanetInfo reads, but unlike the other setters here it
    /// does not call PlayerPrefs.Save itself.
    /// </summary>
    public static void SetRosePlanetInfo(int planetId, int roseNum, Rose rose)
    {
        PlayerPrefs.SetInt("RosePlanet" + planetId + "Num" + roseNum + "Type", rose.roseType);

        PlayerPrefs.SetInt("RosePlanet" + planetId + "Num" + roseNum + "Lock", (rose.isLock == true ? 1 : 0));

        PlayerPrefs.SetInt("RosePlanet" + planetId + "Num" + roseNum + "Exsit", (rose.isExist == true ? 1 : 0));

        PlayerPrefs.SetInt("RosePlanet" + planetId + "Num" + roseNum + "PlantTime", rose.plantTime);
    }

    public static void SetStageCurrentLv()
    {
        // The stored record only rises: mapLv is saved only when it beats the value loaded by
        // GetStageCurrentLv, which must run first, and the loaded value follows the save.
        if (stageCurrentLv[mapID] >= mapLv)
            return;

        stageCurrentLv[mapID] = mapLv;
        PlayerPrefs.SetInt("StageCurrentLv" + mapID, mapLv);
        PlayerPrefs.Save();
    }

    public static void SetTutorialStep()
    {
        PlayerPrefs.SetInt("TutorialStep", tutorialStep);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Has no bounds check, so lv must lie between 0 and 9 to index charLvPayChar.
    /// </summary>
    public static int GetPayChar(int lv)
    {
        return charLvPayChar[lv];
    }

    /// <summary>
    /// Has no bounds check, so lv must lie between 0 and 5 to index charLvPay.
    /// </summary>
    public static int GetPay(int lv)
    {
        return charLvPay[lv];
    }

    /// <summary>
    /// The seed, rose and star getters each replace the field with the stored value and show it.
    /// Their fallbacks differ: 1 for seed 1 and stars, 0 for seeds 2 and 3 and for roses.
    /// </summary>
    public static int GetSeed1Point(Text textUI)
    {
        seed1Point = PlayerPrefs.GetInt("Seed1Point", 1);
        textUI.text = seed1Point.ToString();

        return seed1Point;
    }

    /// <summary>
    /// Only values above 9999 are clamped; zero and negative counts are stored and shown unchanged.
    /// The seed 2, seed 3, rose and star setters follow the same steps.
    /// </summary>
    public static void SetSeed1Point(int point, Text textUI)
    {
        if (point > 9999)    // 넘치면 최댓값 설정
            point = 9999;

        seed1Point = point;  // 값 설정
        textUI.text = seed1Point.ToString();   // 값을 출력

        PlayerPrefs.SetInt("Seed1Point", seed1Point);
        PlayerPrefs.Save();
    }

    public static int GetSeed2Point(Text textUI)
    {
        seed2Point = PlayerPrefs.GetInt("Seed2Point", 0);
        textUI.text = seed2Point.ToString();

        return seed2Point;
    }

    public static void SetSeed2Point(int point, Text textUI)
    {
        if (point > 9999)    // 넘치면 최댓값 설정
            point = 9999;

        seed2Point = point;  // 값 설정
        textUI.text = seed2Point.ToString();   // 값을 출력

        PlayerPrefs.SetInt("Seed2Point", seed2Point);
        PlayerPrefs.Save();
    }

    public static int GetSeed3Point(Text textUI)
    {
        seed3Point = PlayerPrefs.GetInt("Seed3Point", 0);
        textUI.text = seed3Point.ToString();

        return seed3Point;
    }

    public static void SetSeed3Point(int point, Text textUI)
    {
        if (point > 9999)    // 넘치면 최댓값 설정
            point = 9999;

        seed3Point = point;  // 값 설정

        textUI.text = seed3Point.ToString();   // 값을 출력

        PlayerPrefs.SetInt("Seed3Point", seed3Point);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Formats requiredTime[1] = 100 as 100 / 600 = 0 minutes and (100 % 600) / 10 = 10 seconds, so
    /// the label reads 00:10. The two sibling methods do the same for indices 2 and 3, giving 10:00
    /// and 30:00.
    /// </summary>
    public static void GetSeed1TimeRose(Text timeText, Text roseText)
    {
        int minute = (requiredTime[1] / 600);
        int second = (requiredTime[1] % 600) / 10;
        timeText.text = minute.ToString("00") + ":" + second.ToString("00");
        roseText.text = roseCnt[1].ToString();
    }
    public static void GetSeed2TimeRose(Text timeText, Text roseText)
    {
        int minute = (requiredTime[2] / 600);
        int second = (requiredTime[2] % 600) / 10;
        timeText.text = minute.ToString("00") + ":" + second.ToString("00");
        roseText.text = roseCnt[2].ToString();
    }
    public static void GetSeed3TimeRose(Text timeText, Text roseText)
    {
        int minute = (requiredTime[3] / 600);
        int second = (requiredTime[3] % 600) / 10;
        timeText.text = minute.ToString("00") + ":" + second.ToString("00");
        roseText.text = roseCnt[3].ToString();
    }
    public static int GetRosePoint(Text textUI)
    {
        rosePoint = PlayerPrefs.GetInt("RosePoint", 0);
        textUI.text = rosePoint.ToString();

        return rosePoint;
    }

    public static void SetRosePoint(int point, Text textUI)
    {
        if (point > 9999)
            point = 9999;

        rosePoint = point;
        textUI.text = rosePoint.ToString();

        PlayerPrefs.SetInt("RosePoint", rosePoint);
        PlayerPrefs.Save();
    }

    public static int GetStarPoint(Text textUI)
    {
        starPoint = PlayerPrefs.GetInt("StarPoint", 1);
        textUI.text = starPoint.ToString();

        return starPoint;
    }

    public static void SetStarPoint(int point, Text textUI)
    {
        if (point > 9999)
            point = 9999; 

        starPoint = point;
        textUI.text = starPoint.ToString();

        PlayerPrefs.SetInt("StarPoint", starPoint);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds 15% of the base 15 for each charLv: level 1 gives 17.25 and level 9 gives 35.25.
    /// </summary>
    public static float GetRunSpeedValue()
    {
        float resultValue = 15.0f;
        return (resultValue) + (resultValue)* 0.15f * charLv;
    }

    /// <summary>
    /// Loads CharLevel with a fallback of 1, fills the gauge and the price, then disables the
    /// button when starPoint is below the price or the cap is reached, showing maxBtn at the cap.
    /// It never sets interactable back to true.
    /// </summary>
    public static int GetCharLv(GameObject gaugeObjs, Button btnObj, Text starPrice)
    {
        charLv = PlayerPrefs.GetInt("CharLevel", 1);
        SetGauge(gaugeObjs, charLv);
        starPrice.text = GetPayChar(charLv).ToString();

        if (starPoint < GetPayChar(charLv) || charLv >= maxCharLevel)
        {
            btnObj.interactable = false;

            if (charLv >= maxCharLevel)
            {
                btnObj.GetComponent<Image>().sprite = maxBtn;
            }
        }

        return charLv;
    }

    public static void SetCharLv(int point)
    {
        charLv = point;
        PlayerPrefs.SetInt("CharLevel", charLv);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds 8% of the base 5 for each charLv: level 1 gives 5.4 and level 9 gives 8.6.
    /// </summary>
    public static float GetJumpValue()
    {
        float resultValue = 5.0f;
        return resultValue + resultValue * 0.08f * charLv;
    }

    /// <summary>
    /// Each level adds 0.8, so level 1 gives 4.8 and level 5 gives 8.0.
    /// </summary>
    public static float GetFlyTimeValue()                                       //총 4초
    {
        float resultValue = 4.0f;
        return resultValue + resultValue * 0.2f * flyTimeLv;  // 4 ~ 8
    }

    /// <summary>
    /// Same flow as GetCharLv, but priced from charLvPay and capped at maxLevel. The timer,
    /// transform and detox getters repeat this flow with their own keys.
    /// </summary>
    public static int GetFlyTimeLv(GameObject gaugeObjs, Button btnObj, Text starPrice)
    {
        flyTimeLv = PlayerPrefs.GetInt("FlyTimeLevel", 1);
        SetGauge(gaugeObjs, flyTimeLv);
        starPrice.text = GetPay(flyTimeLv).ToString();

        if (starPoint < GetPay(flyTimeLv) || flyTimeLv >= maxLevel)
        {
            btnObj.interactable = false;

            if (flyTimeLv >= maxLevel)
            {
                btnObj.GetComponent<Image>().sprite = maxBtn;
            }
        }

        return flyTimeLv;
    }

    public static void SetFlyTimeLv(int point)
    {
        flyTimeLv = point;
        PlayerPrefs.SetInt("FlyTimeLevel", flyTimeLv);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each level adds 1: level 1 gives 6 and level 5 gives 10.
    /// </summary>
    public static float GetTimerValue()
    {
        float resultValue = 5.0f;
        return resultValue + resultValue * 0.2f * timerLv;                  // 5 ~ 10
    }

    public static int GetTimerLv(GameObject gaugeObjs, Button btnObj, Text starPrice)
    {
        timerLv = PlayerPrefs.GetInt("TimerLevel", 1);
        SetGauge(gaugeObjs, timerLv);
        starPrice.text = GetPay(timerLv).ToString();

        if (starPoint < GetPay(timerLv) || timerLv >= maxLevel)
        {
            btnObj.interactable = false;

            if (timerLv >= maxLevel)
            {
                btnObj.GetComponent<Image>().sprite = maxBtn;
            }
        }

        return timerLv;
    }

    public static void SetTimerLv(int point)
    {
        timerLv = point;
        PlayerPrefs.SetInt("TimerLevel", timerLv);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Falls as the level rises: each level takes 0.2 off 4, so level 1 gives 3.8 and level 5 gives
    /// 3.0.
    /// </summary>
    public static float GetTransTimeValue()
    {
        float resultValue = 4.0f;
        return resultValue - resultValue * 0.05f * transTimeLv;
    }

    public static int GetTransTimeLv(GameObject gaugeObjs, Button btnObj, Text starPrice)
    {
        transTimeLv = PlayerPrefs.GetInt("TransTimeLevel", 1);
        SetGauge(gaugeObjs, transTimeLv);
        starPrice.text = GetPay(transTimeLv).ToString();

        if (starPoint < GetPay(transTimeLv) || transTimeLv >= maxLevel)
        {
            btnObj.interactable = false;

            if (transTimeLv >= maxLevel)
            {
                btnObj.GetComponent<Image>().sprite = maxBtn;
            }
        }
        return transTimeLv;
    }

    public static void SetTransTimeLv(int point)
    {
        transTimeLv = point;
        PlayerPrefs.SetInt("TransTimeLevel", transTimeLv);
        PlayerPrefs.Save();
    }



    /// <summary>
    /// Same curve as GetTransTimeValue, driven by detoxTimeLv.
    /// </summary>
    public static float GetDetoxTimeValue()
    {
        float resultValue = 4.0f;
        return resultValue - resultValue * 0.05f * detoxTimeLv;
    }

    public static int GetDetoxTimeLv(GameObject gaugeObjs, Button btnObj, Text starPrice)
    {
        detoxTimeLv = PlayerPrefs.GetInt("DetoxTimeLevel", 1);
        SetGauge(gaugeObjs, detoxTimeLv);
        starPrice.text = GetPay(detoxTimeLv).ToString();

        if (starPoint < GetPay(detoxTimeLv) || detoxTimeLv >= maxLevel)
        {
            btnObj.interactable = false;

            if (detoxTimeLv >= maxLevel)
            {
                btnObj.GetComponent<Image>().sprite = maxBtn;
            }
        }
        return detoxTimeLv;
    }

    public static void SetDetoxTimeLv(int point)
    {
        detoxTimeLv = point;
        PlayerPrefs.SetInt("DetoxTimeLevel", detoxTimeLv);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Colours the first lv children of gaugeObjs with charLvColors and dims children lv up to
    /// maxLevel - 1 to white at alpha 26/255. For lv 3, cells 0 to 2 take the first three colours
    /// and cells 3 and 4 are dimmed. For a charLv of 9, nine cells are coloured and the dimming
    /// loop does nothing, so the gauge needs as many children as the highest level passed in.
    /// </summary>
    private static void SetGauge(GameObject gaugeObjs, int lv)
    {
        if(lv > maxCharLevel)
        {
            lv = maxLevel;
        }

        for (int i = 0; i < lv; i++)
        {
            var transform = gaugeObjs.transform.GetChild(i);

            if (transform == null)
            {
                break;
            }

            var image = transform.GetComponent<Image>();
            if (image == null)
            {
                break;
            }

            image.color = charLvColors[i];
        }

        for (int i = lv; i < maxLevel; i++)
        {
            var transform = gaugeObjs.transform.GetChild(i);

            if (transform == null)
            {
                break;
            }

            var image = transform.GetComponent<Image>();

            image.color = new Color(1, 1, 1, 26 / 255.0f);
        }
    }

    /// <summary>
    /// Holds one colour per gauge cell, nine in all, which matches maxCharLevel; SetGauge gives
    /// cell i the colour at index i.
    /// </summary>
    public static Color[] charLvColors =
    {
        new Color(38 / 255.0f, 12 / 255.0f, 85 / 255.0f, 1),
        new Color(55 / 255.0f, 22 / 255.0f, 78 / 255.0f, 1),
        new Color(78 / 255.0f, 36 / 255.0f, 69 / 255.0f, 1),
        new Color(130 / 255.0f, 67 / 255.0f, 51 / 255.0f, 1),
        new Color(163 / 255.0f, 87 / 255.0f, 46 / 255.0f, 1),
        new Color(188 / 255.0f, 101 / 255.0f, 45 / 255.0f, 1),
        new Color(192 / 255.0f, 104 / 255.0f, 45 / 255.0f, 1),
        new Color(212 / 255.0f, 115 / 255.0f, 46 / 255.0f, 1),
        new Color(234 / 255.0f, 129 / 255.0f, 49 / 255.0f, 1)
    };

    public static void GetPlanetItemObjs(GameObject[] objs)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            GetPlanetItemObj(i, objs[i]);
        }
    }

    /// <summary>
    /// Keys are PlanetItem plus a three-digit index, so item 7 uses PlanetItem007, and any nonzero
    /// value counts as owned. Items that are not owned are hidden. An owned item in 5 to 9 or 25 to
    /// 29 stays visible only while the next index is not owned; if 5, 6 and 7 are owned, only 7
    /// shows. Items 9 and 29 check keys 10 and 30.
    /// </summary>
    public static void GetPlanetItemObj(int i, GameObject obj)
    {
        if (obj == null)
            return;
        string key = "PlanetItem" + i.ToString("000");
        int getValue = PlayerPrefs.GetInt(key, 0);
        if (getValue == 0)
        {
            obj.SetActive(false);
        }
        else
        {
            switch (i)
            {
                case 5: case 6: case 7: case 8: case 9:
                case 25: case 26: case 27: case 28: case 29:
                    string nextKey = "PlanetItem" + (i + 1).ToString("000");
                    int nextValue = PlayerPrefs.GetInt(nextKey, 0);
                    if (nextValue == 0)
                    {
                        obj.SetActive(true);
                    }
                    else
                    {
                        obj.SetActive(false);
                    }
                    break;
                default:
                    obj.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// Uses each array position as both the item index and the price index. objs can therefore hold
    /// at most the 50 entries of planetItemPay, and btns needs at least as many entries as objs.
    /// </summary>
    public static void GetPlanetItemsInfo(GameObject[] objs, Toggle[] btns)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            GetPlanetItemInfo(i, planetItemPay[i], objs[i], btns[i]);
        }
    }

    /// <summary>
    /// Refreshes the five items of group n, indices 5n to 5n + 4; for example, n = 2 covers 10 to
    /// 14. n must stay between 0 and 9.
    /// </summary>
    public static void GetPlanetItemIdxInfo(int n, GameObject[] objs, Toggle[] btns)
    {
        for (int j = 0; j < 5; j++)
        {
            int i = n * 5 + j;
            GetPlanetItemInfo(i, planetItemPay[i], objs[i], btns[i]);
        }
    }

    /// <summary>
    /// Expects btn's child 0 to be a price panel whose own child 0 holds a Text, and btn's child 3
    /// to hold an Image icon. It returns before touching btn when obj is null.
    /// </summary>
    public static void GetPlanetItemInfo(int i, int price, GameObject obj, Toggle btn)
    {
        if (obj == null)
            return;
        string key = "PlanetItem" + i.ToString("000");
        int getValue = PlayerPrefs.GetInt(key, 0);
        if (getValue == 0)
        {
            obj.SetActive(false);
            btn.isOn = false;
            var text = btn.transform.GetChild(0).GetChild(0).GetComponent<Text>();
            btn.transform.GetChild(0).gameObject.SetActive(true);
            text.text = price.ToString();
            // Items within a group of five unlock in order. The first item of a group is always
            // offered, and each later one is offered only once the previous index is owned; for
            // item 12, the key PlanetItem011 decides.
            if (i % 5 == 0)
            {
                btn.interactable = true;
            }
            else
            {
                string beforeKey = "PlanetItem" + (i - 1).ToString("000");
                int beforeValue = PlayerPrefs.GetInt(beforeKey, 0);
                if (beforeValue == 0)
                {
                    btn.interactable = false;
                }
                else
                {
                    btn.interactable = true;
                }
            }
        }
        else
        {
            // For owned items, hides the price panel, greys the icon and applies the same
            // visibility rule as GetPlanetItemObj.
            var text = btn.transform.GetChild(0).GetChild(0).GetComponent<Text>();
            btn.transform.GetChild(0).gameObject.SetActive(false);
            text.text = price.ToString();

            var icon = btn.transform.GetChild(3).GetComponent<Image>();
            icon.color = Color.gray;

            switch (i)
            {
                case 5: case 6: case 7: case 8: case 9:
                case 25: case 26: case 27: case 28: case 29:
                    string nextKey = "PlanetItem" + (i + 1).ToString("000");
                    int nextValue = PlayerPrefs.GetInt(nextKey, 0);
                    if (nextValue == 0)
                    {
                        obj.SetActive(true);
                    }
                    else
                    {
                        obj.SetActive(false);
                    }
                    break;
                default:
                    obj.SetActive(true);
                    break;
            }
            // Owned items get a disabled toggle with a fully transparent disabled colour; with a
            // colour-tint transition, this hides the toggle's target graphic while it is disabled.
            // isOn is cleared in both branches.
            btn.interactable = false;
            ColorBlock colors = btn.colors;
            colors.disabledColor = new Color(0, 0, 0, 0);
            btn.colors = colors;
            btn.isOn = false;
        }
    }

    /// <summary>
    /// Any nonzero value marks item i as owned for the getters above, and 0 clears it.
    /// </summary>
    public static void SetPlanetItemInfo(int i, int value)
    {
        string key = "PlanetItem" + i.ToString("000");
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
