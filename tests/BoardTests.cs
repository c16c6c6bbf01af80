// The board, boxes, merging, earning, levels and the shop through the example program, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test writes a save folder with Play.Data, edited through its lambda, and runs the game on
/// it with Play.Run and a script of semicolon-separated steps: press a button path, tap, down or up
/// on a ground, drag from one ground to another, wait seconds, show the screen, quit. The printed
/// text is then searched; running the same folder again starts from what the earlier run saved.
/// </summary>
public class BoardTests
{
    // Building names by 1-based level (Localiztion.json).
    static readonly string[] Names = { "", "Tent", "Hut", "Cabin", "Cottage", "Farmhouse", "Bungalow", "Villa", "Townhouse", "Bakery", "Cafe",
        "Library", "School", "Clinic", "Market", "Post Office", "Fire Station", "Bank", "Hotel", "Museum", "Theater", "Town Hall", "Hospital",
        "Mall", "Stadium", "Office Block", "Tower", "Train Station", "Harbor", "Factory", "Power Plant", "Airport", "University", "Skyscraper",
        "Castle", "Palace", "Cathedral", "Observatory", "Space Port", "Sky City", "Star Tower" };

    /// <summary>The screens the output's shows printed, in order.</summary>
    static string[] Shows(string output) => ("\n" + output).Split("\nHUD: ").Skip(1).ToArray();

    /// <summary>
    /// Gives the first line of a screen starting with the prefix, trailing spaces trimmed, or an
    /// empty string when no line does; a list with nothing in it, such as no sounds played, comes
    /// back as the bare prefix.
    /// </summary>
    static string Line(string show, string prefix) => show.Split('\n').FirstOrDefault(l => l.StartsWith(prefix))?.TrimEnd() ?? "";

    /// <summary>The 1-based building level the slot popup names.</summary>
    static int SlotLevel(string show) => Array.IndexOf(Names, Regex.Match(show, "PopupSlotBox: TextBuildingName=([^|\n]+?)( \\||\n)").Groups[1].Value);

    /// <summary>
    /// Collects building levels from a Grounds line in ground order, skipping boxes and empty
    /// grounds: "0 building 3, 1 box Common 2, 2 building 1" gives 3 and 1.
    /// </summary>
    static int[] BuildingLevels(string grounds) => Regex.Matches(grounds, @"building (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();

    [Fact]
    public void Launch()
    {
        var fresh = Play.Run(Play.Data(), "show");
        Assert.Contains("Popup PopupTutorial: TextTutorial=Welcome! Tap Next to get your first box.", fresh);
        Assert.Equal("HUD:", Play.Last(fresh, "HUD:"));
        Assert.Equal("Buttons:", Play.Last(fresh, "Buttons:"));
        Assert.DoesNotContain("Spawn:", fresh);
        Assert.Contains("Music: Stage1 loop", fresh);
        // Six grounds at level 1; across these tests the count is the level plus five: 8 at level
        // 3, 10 at level 5, 33 at level 28 and 34 at level 29.
        Assert.Equal("Grounds: 0 empty, 1 empty, 2 empty, 3 empty, 4 empty, 5 empty", Play.Last(fresh, "Grounds:"));

        // Level 5: 10 grounds and its framing; a saved box below the lowest building level is raised to it.
        var saved = Play.Run(Play.Data(s => { s.Level = 5; s.Money = 1234; s.NowMinBuilidngLevel = 1; s.NowMaxBuildingLevel = 5; s.PlaneState = Play.Grounds("b3", "c1", "g2", "G3"); }), "show");
        // In Play.Grounds a code's letter picks the content, b a building, c a Common box, g a
        // NormalGift box and G a BigGift box, and its number the 1-based level; c1 shows as Common
        // 2 because NowMinBuilidngLevel 1 makes building 2 the lowest.
        Assert.Equal("Grounds: 0 building 3, 1 box Common 2, 2 box NormalGift 2, 3 box BigGift 3, 4 empty, 5 empty, 6 empty, 7 empty, 8 empty, 9 empty", Play.Last(saved, "Grounds:"));
        Assert.Equal("Camera: size 14.6, grounds at (0.0, 4.5)", Play.Last(saved, "Camera:"));
        // Money 1234 prints as 1.23K through the three-digit format checked in UnitAndTimeStrings,
        // and level 5 needs 125 exp.
        Assert.Equal("HUD: TextLevel=5 | TextExp=0/125 | TextMoney=1.23K | TextMoneyEarn=4.00", Play.Last(saved, "HUD:"));
        Assert.Equal("Spawn: TimerRectTransform/TextSpawnTime=10", Play.Last(saved, "Spawn:"));
        Assert.DoesNotContain("Popup ", saved);
    }

    [Fact]
    public void Tutorial()
    {
        var data = Play.Data();
        // Screens land in s in show order: s[0] after Next, s[1] and s[2] after the first and
        // second GameObjectDown press, s[3] after the merge of grounds 1 and 2, s[4] after the
        // new-building popup's OK and s[5] after the third GameObjectDown press.
        var s = Shows(Play.Run(data, "press PopupTutorial/ButtonNext;wait 1;show;press GameObjectDown;wait 1;show;press GameObjectDown;wait 1;show;" +
            "drag 1 2;wait 1;show;press PopupNewBuilding/ButtonOK;show;press GameObjectDown;show;quit"));
        Assert.Contains("TextTutorial=Tap the box to open it.", s[0]);
        Assert.Contains("Grounds: 0 empty, 1 box Common 1, 2 empty", s[0]);
        Assert.Contains("TextTutorial=Tap this box to open it too.", s[1]);
        Assert.Contains("Grounds: 0 empty, 1 building 1, 2 box Common 1, 3 empty", s[1]);
        Assert.Contains("TextTutorial=Drag one building onto the other to fuse them!", s[2]);
        Assert.Contains("Grounds: 0 empty, 1 building 1, 2 building 1, 3 empty", s[2]);
        Assert.Contains("Popup PopupNewBuilding: TextBuildingName=Hut", s[3]);
        Assert.Contains("Grounds: 0 empty, 1 empty, 2 building 2, 3 empty", s[3]);
        Assert.Contains("TextTutorial=Tap the box button to get more boxes.", s[4]);
        Assert.Contains("Spawn: TimerRectTransform/TextSpawnTime=", s[4]);
        Assert.StartsWith("\n", s[4]); // HUD still hidden
        // Merging two tents earned 1 of level 1's 5 exp; merge exp in these tests is the merged
        // pair's level plus two per prestige (1 + 8 with four prestiges, 4 + 2 with one).
        Assert.StartsWith("TextLevel=1 | TextExp=1/5", s[5]);
        Assert.DoesNotContain("Popup ", s[5]);
        Assert.Contains("Buttons: ButtonOption ButtonShop ButtonAchievement ButtonDoubleMoney ButtonUpgradeBox", s[5]);

        // Finished: the next launch restores the board without the tutorial.
        var again = Play.Run(data, "show");
        // Same folder as above, so this run loads what the quit saved.
        Assert.DoesNotContain("PopupTutorial", again);
        Assert.Contains("Grounds: 0 empty, 1 empty, 2 building 2, 3 empty", again);
    }

    [Fact]
    public void QuittingTheTutorialWipesTheSave()
    {
        var data = Play.Data();
        // The quit comes after the first box is tapped, before the tutorial's merge; the checks
        // below expect none of that progress on disk or at the next launch.
        Play.Run(data, "press PopupTutorial/ButtonNext;wait 1;press GameObjectDown;wait 1;quit");
        Assert.False(File.Exists(Path.Combine(data, "PlayerSave.dat")));
        var again = Play.Run(data, "show");
        Assert.Contains("TextTutorial=Welcome! Tap Next to get your first box.", again);
        Assert.Equal("Grounds: 0 empty, 1 empty, 2 empty, 3 empty, 4 empty, 5 empty", Play.Last(again, "Grounds:"));
    }

    [Fact]
    public void SpawnButton()
    {
        // The timer starts at 10 and reads 7 after 3 s; the two taps, on the HUD button and on
        // GameObjectSpawnBox, each take a second off (7 to 5) with a TapBox sound, and the 5 s
        // left run out inside the 5.5 s wait, so a box lands on the first empty ground and the
        // timer restarts at 10.
        var s = Shows(Play.Run(Play.Data(s => s.PlaneState = Play.Grounds("b1")),
            "show;wait 3;show;press ButtonSpawnBox;press GameObjectSpawnBox/ButtonSpawnBox;show;wait 5.5;show"));
        Assert.Contains("Spawn: TimerRectTransform/TextSpawnTime=10", s[0]);
        Assert.Contains("Spawn: TimerRectTransform/TextSpawnTime=7", s[1]);
        Assert.Contains("Spawn: TimerRectTransform/TextSpawnTime=5", s[2]);
        Assert.Contains("Sounds: TapBox TapBox", s[2]);
        Assert.Contains("Grounds: 0 building 1, 1 empty", s[2]);
        Assert.Contains("Grounds: 0 building 1, 1 box Common 1, 2 empty", s[3]);
        Assert.Contains("Spawn: TimerRectTransform/TextSpawnTime=10", s[3]);
    }

    [Fact]
    public void SpawnStopsWhenFullAndResumesWhenAGroundEmpties()
    {
        // Five of six grounds are filled and SpawnBoxTime is 2, so the box spawned at 2 s fills
        // ground 5 and the Full notice replaces the timer; merging the tents on 0 and 1 frees
        // ground 0, the timer returns at 2 and the box 2.5 s later fills it again.
        var s = Shows(Play.Run(Play.Data(s => { s.SpawnBoxTime = 2; s.NowMaxBuildingLevel = 4; s.PlaneState = Play.Grounds("b1", "b1", "b2", "b3", "b4", ""); }),
            "wait 2.5;show;press ButtonSpawnBox;wait 3;show;drag 0 1;show;wait 2.5;show"));
        Assert.Contains("Spawn: FullRectTransform/TextFull=Full", s[0]);
        Assert.Contains("5 box Common 1", s[0]);
        // Full: taps do nothing, the notice stays.
        Assert.Contains("Spawn: FullRectTransform/TextFull=Full", s[1]);
        Assert.Equal("Sounds:", Line(s[1], "Sounds:"));
        Assert.Contains("Spawn: TimerRectTransform/TextSpawnTime=2", s[2]);
        Assert.Contains("Grounds: 0 empty, 1 building 2", s[2]);
        Assert.Contains("Grounds: 0 box Common 1, 1 building 2", s[3]);
        Assert.Contains("Spawn: FullRectTransform/TextFull=Full", s[3]);
    }

    [Fact]
    public void CommonBoxOpensIntoItsBuilding_NotWhileAPopupIsOpen()
    {
        // ButtonOption opens a popup, so the first tap is ignored; ButtonX closes it with the
        // Buttons sound and the second tap opens the box. Opening gives no exp, leaving the bar at
        // 0/5.
        var s = Shows(Play.Run(Play.Data(s => { s.NowMaxBuildingLevel = 3; s.PlaneState = Play.Grounds("c3"); }),
            "press ButtonOption;tap 0;show;press PopupOption/ButtonX;tap 0;show"));
        Assert.Contains("Grounds: 0 box Common 3, 1 empty", s[0]);
        Assert.DoesNotContain("OpenBox", s[0]);
        Assert.Equal("Effects:", Line(s[0], "Effects:"));
        Assert.Contains("Grounds: 0 building 3, 1 empty", s[1]);
        Assert.Contains("Sounds: Buttons OpenBox", s[1]);
        Assert.Equal("Effects: ParticleOpenBox", Line(s[1], "Effects:"));
        Assert.StartsWith("TextLevel=1 | TextExp=0/5 | TextMoney=0.00 | TextMoneyEarn=4.00", s[1]);
    }

    [Fact]
    public void GiftBox()
    {
        // Top building 8: the first spin gives one or two above the lowest building.
        var s = Shows(Play.Run(Play.Data(s => { s.NowMaxBuildingLevel = 8; s.PlaneState = Play.Grounds("g1"); }),
            "tap 0;show;press PopupSlotBox/ButtonX;wait 2;show;press PopupSlotBox/ButtonUpgrade;wait 2;show;press PopupSlotBox/ButtonX;show;wait 1;show"));
        // Screens: s[0] just after the tap, s[1] 2 s after X pressed mid-spin, s[2] 2 s after the
        // upgrade, s[3] after X closes the popup, s[4] a second later.
        Assert.Contains("Popup PopupSlotBox: TextBuildingName=Spinning...", s[0]);
        Assert.Contains("Sounds: SpinStart", s[0]);
        var first = SlotLevel(s[1]);
        Assert.InRange(first, 2, 3);
        Assert.Contains("box NormalGift 1", s[1]); // X does nothing while spinning
        Assert.Contains("TextAsk=Watch a video to upgrade this building?", s[1]);
        var upgraded = SlotLevel(s[2]);
        Assert.InRange(upgraded - first, 1, 2);
        Assert.DoesNotContain("TextAsk=", s[2]); // one upgrade only
        Assert.DoesNotContain("Popup ", s[3]);
        Assert.Contains($"Grounds: 0 building {upgraded}, 1 empty", s[3]);
        Assert.Contains("Sounds: Buttons OpenBox", s[3]);
        Assert.StartsWith($"TextLevel=1 | TextExp={upgraded - 1}/5", s[4]); // the exp arrives after its flight
    }

    [Fact]
    public void GiftBoxLevelsFollowTheBandsAndStayWithinTheBuildings()
    {
        // Top building 1: a big gift draws from an inverted range (building 0 to 3), raised to building 1.
        var low = Play.Run(Play.Data(s => { s.Level = 5; s.PlaneState = Play.Grounds(Enumerable.Repeat("G1", 10).ToArray()); }),
            string.Concat(Enumerable.Range(0, 10).Select(i => $"tap {i};wait 1.8;press PopupSlotBox/ButtonX;")) + "show");
        // The 1.8 s wait lets each spin stop before X, which does nothing mid-spin; a spin still
        // running would leave its box and fewer than ten levels would be found.
        var levels = BuildingLevels(Play.Last(low, "Grounds:"));
        Assert.Equal(10, levels.Length);
        Assert.All(levels, l => Assert.InRange(l, 1, 3));

        // Top building 40, lowest 31: 8 to 15 above the lowest, cut at building 40, and the upgrade stays there too.
        var high = Shows(Play.Run(Play.Data(s => { s.Level = 5; s.NowMinBuilidngLevel = 30; s.NowMaxBuildingLevel = 40; s.PlaneState = Play.Grounds("g31", "g31"); }),
            "tap 0;wait 1.8;show;press PopupSlotBox/ButtonUpgrade;wait 1.8;show;press PopupSlotBox/ButtonX;" +
            "tap 1;wait 1.8;press PopupSlotBox/ButtonUpgrade;wait 1.8;press PopupSlotBox/ButtonX;drag 0 1;show"));
        // The least first spin is 31 + 8 = 39, so the cut at 40 leaves 39 or 40.
        Assert.InRange(SlotLevel(high[0]), 39, 40);
        // From 39 the upgrade's one or two more reach 40, and from 40 it stays; ground 1 goes
        // through the same steps, so both grounds hold building 40 before the drag.
        Assert.Equal(40, SlotLevel(high[1]));
        // Two top buildings swap instead of merging past the last one.
        Assert.Contains("Grounds: 0 building 40, 1 building 40, 2 empty", high[2]);
        Assert.DoesNotContain("FuseBuilding", high[2]);
    }

    [Fact]
    public void Merge()
    {
        // Screens: s[0] after down 0; s[1] after up 0, the shop press and drag 2 3; s[2] after
        // drags 3 4 and 4 0; s[3] after the merge drag 1 4 and a second; s[4] after the ignored
        // tap and drag and the OK; s[5] after the shop tips' button.
        var s = Shows(Play.Run(Play.Data(s => { s.Level = 2; s.NowMaxBuildingLevel = 4; s.PlaneState = Play.Grounds("b4", "b4", "b2", "c1"); }),
            "down 0;show;up 0;press ButtonShop;drag 2 3;show;drag 3 4;drag 4 0;show;drag 1 4;wait 1;show;tap 2;drag 0 5;press PopupNewBuilding/ButtonOK;show;press PopupShopTips/ButtonShop;show"));
        // Pressing a building marks the grounds of its equal buildings; lifting the finger clears them.
        Assert.Contains("Grounds: 0 building 4, 1 building 4 marked, 2 building 2, 3 box Common 1, 4 empty", s[0]);
        Assert.DoesNotContain("marked", s[1]);
        // The shop stays locked below building 5. Onto a box: the box moves over; onto an empty ground: the
        // building moves; onto another level: they swap.
        Assert.DoesNotContain("Popup ", s[1]);
        Assert.Contains("Grounds: 0 building 4, 1 building 4, 2 box Common 1, 3 building 2, 4 empty", s[1]);
        Assert.Contains("Grounds: 0 building 2, 1 building 4, 2 box Common 1, 3 empty, 4 building 4, 5 empty", s[2]);
        // The moves leave the earning at 20.0 for two building 4s and a building 2; with 21.0
        // below being 19 + 2, building 2 earns 2 and each building 4 earns 9.
        Assert.StartsWith("TextLevel=2 | TextExp=0/20 | TextMoney=0.00 | TextMoneyEarn=20.0", s[2]);
        // Equal: building 5 with 4 exp and the earning recounted (19 + 2), first reached.
        Assert.Contains("Grounds: 0 building 2, 1 empty, 2 box Common 1, 3 empty, 4 building 5, 5 empty", s[3]);
        Assert.StartsWith("TextLevel=2 | TextExp=4/20 | TextMoney=0.00 | TextMoneyEarn=21.0", s[3]);
        Assert.Contains("Popup PopupNewBuilding: TextBuildingName=Farmhouse", s[3]);
        Assert.Contains("Sounds: FuseBuilding NewBuilding", s[3]);
        Assert.Equal("Effects: FuseLight", Line(s[3], "Effects:"));
        Assert.Contains("RectTransformExclamationShop", s[3]);
        // While the popup is open taps and drags do nothing; its OK shows the shop tips, which open the shop.
        Assert.Contains("Grounds: 0 building 2, 1 empty, 2 box Common 1, 3 empty, 4 building 5, 5 empty", s[4]);
        Assert.Contains("Popup PopupShopTips", s[4]);
        Assert.DoesNotContain("PopupNewBuilding", s[4]);
        // Shop row n sells building n + 1, so row 1 is the Hut, building 2.
        Assert.Contains("ScrollViewContent/1/TextBuidlingName=Hut | ScrollViewContent/1/TextCost=240 | ScrollViewContent/2/TextBuidlingName=?????", s[5]);
    }

    [Fact]
    public void Earning()
    {
        // Buildings 1 and 5, double money and one prestige: (3 x 1 + 3 x 19) x 2 x 1.2 = 144 every 3 s.
        var s = Shows(Play.Run(Play.Data(s => { s.Level = 5; s.Prestige = 1; s.NowMaxBuildingLevel = 5; s.PlaneState = Play.Grounds("b1", "b5"); }, doubleMoney: 100),
            "show;wait 3.1;show;wait 3;show"));
        // The shown earning 24.0 is (1 + 19) x 1.2: the prestige counts in it, the double money
        // does not.
        Assert.StartsWith("TextLevel=5 | TextExp=0/125 | TextMoney=0.00 | TextMoneyEarn=24.0", s[0]);
        Assert.StartsWith("TextLevel=5 | TextExp=0/125 | TextMoney=144 | TextMoneyEarn=24.0", s[1]);
        // Each coin is one building's payment: 3 x 1 x 2 x 1.2 = 7.20 for building 1 and 3 x 19 x
        // 2 x 1.2 = 136.8 for building 5, printed 136 since values from 100 to 999 drop their
        // decimals.
        Assert.Equal(("Coins:", "Coins: +7.20 +136"), (Line(s[0], "Coins:"), Line(s[1], "Coins:"))); // a coin for each payment
        Assert.StartsWith("TextLevel=5 | TextExp=0/125 | TextMoney=288 | TextMoneyEarn=24.0", s[2]);
    }

    [Fact]
    public void LevelUp()
    {
        // Level 28 with four prestiges, the gift counting (the shop mark hidden): merging two tents gives 1 + 8 exp, reaching level 29's need.
        var s = Shows(Play.Run(Play.Data(s => { s.Level = 28; s.Prestige = 4; s.Exp = 3911; s.FreeGiftBoxTime = 5000; s.NowMaxBuildingLevel = 2; s.PlaneState = Play.Grounds("b1", "b1"); }),
            "show;drag 0 1;wait 1;show;press PopupNewLand/CloseButton;show"));
        Assert.Contains("Camera: size 40.8, grounds at (0.0, 20.2)", s[0]);
        // 33 grounds, 0 to 32, at level 28: the level plus five.
        Assert.EndsWith("32 empty", Line(s[0], "Grounds:"));
        Assert.DoesNotContain("ExclamationShop", Line(s[0], "Marks:"));
        // Exp needs in these tests fit 5 x level squared (5, 20, 45, 125, 3125, 4205 at levels 1,
        // 2, 3, 5, 25, 29); level 28 needs 3920, exactly 3911 + 9, so the merge levels up with
        // nothing left over.
        Assert.StartsWith("TextLevel=29 | TextExp=0/4205", s[1]);
        Assert.EndsWith("32 empty, 33 empty", Line(s[1], "Grounds:"));
        Assert.Contains("Camera: size 44.6, grounds at (0.0, 22.", s[1]);
        Assert.Contains("Popup PopupNewLand", s[1]);
        Assert.Contains("Sounds: FuseBuilding NewGround Confetti", s[1]);
        Assert.Equal("Effects: FuseLight Confetti", Line(s[1], "Effects:"));
        Assert.Contains("RectTransformExclamationShop", Line(s[1], "Marks:")); // the shop alert, on the HUD
        Assert.Contains("Popup PopupPrestigeAsk", s[2]);
        Assert.DoesNotContain("PopupNewLand", s[2]);
    }

    [Fact]
    public void LevelUpKeepsTheRestAndAsksForPrestigeOnlyAtItsLevel()
    {
        // One prestige: level 25 asks nothing, and building 5 shows no shop tips; merging fours gives 4 + 2 exp.
        var s = Shows(Play.Run(Play.Data(s => { s.Level = 24; s.Prestige = 1; s.Exp = 2875; s.NowMaxBuildingLevel = 4; s.PlaneState = Play.Grounds("b4", "b4"); }),
            "drag 0 1;wait 1;show;press PopupNewBuilding/ButtonOK;press PopupNewLand/CloseButton;show"));
        // Level 24 needs 5 x 24 x 24 = 2880; 2875 + 6 = 2881, so level 25 starts with the 1 left
        // over.
        Assert.StartsWith("TextLevel=25 | TextExp=1/3125", s[0]);
        Assert.Contains("Popup PopupNewBuilding: TextBuildingName=Farmhouse", s[0]);
        Assert.Contains("Popup PopupNewLand", s[0]);
        Assert.DoesNotContain("Popup ", s[1]);
    }

    [Fact]
    public void Shop()
    {
        var s = Shows(Play.Run(Play.Data(s => { s.Level = 3; s.Money = 530; s.NowMaxBuildingLevel = 5; s.PlaneState = Play.Grounds("c1"); }),
            "press ButtonShop;show;press PopupShop/ScrollViewContent/1/ButtonBuy;show;press PopupShop/ScrollViewContent/1/ButtonBuy;show;" +
            "press PopupShop/ScrollViewContent/1/ButtonBuy;show;press ButtonGift;show;wait 1;show"));
        Assert.Contains("ScrollViewContent/1/TextBuidlingName=Hut | ScrollViewContent/1/TextCost=240 | ScrollViewContent/2/TextBuidlingName=????? | ScrollViewContent/2/TextCost=480", s[0]);
        Assert.Contains("ScrollViewContent/33/TextCost=5.16T", s[0]); // building 34, the last row
        Assert.DoesNotContain("ScrollViewContent/34/", s[0]);
        Assert.Contains("TextTime=Free!", s[0]);
        // Each buy: the price off the money, a box of building 2 on the first empty ground, the price up 13%.
        Assert.StartsWith("TextLevel=3 | TextExp=0/45 | TextMoney=290", s[1]);
        Assert.Contains("Grounds: 0 box Common 1, 1 box Common 2, 2 empty", s[1]);
        Assert.Contains("ScrollViewContent/1/TextCost=271 ", s[1]);
        Assert.Contains("Sounds: ShopButtons", s[1]);
        Assert.StartsWith("TextLevel=3 | TextExp=0/45 | TextMoney=18.8", s[2]);
        Assert.Contains("Grounds: 0 box Common 1, 1 box Common 2, 2 box Common 2, 3 empty", s[2]);
        Assert.Contains("ScrollViewContent/1/TextCost=306 ", s[2]);
        // Too little money: nothing happens.
        Assert.StartsWith("TextLevel=3 | TextExp=0/45 | TextMoney=18.8", s[3]);
        Assert.Contains("2 box Common 2, 3 empty", s[3]);
        // The free gift: a big gift box and two hours to wait.
        Assert.Contains("2 box Common 2, 3 box BigGift 1, 4 empty", s[4]);
        Assert.Contains("TextTime=2:00:00", s[4]);
        Assert.Contains("TextTime=1:59:59", s[5]);
    }

    [Fact]
    public void ShopOnFullGroundsAndTheGiftBelowLevel3()
    {
        // Two earlier buys: 240 x 1.13 x 1.13. Full grounds: neither a buy nor the gift takes anything.
        var full = Shows(Play.Run(Play.Data(s => { s.Level = 3; s.Money = 1000; s.NowMaxBuildingLevel = 5; s.BuildingBuyTimes.Add(2); s.PlaneState = Play.Grounds("c1", "c1", "c1", "c1", "c1", "c1", "c1", "c1"); }),
            "press ButtonShop;press PopupShop/ScrollViewContent/1/ButtonBuy;show;press PopupNotEnoughLand/CloseButton;press ButtonGift;show"));
        Assert.Contains("ScrollViewContent/1/TextCost=306 ", full[0]);
        // Level 3 has eight grounds, all holding boxes here, so the buy opens PopupNotEnoughLand
        // and the money stays at 1000.
        Assert.Contains("Popup PopupNotEnoughLand", full[0]);
        Assert.StartsWith("TextLevel=3 | TextExp=0/45 | TextMoney=1.00K", full[0]);
        Assert.Contains("Popup PopupNotEnoughLand", full[1]);
        Assert.Contains("TextTime=Free!", full[1]);
        Assert.DoesNotContain("BigGift", full[1]);

        var level2 = Play.Run(Play.Data(s => { s.Level = 2; s.NowMaxBuildingLevel = 5; }), "press ButtonShop;press ButtonGift;show");
        Assert.Contains("press ButtonGift: nothing there", level2);
        Assert.DoesNotContain("BigGift", level2);
        Assert.DoesNotContain("TextTime=", level2);
    }

    [Fact]
    public void UnitAndTimeStrings()
    {
        // Values keep three significant digits, and 123.9 giving 123 shows the rest is cut, not
        // rounded; each factor of 1000 moves to the next suffix, K, M, B, T, Q, then Qt, so 12345
        // gives 12.3K.
        Assert.Equal("0.00", GameSystem.ToUnitString(0));
        Assert.Equal("5.00", GameSystem.ToUnitString(5));
        Assert.Equal("1.23", GameSystem.ToUnitString(1.234f));
        Assert.Equal("12.0", GameSystem.ToUnitString(12));
        Assert.Equal("18.8", GameSystem.ToUnitString(18.8f));
        Assert.Equal("123", GameSystem.ToUnitString(123.9f));
        Assert.Equal("999", GameSystem.ToUnitString(999));
        Assert.Equal("1.00K", GameSystem.ToUnitString(1000));
        Assert.Equal("12.3K", GameSystem.ToUnitString(12345));
        Assert.Equal("123K", GameSystem.ToUnitString(123456));
        Assert.Equal("1.23M", GameSystem.ToUnitString(1234567));
        Assert.Equal("1.00B", GameSystem.ToUnitString(1e9f));
        Assert.Equal("5.16T", GameSystem.ToUnitString(5.16e12f));
        Assert.Equal("2.50Q", GameSystem.ToUnitString(2.5e15f));
        Assert.Equal("2.00Qt", GameSystem.ToUnitString(2e18f));
        // Times print as hours:minutes:seconds with hours unbounded: 100000 s is 27 h 46 min 40 s.
        Assert.Equal("0:00:00", GameSystem.TimeString(0));
        Assert.Equal("0:00:59", GameSystem.TimeString(59));
        Assert.Equal("1:02:05", GameSystem.TimeString(3725));
        Assert.Equal("2:00:00", GameSystem.TimeString(7200));
        Assert.Equal("27:46:40", GameSystem.TimeString(100000));
    }

    [Fact]
    public void PlayerSaveGrowsAndRoundTrips()
    {
        // The game state is static: keep whatever is loaded (another test's scene) and put it back after.
        var oldPath = Application.persistentDataPath;
        // The state now in memory is saved to a fresh folder first, so the finally block can load
        // it back whatever the test does.
        var keep = Play.Data();
        Application.persistentDataPath = keep;
        PlayerSave.Save();
        try
        {
            var data = Play.Data(s => { s.Level = 4; s.Prestige = 10; s.NowMaxBuildingLevel = 6; s.ReachMaxBuildingLevel = 1; s.Achievement = new AchievementState[5]; });
            Application.persistentDataPath = data;
            PlayerSave.Load();
            Assert.Equal(9, PlayerSave.GetPrestige(1)); // capped
            Assert.Equal(6, PlayerSave.GetReachMaxBuildingLevel(1)); // an old save takes the current top
            Assert.Equal(0, PlayerSave.GetAcheivement(1, 7).Times); // old saves grow to eight achievements
            Assert.Equal(0, PlayerSave.GetBuildingBuyTimes(1, 0)); // the list grows as rows ask
            PlayerSave.SetBuildingBuyTimes(1, 0);
            // Level 7 then 5: the level goes down but the max level keeps 7; likewise the reached
            // top keeps 9 after NowMaxBuildingLevel drops to 3.
            PlayerSave.SetLevel(1, 7);
            PlayerSave.SetLevel(1, 5);
            PlayerSave.SetNowMaxBuildingLevel(1, 9);
            PlayerSave.SetNowMaxBuildingLevel(1, 3);
            Assert.Equal(1, PlayerSave.GetLevel(2)); // a new stage with the defaults
            Assert.Equal(10f, PlayerSave.GetSpawnBoxTime(2));
            PlayerSave.SetMoney(2, 42);
            PlayerSave.SetCloseTime(new DateTime(2024, 5, 6, 7, 8, 9));
            PlayerSave.SetPlaneStatge(1, Play.Grounds("b3", "G2", ""));
            PlayerSave.Save();

            // Changed after the save, so getting 5 back proves the load reads the file.
            PlayerSave.SetLevel(1, 1);
            PlayerSave.Load();
            Assert.Equal(5, PlayerSave.GetLevel(1));
            Assert.Equal(7, PlayerSave.GetMaxLevel(1));
            Assert.Equal(3, PlayerSave.GetNowMaxBuildingLevel(1));
            Assert.Equal(9, PlayerSave.GetReachMaxBuildingLevel(1));
            Assert.Equal(1, PlayerSave.GetBuildingBuyTimes(1, 0));
            Assert.Equal(42f, PlayerSave.GetMoney(2));
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), PlayerSave.GetCloseTime());
            // Plane entries store the level one below the code's number, 2 for a building, 1 for a
            // box and 0 for empty, with BoxType 2 for BigGift: b3 gives (2, 0, 2), G2 (1, 2, 1),
            // the empty ground (0, 0, 0).
            Assert.Equal(new[] { (2, 0, 2), (1, 2, 1), (0, 0, 0) }, PlayerSave.GetPlaneState(1).Select(p => (p.ObjectType, p.BoxType, p.Level)));
        }
        finally
        {
            // Loading the kept folder restores the state from before the test, then the old path
            // returns, so later tests see neither this folder nor its values.
            Application.persistentDataPath = keep;
            PlayerSave.Load();
            Application.persistentDataPath = oldPath;
        }
    }
}
