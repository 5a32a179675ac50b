/*
 * Holds one garden slot's lock flag, planted type and planting time, and derives its growth state
 * and countdowns by comparing the current clock against GlobalInfo.requiredTime for its type.
 */
using System;
using UnityEngine;

public class Rose
{
    public int roseType;
    public bool isLock;
    public bool isExist;
    public int plantTime;
    /// <summary>
    /// Length of the window after full growth, in GetTime units of a tenth of a second, so 12.8
    /// seconds.
    /// </summary>
    private int goldenTime = 128;
    private int rectYSize = 56;

    public Rose()
    {
        isExist = false;
    }

    public int GetRequiredTime()
    {
        return GlobalInfo.requiredTime[roseType];
    }

    public int GetRoseCnt()
    {
        return GlobalInfo.roseCnt[roseType];
    }

    public void Unlock()
    {
        isExist = false;
        isLock = false;
    }

    public void PlantRose(int type)
    {
        roseType = type;
        plantTime = GetTime();
        isExist = true;
    }
    
    // -1  : Locked
    // 0   : Empty
    // 1   : Seed-Growing
    // 2   : Grown
    // 3   : Grown Golden
    public int GetRose()
    {
        if (isLock)
        {
            return -1;
        }

        if (!isExist)
        {
            return 0;
        }

        // now time - plant time 
        int t = GetTime() - plantTime;
        if (t < GlobalInfo.requiredTime[roseType])
        {
            return 1;
        }
        else if (t < GlobalInfo.requiredTime[roseType] + goldenTime)
        {
            return 3;
        }
        else
        {
            return 3;
        }
    }

    public int GetRemainingTime(RectTransform maskTr = null)
    {
        int t = GetTime() - plantTime;
        // Example: requiredTime 600 with 150 elapsed gives 450, and a mask height of 56 * 450 /
        // 600 = 42.
        int ret = GlobalInfo.requiredTime[roseType] - t;
        if (maskTr != null)
        {
            maskTr.sizeDelta = new Vector2(rectYSize, rectYSize * ((float)ret / GlobalInfo.requiredTime[roseType]));
        }

        return ret;
    }

    public int GetRemainingTimeWithGoldenTime(RectTransform maskTr)
    {
        // Time spent past full growth; the mask shrinks from full height as the golden window runs
        // out.
        int t = GetTime() - plantTime - GlobalInfo.requiredTime[roseType];
        int ret = goldenTime - t;
        maskTr.sizeDelta = new Vector2(rectYSize, rectYSize * ((float)ret / goldenTime));

        return ret;
    }

    private int GetTime()
    {
        // DateTime ticks are 100 ns, so dividing by 1,000,000 counts tenths of a second.
        return (int)(DateTime.Now.Ticks / 1000000L);
    }
}
