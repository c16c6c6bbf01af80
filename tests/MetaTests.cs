// Double and away money, achievements, prestige, the other popups, pause, services and the samples through the
// example program, then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Most tests here build a save folder with Saved or Play.Data, run the example program on it
/// through Play.Run with a semicolon-separated command script, and check lines of the printed
/// output. Each "show" prints lines such as HUD:, Screen:, Marks:, Grounds: and Popup. UpgradeBox,
/// ModifiedShadowMesh and UIPositionRoundTrip work on objects in this process instead.
/// </summary>
public class MetaTests
{
    // A finished tutorial at level 3, earning 10 a second, with grounds as "b3,c1,," (see Play.Grounds).
    static string Saved(string grounds = null, Action<StageSave> more = null, int away = 0, int doubleMoney = 0, string prefs = "") =>
        Play.Data(s => { s.Level = 3; s.MoneyEarn = 10; s.PlaneState = Play.Grounds(grounds?.Split(',') ?? new string[0]); more?.Invoke(s); },
            away, doubleMoney, "\"IsFinishTutorial\":1" + prefs);

    /// <summary>
    /// Reads PlayerSave.dat from the data folder as JSON and returns the first stage's save. It is
    /// read after a run, so it shows what the game wrote back rather than what Saved put in.
    /// </summary>
    static StageSave SaveFile(string data) =>
        JsonUtility.FromJson<PlayerSaveData>(File.ReadAllText(Path.Combine(data, "PlayerSave.dat"))).StageSave[0];

    /// <summary>
    /// Counts only lines that equal text once trailing whitespace, including a '\r', is trimmed. A
    /// line that merely contains text, such as "Ad shown twice", is not counted.
    /// </summary>
    static int Count(string output, string text) => output.Split('\n').Count(l => l.TrimEnd() == text);

    [Fact]
    public void DoubleMoney()
    {
        // The first show comes before any waiting. After 241 s the second show is taken, then the
        // ad runs and the third show follows. Pressing ButtonDoubleMoney again while the boost
        // runs reopens PopupDoubleMoney for the last show.
        var output = Play.Run(Saved("b3,,,,,,,"),
            "show;wait 241;show;press ButtonDoubleMoney;press PopupDoubleMoney/ButtonDoIt;show;wait 2;press PopupDoubleMoneyActive/CloseButton;" +
            "press ButtonDoubleMoney;press PopupDoubleMoney/ButtonDoIt;show");
        // Each show prints one Screen: line, so the indexes 0 to 2 follow the order of the three
        // shows in the script.
        var screens = output.Split('\n').Where(l => l.StartsWith("Screen:")).ToArray();
        // EndsWith is used because the text before the light state depends on the screen size.
        Assert.EndsWith("cross light StopLight", screens[0].TrimEnd());
        Assert.EndsWith("cross light PlayCrossLight", screens[1].TrimEnd()); // 240 s without double money
        Assert.EndsWith("cross light StopLight", screens[2].TrimEnd());
        Assert.Contains("Popup PopupDoubleMoneyActive", output);
        Assert.Equal(1, Count(output, "Ad shown")); // the second press does nothing while it runs
        // 1:59:58 is two hours less the two seconds waited between the first ad and closing the
        // active popup. Play.Last takes the popup line from the final show.
        Assert.Equal("Popup PopupDoubleMoney: TextRemainTime=1:59:58", Play.Last(output, "Popup PopupDoubleMoney:"));
    }

    [Fact]
    public void AwayEarnings()
    {
        // Three hours away, of which two count (so that however long starting takes does not show), earning 1 a second.
        var output = Play.Run(Saved("b1,,,,,,,", s => s.MoneyEarn = 1, away: 3 * 3600),
            "show;press PopupBackEarn/ButtonDouble;show;press PopupBackEarnDoubleTips/ButtonX;show");
        // Splitting on "HUD:" makes sections[n] hold the nth show's HUD line and everything
        // printed after it, up to the next show. sections[0] is what came before the first show.
        var sections = output.Split("HUD:");
        // With MoneyEarn set to 1, 7200 s gives 1440, printed as 1.44K. TextDouble offers twice
        // that, 2880.
        Assert.Contains("Popup PopupBackEarn: TextEarn=1.44K | TextDouble=2.88K", sections[1]); // 7200 s x 0.2
        // The away money is already in the wallet at the first show, before the popup is answered.
        // The trailing space stops 1.44K from matching a longer number.
        Assert.Contains("TextMoney=1.44K ", sections[1]);
        // Ground 0 keeps its saved level-1 building. The seven empty grounds hold level-1 Common
        // boxes by the first show.
        Assert.Contains("Grounds: 0 building 1, 1 box Common 1, 2 box Common 1, 3 box Common 1, 4 box Common 1, 5 box Common 1, 6 box Common 1, 7 box Common 1\n", sections[1]);
        Assert.Equal(1, Count(output, "Ad shown"));
        // The double button adds another 1.44K, so the wallet reaches the 2.88K that the tips
        // popup shows.
        Assert.Contains("Popup PopupBackEarnDoubleTips: TextDouble=2.88K", sections[2]);
        Assert.Contains("TextMoney=2.88K ", sections[2]);
        // After the tips popup closes with X, the last show has no popup.
        Assert.DoesNotContain("Popup", sections[3]);
    }

    [Fact]
    public void AwayEarningsRules()
    {
        // Launches a fresh save with the given away seconds and prestige count, and returns the
        // output of the commands.
        string Launch(int away, int prestige = 0, string commands = "show") =>
            Play.Run(Saved(more: s => s.Prestige = prestige, away: away), commands);
        // A minute or less pays nothing.
        var output = Launch(30);
        Assert.DoesNotContain("PopupBackEarn", output);
        Assert.Contains("TextMoney=0.00", Play.Last(output, "HUD:"));
        // Each prestige adds 20% to what is paid (not to the amount shown), the ad's payment too.
        output = Launch(3 * 3600, 2, "show;press PopupBackEarn/ButtonDouble;show");
        Assert.Contains("Popup PopupBackEarn: TextEarn=14.4K", output);
        Assert.Contains("TextMoney=20.1K", output.Split('\n').First(l => l.StartsWith("HUD:")));
        Assert.Contains("TextMoney=40.3K", Play.Last(output, "HUD:"));
        Assert.Contains("Popup PopupBackEarnDoubleTips: TextDouble=28.8K", output);
        // Seconds of double money earn 0.4, the rest 0.2, of the two hours that count of a three-hour pause: with double
        // money for about half of them (7200 x 2 + 3620 x 2, less 2 for each second starting takes), and for all of them.
        foreach (var (doubleMoney, earn) in new[] { (3620, "21.6K"), (8000, "28.8K") })
        {
            // The pause is taken while running, then one second passes before the show. For 3620
            // doubled seconds: 3620 x 4 + 3580 x 2 = 21640, or 21.6K. For 8000, all 7200 counted
            // seconds earn 4: 28800, or 28.8K.
            output = Play.Run(Saved(doubleMoney: doubleMoney), "pause 10800;wait 1;show");
            // The " |" after the amount makes the match end there, so 21.6K cannot match the start
            // of a longer value.
            Assert.Contains("Popup PopupBackEarn: TextEarn=" + earn + " |", output);
        }
        // At launch too, the double money left at close counts, not what is left after the time away.
        Assert.Contains("Popup PopupBackEarn: TextEarn=28.8K |", Play.Run(Saved(away: 10800, doubleMoney: 8000), "show"));
    }

    [Fact]
    public void Achievements()
    {
        // Achievement row 4 starts at 9. Tapping the box on ground 0 brings it to 10, which
        // reaches 10/10 and raises the mark.
        var output = Play.Run(Saved("c1,,,,,,,", s => s.Achievement[4].Times = 9),
            "show;tap 0;show;press ButtonAchievement;show;press AchievementElementArray4/ButtonReward;press PopupAchievement/ButtonClose;show");
        // One Marks: line per show. marks[3] comes from the show after the popup is closed.
        var marks = output.Split('\n').Where(l => l.StartsWith("Marks:")).ToArray();
        Assert.DoesNotContain("ExclamationAchievement", marks[0]);
        Assert.Contains("ExclamationAchievement", marks[1]); // the tenth box opened
        Assert.Contains("AchievementElementArray4/TextProgress=10/10 | AchievementElementArray4/TextName=Unboxer", output);
        // Claiming Unboxer adds 100 to an empty wallet.
        Assert.Contains("TextMoney=100", Play.Last(output, "HUD:"));
        Assert.DoesNotContain("ExclamationAchievement", marks[3]);
    }

    [Fact]
    public void AchievementTiers()
    {
        // Two tiers of the first row reached: a click claims the lowest one only.
        var output = Play.Run(Saved(more: s => s.Achievement[0] = new AchievementState { Times = 60, Get1 = 1, Get2 = 1 }),
            "press ButtonAchievement;press AchievementElementArray0/ButtonReward;show;press PopupAchievement/ButtonClose;show;" +
            "press ButtonAchievement;press AchievementElementArray0/ButtonReward;press AchievementElementArray0/ButtonReward;press PopupAchievement/ButtonClose;show");
        // Shows in order: after the first claim with the popup open, after closing, and after the
        // second visit.
        var huds = output.Split('\n').Where(l => l.StartsWith("HUD:")).ToArray();
        var marks = output.Split('\n').Where(l => l.StartsWith("Marks:")).ToArray();
        // One click pays only tier 1, 100. The popup then lists tier 2's 1.00K award.
        Assert.Contains("TextMoney=100 ", huds[0]);
        Assert.Contains("AchievementElementArray0/TextProgress=60/50 | AchievementElementArray0/TextName=Busy Fingers", output);
        Assert.Contains("AchievementElementArray0/TextGet=1.00K", output);
        Assert.Contains("ExclamationAchievement", marks[1]); // tier 2 still waits
        Assert.Contains("press AchievementElementArray0/ButtonReward: nothing there", output); // tier 3 not reached
        // The second visit claims tier 2, so 100 + 1000 = 1100, printed 1.10K. The extra click
        // finds nothing.
        Assert.Contains("TextMoney=1.10K", huds[2]);
        Assert.DoesNotContain("ExclamationAchievement", marks[2]);
        // Each prestige adds 20% to the award.
        output = Play.Run(Saved(more: s => { s.Prestige = 1; s.Achievement[6] = new AchievementState { Times = 1, Get1 = 2 }; s.Achievement[0] = new AchievementState { Times = 10, Get1 = 1 }; }),
            "press ButtonAchievement;press AchievementElementArray0/ButtonReward;show");
        // With one prestige, row 0's 100 becomes 100 x 1.2 = 120.
        Assert.Contains("TextMoney=120 ", Play.Last(output, "HUD:"));
    }

    [Fact]
    public void Prestige()
    {
        // Level 25 offers the globe. The script shows, asks, dismisses by Not Now and by X, then
        // accepts, waits 1.5 s and closes the finish popup. Its six shows fill sections 1 to 6.
        var output = Play.Run(Saved("b12,c3,b5", s => { s.Level = 25; s.NowMaxBuildingLevel = 12; }),
            "show;press ButtonGlobe;show;press PopupPrestigeAsk/ButtonNotNow;press ButtonGlobe;press PopupPrestigeAsk/ButtonX;show;" +
            "press ButtonGlobe;press PopupPrestigeAsk/ButtonYes;wait 1.5;show;press PopupPrestigeFinish/ButtonX;show;press ButtonMedal;show");
        var sections = output.Split("HUD:");
        Assert.Contains("ButtonGlobe", sections[1]);
        Assert.Contains("Popup PopupPrestigeAsk: TextLevel=1 | TextBuildingLevel=Starting building level +1 | TextExp=Fuse exp +2 | TextMoney=Earnings +20%", sections[2]);
        Assert.DoesNotContain("Popup", sections[3]); // not now and X close
        // After the prestige, level, exp, money and earnings all restart: level 1, exp 0/5, money
        // 0.
        Assert.Contains(" TextLevel=1 | TextExp=0/5 | TextMoney=0.00 | TextMoneyEarn=0.00", sections[4]);
        Assert.Contains("Grounds: 0 empty, 1 empty, 2 empty, 3 empty, 4 empty, 5 empty\n", sections[4]);
        Assert.Contains("Popup PopupPrestigeFinish: TextLevel=1 | TextBuildingLevel=Starting building level +1", sections[4]);
        Assert.Contains("Confetti", sections[4]);
        Assert.Contains("ButtonMedal", sections[4]);
        // The globe is replaced by the medal, which reopens the finish popup without confetti.
        Assert.DoesNotContain("ButtonGlobe", sections[4]);
        Assert.DoesNotContain("Popup", sections[5]);
        Assert.Contains("Popup PopupPrestigeFinish: TextLevel=1", sections[6]); // the medal reopens it
        Assert.DoesNotContain("Confetti", sections[6]);
    }

    [Fact]
    public void PrestigeReset()
    {
        // A second prestige at level 26.
        var data = Saved("b12,c3,b5,,,,,", s =>
        {
            // The name NowMinBuilidngLevel is the save's field as spelled.
            s.Level = 26; s.Prestige = 1; s.Exp = 100; s.Money = 5000; s.NowMinBuilidngLevel = 2; s.NowMaxBuildingLevel = 12;
            s.BuildingBuyTimes = new List<int> { 3, 2, 1 };
        });
        // After accepting, the shop is pressed at once. The waits let boxes fall, and pause 1
        // writes the save that SaveFile reads.
        var output = Play.Run(data, "press ButtonGlobe;show;press PopupPrestigeAsk/ButtonYes;wait 1.5;press PopupPrestigeFinish/ButtonX;press ButtonShop;show;wait 10;show;pause 1");
        // A second prestige doubles every line of the offer: level 2, +2 building level, +4 fuse
        // exp, +40% earnings.
        Assert.Contains("Popup PopupPrestigeAsk: TextLevel=2 | TextBuildingLevel=Starting building level +2 | TextExp=Fuse exp +4 | TextMoney=Earnings +40%", output);
        Assert.DoesNotContain("PopupShop", output); // the shop is locked again
        Assert.StartsWith("Grounds: 0 box Common 4, 1 empty, 2 empty, 3 empty, 4 empty, 5 empty", Play.Last(output, "Grounds:")); // boxes at the new lowest level
        var save = SaveFile(data);
        // Prestige goes from 1 to 2, while level, exp, money and earnings restart at 1, 0, 0 and
        // 0.
        Assert.Equal((2, 1, 0, 0f, 0f), (save.Prestige, save.Level, save.Exp, save.Money, save.MoneyEarn));
        // The lowest building level goes from 2 to 3 and the highest is set to 4.
        Assert.Equal((3, 4), (save.NowMinBuilidngLevel, save.NowMaxBuildingLevel));
        // Every building's buy count is zeroed, not just the three entries that were set.
        Assert.All(save.BuildingBuyTimes, n => Assert.Equal(0, n));
        // The save ends with six grounds, the count the prestige screen shows.
        Assert.Equal(6, save.PlaneState.Count);
    }

    [Fact]
    public void Options()
    {
        var data = Saved("c1");
        // Music and sound are both muted before the first show. Restore is tried, and X closes the
        // options.
        var output = Play.Run(data, "press ButtonOption;press PopupOption/ButtonMusic;press PopupOption/ButtonSound;show;press PopupOption/ButtonRestore;show;press PopupOption/ButtonX;show");
        // The first Music: line comes from the show after muting, so the track is still named but
        // marked muted.
        Assert.Equal("Music: Stage1 (muted) loop", output.Split('\n').First(l => l.StartsWith("Music:")).TrimEnd());
        Assert.Contains("Restore finished: True", output);
        // The last sound, a button press, plays marked muted once sound is off.
        Assert.Equal("Sounds: Buttons(muted)", Play.Last(output, "Sounds:"));
        Assert.DoesNotContain("Popup", output.Split("HUD:").Last());
        // The mutes are kept in PlayerPrefs.json in the same data folder.
        var prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
        Assert.Contains("\"IsMusicMute\":1", prefs);
        Assert.Contains("\"IsSoundMute\":1", prefs);
        // Pressed again, music comes back.
        output = Play.Run(data, "press ButtonOption;press PopupOption/ButtonMusic;show");
        Assert.Equal("Music: Stage1 loop", Play.Last(output, "Music:"));
        Assert.Contains("\"IsMusicMute\":0", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
    }

    // The only test that builds the scene in this process (the store's pay switch is not seen by another one).
    [Fact]
    public void UpgradeBox()
    {
        // Grounds: c1, b1, b3, g1, then four empty.
        var data = Saved("c1,b1,b3,g1,,,,");
        // The game's console output and the writer passed to Execute share one log, keeping every
        // line in one order.
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            // Points the game's save path at the folder that Saved wrote, so the new Game loads
            // it.
            Application.persistentDataPath = data;
            var game = new Game();
            // Runs each command and returns only what the log gained since the call began,
            // measured from its length before.
            string Run(string commands)
            {
                int start = log.ToString().Length;
                foreach (var command in commands.Split(';')) game.Execute(command, log);
                return log.ToString().Substring(start);
            }
            var before = Run("press ButtonUpgradeBox;show");
            Assert.Contains("Popup PopupUpgradeBox: TextTitle1=Box Level  | TextFrom1=Lv.1 | TextTo1=Lv.2 | TextPrice1=$0.99 | TextTitle2=Box Speed  | TextFrom2=10s | TextTo2=9s | TextPrice2=$9.99", before);
            // While FakeStore.PayPurchases is false, both buys fail and neither the popup nor the
            // grounds change.
            var unpaid = Run("press PopupUpgradeBox/ButtonBuy1;press PopupUpgradeBox/ButtonBuy2;show");
            Assert.Contains("Purchase failed: box1", unpaid);
            Assert.Contains("Purchase failed: speed1", unpaid);
            Assert.Equal(Play.Last(before, "Popup PopupUpgradeBox:"), Play.Last(unpaid, "Popup PopupUpgradeBox:"));
            Assert.Equal(Play.Last(before, "Grounds:"), Play.Last(unpaid, "Grounds:"));

            // The pay switch is static, so it has to be turned back off in finally for the tests
            // that run after.
            FakeStore.PayPurchases = true;
            var paid = Run("press PopupUpgradeBox/ButtonBuy1;show");
            Assert.Contains("Purchase paid: box1", paid);
            // One paid buy moves the box level from 2 to 3 and raises its price from $0.99 to
            // $1.99.
            Assert.Contains("TextFrom1=Lv.2 | TextTo1=Lv.3 | TextPrice1=$1.99", paid);
            // StartsWith leaves grounds after 4 unchecked. The Common box rose from level 1 to 2
            // and the gift box from 1 to 2.
            Assert.StartsWith("Grounds: 0 box Common 2, 1 building 2, 2 building 3, 3 box NormalGift 2, 4 empty", Play.Last(paid, "Grounds:"));
            paid = Run("press PopupUpgradeBox/ButtonBuy2;show");
            // The speed buy goes from 9s to 8s and its price from $9.99 to $10.99.
            Assert.Contains("TextFrom2=9s | TextTo2=8s | TextPrice2=$10.99", paid);
            paid = Run("press PopupUpgradeBox/ButtonClose;wait 0.5;show");
            Assert.Equal("Spawn: TimerRectTransform/TextSpawnTime=9", Play.Last(paid, "Spawn:"));
            // Checks the whole log, failed buys included, for any exception text.
            Assert.DoesNotContain("Exception", log.ToString());
        }
        finally
        {
            // Restores the switch and the console even when an assert fails.
            FakeStore.PayPurchases = false;
            Console.SetOut(console);
        }
    }

    [Fact]
    public void RateUs()
    {
        // Fusing two b8 makes a building above NowMaxBuildingLevel 8, so PopupNewBuilding opens.
        // Its OK leads to the rate popup.
        var data = Saved("b8,b8,b12,b12", s => { s.Level = 10; s.NowMaxBuildingLevel = 8; });
        var output = Play.Run(data, "drag 0 1;press PopupNewBuilding/ButtonOK;show;press PopupRateUs/ButtonSure;show;drag 2 3;press PopupNewBuilding/ButtonOK;show");
        var sections = output.Split("HUD:");
        Assert.Contains("Popup PopupRateUs", sections[1]);
        // Sure opens the store page and stores IsRateUs as 1.
        Assert.Contains("OpenURL market://details?id=com.company.mergecity", output);
        Assert.DoesNotContain("Popup", sections[2]);
        Assert.DoesNotContain("Popup", sections[3]); // building 13: rated already
        Assert.Contains("\"IsRateUs\":1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
    }

    [Fact]
    public void RateUsRules()
    {
        // Later closes and asks again at 13; building 10 never asks.
        var output = Play.Run(Saved("b8,b8,b9,b9,b12,b12", s => { s.Level = 10; s.NowMaxBuildingLevel = 8; }),
            "drag 0 1;press PopupNewBuilding/ButtonOK;press PopupRateUs/ButtonLater;show;drag 2 3;press PopupNewBuilding/ButtonOK;show;drag 4 5;press PopupNewBuilding/ButtonOK;show");
        var sections = output.Split("HUD:");
        // Each section lists the sounds played since the previous show.
        Assert.Contains("Sounds: FuseBuilding NewBuilding Buttons Buttons", sections[1]); // OK and Later
        Assert.DoesNotContain("Popup", sections[1]);
        Assert.DoesNotContain("Popup", sections[2]);
        Assert.Contains("Popup PopupRateUs", sections[3]);
        Assert.DoesNotContain("OpenURL", output);
        // Not after a prestige.
        output = Play.Run(Saved("b8,b8", s => { s.Level = 10; s.Prestige = 1; s.NowMaxBuildingLevel = 8; }),
            "drag 0 1;show;press PopupNewBuilding/ButtonOK;show");
        Assert.Contains("Popup PopupNewBuilding", output);
        Assert.DoesNotContain("Popup", output.Split("HUD:").Last());
    }

    [Fact]
    public void BackKey()
    {
        // The first back opens PopupCloseApp and No dismisses it. The second back followed by Yes
        // saves and quits.
        var output = Play.Run(Saved("b3"), "back;show;press PopupCloseApp/ButtonNo;show;back;press PopupCloseApp/ButtonYes;wait 2;show");
        var sections = output.Split("HUD:");
        Assert.Contains("Popup PopupCloseApp", sections[1]);
        Assert.DoesNotContain("Popup", sections[2]);
        Assert.Contains("Platform save success", sections[2]);
        Assert.Contains("Application.Quit", sections[2]);
        // The show after quitting prints nothing, so only sections 0 to 2 exist.
        Assert.Equal(3, sections.Length); // the game has ended: no more shows
    }

    [Fact]
    public void BackKeyRules()
    {
        // Open pages close first.
        var data = Saved("c1");
        // Back while the options are open closes them instead of asking to leave. The later back,
        // after tapping the box, asks and Yes quits.
        var output = Play.Run(data, "press ButtonOption;back;show;tap 0;back;press PopupCloseApp/ButtonYes;wait 2");
        Assert.DoesNotContain("Popup", output.Split("HUD:")[1]);
        // Yes saves: the box opened before it is a building at the next launch.
        Assert.StartsWith("Grounds: 0 building 1,", Play.Last(Play.Run(data, "show"), "Grounds:"));
        // Yes before the tutorial's end wipes the save.
        data = Play.Data(s => s.Money = 500, prefs: "\"IsFinishTutorial\":0");
        output = Play.Run(data, "press PopupTutorial/ButtonNext;back;show;press PopupCloseApp/ButtonYes;wait 2");
        Assert.Contains("Popup PopupCloseApp", output);
        Assert.Contains("Application.Quit", output);
        // Quitting there deletes PlayerSave.dat instead of writing it.
        Assert.False(File.Exists(Path.Combine(data, "PlayerSave.dat")));
    }

    [Fact]
    public void PauseResume()
    {
        var data = Saved("b3,c1,,,,,,", s => { s.NowMaxBuildingLevel = 5; s.FreeGiftBoxTime = 5000; }, doubleMoney: 1000);
        // The timers script prints the double money popup (TextRemainTime) and the shop (TextTime)
        // in two shows. It runs before and after the pause, so sections 1 and 2 pair with 4 and 5.
        const string timers = "press ButtonDoubleMoney;show;press PopupDoubleMoney/ButtonX;press ButtonShop;show;press PopupShop/ButtonClose;";
        // sections[3] is the show after the 600 s pause. 600 x 4 x 0.4 = 960, and with 601 s it is
        // 961.6, shown as 961.
        var sections = Play.Run(data, timers + "pause 600;wait 1;show;press PopupBackEarn/ButtonX;" + timers).Split("HUD:");
        // The close time keeps whole seconds, so the pause counts as 600 or 601 s.
        Assert.Matches("Popup PopupBackEarn: TextEarn=96[01] \\|", sections[3]); // earning 4 (building 3), all of it doubled
        Assert.DoesNotContain("empty", Play.Last(sections[3], "Grounds:")); // boxes fill the empty grounds
        // Both timers as before less the pause and the second or two played.
        int Left(string section, string text) => (int)TimeSpan.Parse(Regex.Match(section, text + "=([0-9:]+)").Groups[1].Value).TotalSeconds;
        // The upper bound of 603 leaves room for the whole-second close time and the second or two
        // of play.
        Assert.InRange(Left(sections[1], "TextRemainTime") - Left(sections[4], "TextRemainTime"), 600, 603);
        Assert.InRange(Left(sections[2], "TextTime") - Left(sections[5], "TextTime"), 600, 603);
        var save = SaveFile(data);
        Assert.Equal(2, save.PlaneState[0].ObjectType);
        Assert.Equal(1, save.PlaneState[1].ObjectType);
        // The save still lists all eight grounds.
        Assert.Equal(8, save.PlaneState.Count);
    }

    [Fact]
    public void Notifications()
    {
        // The gift timer starts at 7000 s, which is 1:56:40. Pausing schedules a gift notice (11)
        // and a reminder (12), resuming cancels both, and quit schedules both again.
        var output = Play.Run(Saved(more: s => s.FreeGiftBoxTime = 7000), "pause 5;quit");
        var notes = output.Split('\n').Where(l => l.StartsWith("Notification")).Select(l => l.TrimEnd()).ToArray();
        // Only the hours and minutes are checked, since seconds pass while starting.
        Assert.StartsWith("Notification 11 in 01:56:", notes[0]);
        Assert.Equal("Notification 12 in 10:00:00: Fuse City - Your city misses you! Come back and keep fusing.", notes[1]);
        Assert.Equal(new[] { "Notification 11 cancelled", "Notification 12 cancelled" }, notes.Skip(2).Take(2));
        Assert.StartsWith("Notification 11 in 01:56:", notes[4]); // quit schedules again
        Assert.StartsWith("Notification 12 in 10:00:00", notes.Last());
        // No gift counting: only the reminder.
        output = Play.Run(Saved(), "pause 5");
        Assert.DoesNotContain("Notification 11", output);
        Assert.Contains("Notification 12 in 10:00:00", output);
    }

    [Fact]
    public void Labels()
    {
        // NowLanguage EN in the prefs selects the English close prompt.
        var output = Play.Run(Saved(prefs: ",\"NowLanguage\":\"EN\""), "back;show");
        Assert.Contains("Popup PopupCloseApp: TextAsk=Do you want to leave the game?", output);
    }

    [Fact]
    public void MusicAndSound()
    {
        var output = Play.Run(Saved("c1"), "tap 0;show");
        Assert.Equal("Music: Stage1 loop", Play.Last(output, "Music:"));
        Assert.Equal("Sounds: OpenBox", Play.Last(output, "Sounds:"));
        // Muted in the prefs: the music does not start, effects play muted.
        output = Play.Run(Saved("c1", prefs: ",\"IsMusicMute\":1,\"IsSoundMute\":1"), "tap 0;show");
        Assert.DoesNotContain("Music:", output);
        Assert.Equal("Sounds: OpenBox(muted)", Play.Last(output, "Sounds:"));
    }

    [Fact]
    public void ScreenFits()
    {
        // A 1125x2436 screen uses its own size as reference, while 1080x2160 uses 800x600.
        Assert.Equal("Screen: 1125x2436, reference (1125.0, 2436.0), cross light StopLight", Play.Last(Play.Run(Saved(), "show", "--screen 1125x2436"), "Screen:"));
        Assert.Equal("Screen: 1080x2160, reference (800.0, 600.0), cross light StopLight", Play.Last(Play.Run(Saved(), "show", "--screen 1080x2160"), "Screen:"));
    }

    [Fact]
    public void DOTweenSamples()
    {
        // Each show's line for an object: its position, rotation and scale.
        string[] Shows(string scene, string commands, string name) => Play.Run(Play.Data(), commands, "--scene " + scene).Replace("-0.0", "0.0")
            .Split('\n').Where(l => l.StartsWith(name + ":")).Select(l => l.Substring(name.Length + 11).TrimEnd()).ToArray();
        // Basics: both cubes move by (-2, 2, 0) in a second and back in the next, forever.
        var moves = new[] { "(-2.0, 2.0, 0.0)", "(0.0, 0.0, 0.0)", "(-2.0, 2.0, 0.0)" }.Select(p => p + ", rotation (0.0, 0.0, 0.0), scale (1.0, 1.0, 1.0)");
        // Three shows one second apart: moved, back, moved again. Both cubes give the same
        // positions.
        foreach (var cube in new[] { "cubeA", "cubeB" }) Assert.Equal(moves, Shows("Basics", "wait 1;show;wait 1;show;wait 1;show", cube));
        // Sequences: up, turned and right halfway; flattened at the end; after four yoyo loops back at the start.
        Assert.Equal(new[] { "(2.0, 2.0, 0.0), rotation (0.0, 135.0, 0.0), scale (1.0, 1.0, 1.0)", "(4.0, 2.0, 0.0), rotation (0.0, 135.0, 0.0), scale (1.0, 0.2, 1.0)",
            "(0.0, 0.0, 0.0), rotation (0.0, 0.0, 0.0), scale (1.0, 1.0, 1.0)" }, Shows("Sequences", "wait 1;show;wait 1;show;wait 6;show", "target"));
    }

    /// <summary>
    /// Sums the absolute differences on all three axes and fails when the total reaches 0.1.
    /// Vector2 arguments convert to Vector3 with z 0.
    /// </summary>
    static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True(Math.Abs(expected.x - actual.x) + Math.Abs(expected.y - actual.y) + Math.Abs(expected.z - actual.z) < 0.1f, $"expected {expected}, got {actual}");

    /// <summary>
    /// Moves every vertex 5 units along x, so the shifted mesh can be told apart from the text's
    /// own.
    /// </summary>
    class ShiftedShadow : ModifiedShadow
    {
        public override void ModifyVertices(List<UIVertex> verts)
        {
            // UIVertex is a struct, so each changed copy has to be written back into the list.
            for (int i = 0; i < verts.Count; i++) { var v = verts[i]; v.position += new Vector3(5, 0, 0); verts[i] = v; }
        }
    }

    [Fact]
    public void ModifiedShadowMesh()
    {
        // A 100x20 rect centred on its pivot puts its corners at x = -50 or 50 and y = -10 or 10.
        var text = new GameObject("Label", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        text.rectTransform.sizeDelta = new Vector2(100, 20);
        var shadow = text.gameObject.AddComponent<ShiftedShadow>();
        text.Rebuild();
        // The quad's 4 vertices become its 2 triangles' 6, each through ModifyVertices.
        Assert.Equal((6, 6), (text.mesh.currentVertCount, text.mesh.currentIndexCount));
        var vertex = new UIVertex();
        text.mesh.PopulateUIVertex(ref vertex, 0);
        // The first vertex is the corner (-50, -10) shifted by 5, giving (-45, -10, 0).
        Assert.Equal(new Vector3(-45, -10, 0), vertex.position);
        // A disabled shadow leaves the mesh alone.
        shadow.enabled = false;
        text.Rebuild();
        // Disabled, the mesh keeps its 4 shared vertices, and the 6 indices still make two
        // triangles.
        Assert.Equal((4, 6), (text.mesh.currentVertCount, text.mesh.currentIndexCount));
    }

    [Fact]
    public void UIPositionRoundTrip()
    {
        // A camera is made only when the scene has none. At z = -10, a point 10 in front of it
        // lies on z = 0.
        var made = Camera.main == null ? new GameObject("Camera").AddComponent<Camera>() : null;
        if (made != null) made.transform.position = new Vector3(0, 0, -10);
        try
        {
            var camera = Camera.main;
            var canvas = new GameObject("Canvas", typeof(RectTransform)).GetComponent<RectTransform>();
            canvas.sizeDelta = new Vector2(1080, 1920);
            // The view's top right corner is the canvas's.
            AssertNear(new Vector2(540, 960), UIPosition.WorldToUI(canvas, camera.ViewportToWorldPoint(new Vector3(1, 1, 10))));
            // This point is 10 in front of the camera, the same depth given back to UIToWorld.
            var world = camera.transform.position + new Vector3(1.5f, -2.5f, 10);
            var ui = UIPosition.WorldToUI(canvas, world);
            // Converting to UI and back with the same depth should return the same world point.
            AssertNear(world, UIPosition.UIToWorld(canvas, new Vector3(ui.x, ui.y, 10)));
            UnityEngine.Object.Destroy(canvas.gameObject);
        }
        finally
        {
            // Only a camera made here is removed. In Unity, Destroy takes effect at the end of a
            // frame, which the following call runs.
            if (made != null) UnityEngine.Object.Destroy(made.gameObject);
            EngineLoop.Frame();
        }
    }

    [Fact]
    public void ServicesStart()
    {
        // 600 s away opens PopupBackEarn. One ad doubles the away money and another starts double
        // money, so two ads are shown.
        var output = Play.Run(Saved(away: 600),
            "press PopupBackEarn/ButtonDouble;press PopupBackEarnDoubleTips/ButtonX;press ButtonDoubleMoney;press PopupDoubleMoney/ButtonDoIt;show");
        Assert.Equal(2, Count(output, "Ad shown"));
        // Two ads, but the ad service and Facebook each start once.
        Assert.Equal(1, Count(output, "Ads initialized"));
        Assert.Equal(1, Count(output, "Facebook initialized"));
        Assert.Contains("Popup PopupDoubleMoneyActive", output);
    }
}
