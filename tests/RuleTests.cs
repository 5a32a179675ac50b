// The game's rules that need no scene, through the scripts' own code: saved points, upgrade prices and
// caps, tutorial resume, planet item ownership, stage records, the stage table and rose growth.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : FreshGame
{
    /// <summary>
    /// Makes a new empty object named name under parent and returns its transform, so calls can
    /// nest to build a hierarchy; Unity appends each new child as the last sibling, which is what
    /// the GetChild indices in NewItemButton rely on.
    /// </summary>
    static Transform Child(Transform parent, string name)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        return g.transform;
    }

    /// <summary>
    /// A bare Text on its own object, used as the label a GlobalInfo setter or getter writes its
    /// number into.
    /// </summary>
    static Text NewText() => new GameObject("Text").AddComponent<Text>();

    [Fact]
    public void SavedPointsAreCappedAt9999()
    {
        // Each pair is a setter that stores a point count and shows it in a Text, and the getter
        // that reads it back into another Text; the three seed kinds, roses and stars all go
        // through the same check.
        var points = new (Action<int, Text> set, Func<Text, int> get)[] {
            (GlobalInfo.SetSeed1Point, GlobalInfo.GetSeed1Point), (GlobalInfo.SetSeed2Point, GlobalInfo.GetSeed2Point),
            (GlobalInfo.SetSeed3Point, GlobalInfo.GetSeed3Point), (GlobalInfo.SetRosePoint, GlobalInfo.GetRosePoint),
            (GlobalInfo.SetStarPoint, GlobalInfo.GetStarPoint) };
        // The index is put into every compared tuple so that a failed assertion shows which pair
        // broke.
        for (int i = 0; i < points.Length; i++)
        {
            var (set, get) = points[i];
            // Separate Text objects let the getter's own write be checked apart from the setter's.
            Text shown = NewText(), read = NewText();
            set(10000, shown);
            // Storing 10000 shows "9999" at once and also reads back as 9999, so the cap holds in
            // what is kept and not only on screen.
            Assert.Equal((i, "9999", 9999, "9999"), (i, shown.text, get(read), read.text));
            set(9998, shown);
            // A value under the cap is kept as given, so the cap is a ceiling rather than a fixed
            // value.
            Assert.Equal((i, 9998), (i, get(read)));
        }
    }

    // Saved level key -> the getter and the price it shows at each level from 1 to the cap.
    static readonly Dictionary<string, (Func<GameObject, Button, Text, int> get, int[] prices)> upgrades = new() {
        ["CharLevel"] = (GlobalInfo.GetCharLv, new[] { 1, 17, 35, 60, 85, 115, 150, 200, 250 }),
        ["FlyTimeLevel"] = (GlobalInfo.GetFlyTimeLv, new[] { 6, 18, 45, 80, 117 }),
        ["TimerLevel"] = (GlobalInfo.GetTimerLv, new[] { 6, 18, 45, 80, 117 }),
        ["TransTimeLevel"] = (GlobalInfo.GetTransTimeLv, new[] { 6, 18, 45, 80, 117 }),
        ["DetoxTimeLevel"] = (GlobalInfo.GetDetoxTimeLv, new[] { 6, 18, 45, 80, 117 }),
    };

    [Theory]
    [InlineData("CharLevel")]
    [InlineData("FlyTimeLevel")]
    [InlineData("TimerLevel")]
    [InlineData("TransTimeLevel")]
    [InlineData("DetoxTimeLevel")]
    public void UpgradeButtonNeedsThePriceAndShowsMaxAtTheCap(string key)
    {
        // The length of the price array is the level cap: 9 for the character and 5 for each of
        // the four timer upgrades.
        var (get, prices) = upgrades[key];
        // The sprite is put into GlobalInfo.maxBtn so that the getter has something to place on
        // the button at the cap; it is later compared by reference, not by name.
        var max = GlobalInfo.maxBtn = new Sprite { name = "max" };
        for (int lv = 1; lv <= prices.Length; lv++)
            for (int shortBy = 0; shortBy <= 1; shortBy++)
            {
                // The level is saved under the key before the getter runs, because the getter
                // takes the level from PlayerPrefs rather than from an argument.
                PlayerPrefs.SetInt(key, lv);
                // shortBy 0 gives exactly the price and 1 gives one star less; for FlyTimeLevel at
                // level 2 the price is 18, so 18 stars should leave the button enabled and 17
                // should disable it.
                GlobalInfo.starPoint = prices[lv - 1] - shortBy;
                var gauge = new GameObject("Gauge");
                // Nine Image slots, enough for the longest cap of 9 levels.
                for (int i = 0; i < 9; i++) Child(gauge.transform, "Slot").gameObject.AddComponent<Image>();
                var btn = new GameObject("Buy").AddComponent<Button>();
                var image = btn.gameObject.AddComponent<Image>();
                var price = NewText();
                int got = get(gauge, btn, price);
                // At the cap the price text still shows the last price, but the button stays
                // disabled and shows the max sprite whatever the stars; for CharLevel at 9 even
                // 250 stars do not enable it.
                bool atCap = lv == prices.Length;
                Assert.Equal((lv, shortBy, lv, prices[lv - 1].ToString(), !atCap && shortBy == 0, atCap),
                             (lv, shortBy, got, price.text, btn.interactable, image.sprite == max));
            }
    }

    [Theory]
    [InlineData(15, 16)]
    [InlineData(20, 21)]
    [InlineData(23, 24)]
    [InlineData(22, 22)]
    public void TutorialResumesPastSteps15_20And23(int saved, int resumed)
    {
        // The step is saved and then the field is zeroed, so the value read afterwards can only
        // come from the load; 15, 20 and 23 come back one higher, while 22 comes back unchanged.
        GlobalInfo.tutorialStep = saved;
        GlobalInfo.SetTutorialStep();
        GlobalInfo.tutorialStep = 0;
        GlobalInfo.GetTutorialStep();
        Assert.Equal(resumed, GlobalInfo.tutorialStep);
    }

    // A shop item button as GetPlanetItemInfo reads it: child 0 the price tag holding the price text, child 3 the icon.
    static Toggle NewItemButton()
    {
        var btn = new GameObject("Item").AddComponent<Toggle>();
        Child(Child(btn.transform, "PriceTag"), "Price").gameObject.AddComponent<Text>();
        // A and B only fill child indices 1 and 2, so that Icon lands at index 3, where the
        // owned-item test reads its colour.
        Child(btn.transform, "A");
        Child(btn.transform, "B");
        Child(btn.transform, "Icon").gameObject.AddComponent<Image>();
        // The toggle starts on so the tests can see GetPlanetItemInfo switch it off.
        btn.isOn = true;
        return btn;
    }

    [Theory]
    [InlineData(15, false, true)]   // the first of a row is always buyable
    [InlineData(12, false, false)]  // the others only once the one before is owned
    [InlineData(12, true, true)]
    public void UnownedPlanetItemIsBuyableAfterTheOneBefore(int item, bool beforeOwned, bool buyable)
    {
        // Ownership is written as 1 for the item before, which is what makes item 12 buyable in
        // the third case.
        if (beforeOwned) GlobalInfo.SetPlanetItemInfo(item - 1, 1);
        // New objects start active, so asserting false afterwards shows that both
        // GetPlanetItemInfo and GetPlanetItemObj hid them for an unowned item.
        GameObject obj = new GameObject("Planet item"), plain = new GameObject("Planet item");
        var btn = NewItemButton();
        // 14 is the price that is passed in; the test expects it as the text inside the price tag.
        GlobalInfo.GetPlanetItemInfo(item, 14, obj, btn);
        GlobalInfo.GetPlanetItemObj(item, plain);
        var tag = btn.transform.GetChild(0);
        Assert.Equal((false, false, false, true, "14", buyable),
                     (obj.activeSelf, plain.activeSelf, btn.isOn, tag.gameObject.activeSelf, tag.GetChild(0).GetComponent<Text>().text, btn.interactable));
    }

    [Theory]
    [InlineData(12, true, true)]    // outside the runs an owned item always shows
    [InlineData(6, false, true)]    // in the runs 5-9 and 25-29 it shows while the next is unowned
    [InlineData(6, true, false)]
    [InlineData(26, true, false)]
    public void OwnedPlanetItemHidesWhenTheNextOfItsRunIsOwned(int item, bool nextOwned, bool shown)
    {
        // Owning item 6 and then 7 hides item 6, since both lie in the run 5-9; owning 12 and 13
        // leaves 12 shown.
        GlobalInfo.SetPlanetItemInfo(item, 1);
        if (nextOwned) GlobalInfo.SetPlanetItemInfo(item + 1, 1);
        GameObject obj = new GameObject("Planet item"), plain = new GameObject("Planet item");
        var btn = NewItemButton();
        GlobalInfo.GetPlanetItemInfo(item, 14, obj, btn);
        GlobalInfo.GetPlanetItemObj(item, plain);
        // An owned item's button is switched off with its price tag hidden, its icon grey and a
        // disabled colour whose alpha is 0, whether or not the item itself still shows.
        Assert.Equal((shown, shown, false, false, false, Color.gray, 0f),
                     (obj.activeSelf, plain.activeSelf, btn.isOn, btn.transform.GetChild(0).gameObject.activeSelf,
                      btn.interactable, btn.transform.GetChild(3).GetComponent<Image>().color, btn.colors.disabledColor.a));
    }

    [Fact]
    public void StageRecordOnlyRises()
    {
        // With map 2 the record lives at index 2 of stageCurrentLv and under the key
        // StageCurrentLv2.
        GlobalInfo.mapID = 2;
        // Each clear loads the record, saves it and loads it again, so the returned value is what
        // was actually stored; clears of 5, 3 and 6 give 5, then 5 again because 3 is lower, then
        // 6.
        int Clear(int lv)
        {
            GlobalInfo.mapLv = lv;
            GlobalInfo.GetStageCurrentLv();
            GlobalInfo.SetStageCurrentLv();
            GlobalInfo.GetStageCurrentLv();
            return GlobalInfo.stageCurrentLv[2];
        }
        Assert.Equal(new[] { 5, 5, 6 }, new[] { Clear(5), Clear(3), Clear(6) });
        // Only map 2's entry moves; the other three stay 0.
        Assert.Equal(new[] { 0, 0, 6, 0 }, GlobalInfo.stageCurrentLv);
        // With no load between the two saves, clearing 8 and then 7 still leaves 8 both in memory
        // and in PlayerPrefs.
        GlobalInfo.mapLv = 8;                                         // two clears with no reload between them
        GlobalInfo.SetStageCurrentLv();
        GlobalInfo.mapLv = 7;
        GlobalInfo.SetStageCurrentLv();
        Assert.Equal((8, 8), (GlobalInfo.stageCurrentLv[2], PlayerPrefs.GetInt("StageCurrentLv2", 0)));
    }

    [Fact]
    public void StageTableHoldsEachMapsLevels()
    {
        // Ten StageInfo fields, each read as a float so that one list holds both counts and sizes.
        var fields = new (string name, Func<StageInfo, float> get)[] {
            ("ground", s => s.groundSize), ("fox", s => s.numFox), ("speed", s => s.foxSpeed), ("time", s => s.timeLimit),
            ("star", s => s.numStar), ("tree", s => s.numTree), ("snake", s => s.numSnake), ("cut", s => s.numCutTree),
            ("leaf", s => s.numLeaf), ("hurdle", s => s.numHurdle) };
        // One line per map and field, listing levels 1 to 10 in order.
        var rows = from map in Enumerable.Range(1, 3)
                   from f in fields
                   let values = Enumerable.Range(1, 10).Select(lv => f.get(StageList.Instance.GetStageInfo(map, lv))).ToList()
                   where values.Any(v => v != 0)   // fields a map does not use stay 0
                   select map + " " + f.name + ": " + string.Join(" ", values.Select(v => v.ToString(CultureInfo.InvariantCulture)));
        // Map 1 alone has trees and snakes, map 2 alone cut trees and leaves, and map 3 alone
        // hurdles; on map 3 the star count rises almost every level.
        Assert.Equal(new[] {
            "1 ground: 27.5 27.5 27.5 50 50 50 101 101 101 101",
            "1 fox: 1 1 1 1 1 1 1 1 1 1",
            "1 speed: 15 15 20 20 24 24 27 27 30 30",
            "1 time: 90.9 90.9 60.9 60.9 60.9 60.9 60.9 60.9 60.9 60.9",
            "1 star: 5 5 5 10 10 10 30 30 30 30",
            "1 tree: 0 5 10 20 25 30 40 44 48 52",
            "1 snake: 0 0 0 0 2 3 6 7 8 9",
            "2 ground: 24.7 24.7 24.7 50 50 50 74 74 74 74",
            "2 fox: 1 1 1 1 1 1 1 1 1 1",
            "2 speed: 15 15 15 15 15 15 15 15 15 15",
            "2 time: 90.9 90.9 90.9 90.9 90.9 90.9 90.9 90.9 90.9 90.9",
            "2 star: 5 5 5 10 10 10 30 30 30 30",
            "2 cut: 10 10 10 50 50 50 100 100 100 100",
            "2 leaf: 10 10 10 50 50 50 100 100 100 100",
            "3 ground: 24.7 24.7 29.6 39.5 50 50 50 50 50 50",
            "3 fox: 1 1 1 1 1 1 1 1 1 1",
            "3 speed: 15 15 15 15 15 15 15 15 15 15",
            "3 time: 120.9 120.9 120.9 120.9 120.9 120.9 90.9 90.9 90.9 90.9",
            "3 star: 5 5 6 8 10 11 12 13 14 15",
            "3 hurdle: 0 0 3 4 5 6 7 7 8 9",
        }, rows);
    }

    /// <summary>
    /// Map 3 at level 5 returns 24.7, level 1's ground in the table rather than its own 50; map 1
    /// at level 7 returns its own 101.
    /// </summary>
    [Theory]
    [InlineData(3, 5, 24.7f)]   // map 3 always plays on level 1's ground
    [InlineData(1, 7, 101f)]    // the others on their level's
    public void GroundSizeOfMap3IsAlwaysLevel1s(int map, int lv, float size)
        => Assert.Equal(size, StageList.Instance.GetGroundSize(map, lv));

    [Fact]
    public void RosePlotGoesLockedEmptyGrowingGrown()
    {
        // Slots 0 and 1 of planet 1 are loaded into two roses from a save that holds none yet.
        Rose first = new Rose(), rose = new Rose();
        GlobalInfo.GetRosePlanetInfo(1, 0, first);
        GlobalInfo.GetRosePlanetInfo(1, 1, rose);
        Assert.Equal((0, -1), (first.GetRose(), rose.GetRose()));   // a fresh save: slot 0 open and empty, the rest locked
        rose.Unlock();
        Assert.Equal(0, rose.GetRose());
        rose.PlantRose(2);                                            // type 2 grows for 6000 tenths of a second
        // Moving plantTime back makes time seem to have passed: 5990 of the 6000 tenths, so the
        // rose is still growing.
        rose.plantTime -= 5990;
        Assert.Equal(1, rose.GetRose());
        rose.plantTime -= 10;
        Assert.Equal(3, rose.GetRose());                              // grown: the code gives 3 (golden) at once, never 2
        // After a save and a reload the type and the grown state both come back.
        GlobalInfo.SetRosePlanetInfo(1, 1, rose);
        var loaded = new Rose();
        GlobalInfo.GetRosePlanetInfo(1, 1, loaded);
        Assert.Equal((2, 3), (loaded.roseType, loaded.GetRose()));
    }
}
