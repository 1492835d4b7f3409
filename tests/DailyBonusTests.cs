/*
 * Checks the daily bonus by driving the game through Game commands and by rewriting its binary
 * save file so that time seems to pass without touching the clock. Save writes a header string,
 * the claim-open time as DateTime binary, the day value and three flags. Later reads back only the
 * header, the time and the day, moves the time earlier and relaunches on the same data folder.
 * Claim expects the popup with a CLAIM button, triggers ScheduleTimer and returns the coin
 * balance, so callers compare running totals.
 */
using System;
using System.IO;
using UnityEngine.UI;
using Xunit;

public class DailyBonusTests
{
    static string FileOf(Game game) { return Path.Combine(game.Data, "DailyBonus.belmerex"); }

    /// <summary>Writes the bonus file as DailyBonus.SaveData does: the day to show next and when the next claim opens.</summary>
    static void Save(Game game, int day, DateTime expiry)
    {
        using (var w = new BinaryWriter(File.Create(FileOf(game))))
        {
            // The three flags are always written as true, so a file passed through Later loses
            // whatever flags it held before.
            w.Write("DailyBonus"); w.Write(expiry.ToBinary()); w.Write(day); w.Write(true); w.Write(true); w.Write(true);
        }
    }

    /// <summary>Moves the saved claim time back by the given hours, as if they had passed, and starts the game again.</summary>
    static Game Later(Game game, double hours)
    {
        int day;
        DateTime expiry;
        using (var r = new BinaryReader(File.OpenRead(FileOf(game))))
        {
            Assert.Equal("DailyBonus", r.ReadString());
            // ToBinary and FromBinary round-trip the DateTime together with its Kind, so shifting
            // it here keeps its local or UTC meaning.
            expiry = DateTime.FromBinary(r.ReadInt64());
            day = r.ReadInt32();
        }
        // Example: after a claim the open time is about 24 hours ahead; Later(game, 23) leaves it
        // about 1 hour ahead, and a further 1.1 puts it about 6 minutes in the past.
        Save(game, day, expiry.AddHours(-hours));
        return Game.AtMainMenu(game.Data);
    }

    static string Claim(Game game)
    {
        Assert.True(game.Shown("DailyBonus"));
        Assert.Contains("Canvas/DailyBonus/ClaimButton/Text: CLAIM", game.Do("show"));
        // The single wait lets the claim pay out before the balance is read.
        return game.Do("call DailyBonus.ScheduleTimer", "wait 1", "get GameConfig.CurrentCoins");
    }

    /// <summary>
    /// Each day's toggle is named "Day" plus the number, and its isOn shows the day just claimed.
    /// </summary>
    static bool Marked(Game game, int day) { return game.Named("Day" + day).GetComponent<Toggle>().isOn; }

    [Fact]
    public void FirstStartOffersTheBonusPaidOnceAndKeptAcrossARestart()
    {
        var game = Game.AtMainMenu();
        Assert.Equal("100", Claim(game));
        string screen = game.Do("show");
        // Claiming resets the countdown to 24 hours; matching only "23:59:5" allows for the
        // seconds the wait used up.
        Assert.Contains("Canvas/DailyBonus/TimeText: Time Remaining : 23:59:5", screen);
        Assert.DoesNotContain("CLAIM", screen);
        Assert.True(Marked(game, 1));
        game.Do("call Mainmenu.Close DailyBonus", "wait 1");
        Assert.Contains("Canvas/MainMenu/CoinText: 100", game.Do("show"));

        // Relaunching before the claim opens must neither show the popup on its own nor pay again.
        game = Game.AtMainMenu(game.Data);
        Assert.False(game.Shown("DailyBonus"));
        screen = game.Do("call Mainmenu.SelectAction DailyBonus", "wait 1", "show");
        Assert.Contains("Canvas/DailyBonus/TimeText: Time Remaining : 23:59:", screen);
        Assert.DoesNotContain("CLAIM", screen);
        Assert.Equal("100", game.Get("GameConfig.CurrentCoins"));
    }

    [Fact]
    public void NextClaimOpensADayLaterWithTheNextDaysCoinsAndAMissedDayStartsOver()
    {
        var game = Game.AtMainMenu();
        Claim(game);
        game = Later(game, 23);
        Assert.False(game.Shown("DailyBonus"));
        game = Later(game, 1.1);
        // Day 2 pays 200 on top of the first 100.
        Assert.Equal("300", Claim(game));
        Assert.True(Marked(game, 2));
        // 49 hours is more than a day past the opening time, so the streak restarts at day 1: 300
        // + 100 = 400.
        game = Later(game, 49);
        Assert.Equal("400", Claim(game));
        Assert.True(Marked(game, 1));
    }

    [Fact]
    public void TheSeventhDayPaysTheMostAndIsPaidAgainAfterIt()
    {
        var game = Game.AtMainMenu();
        // A saved day value of 5 with an open time an hour ago leads to the Day6 toggle and 600
        // coins from an empty balance.
        Save(game, 5, DateTime.Now.AddHours(-1));
        game = Game.AtMainMenu(game.Data);
        Assert.Equal("600", Claim(game));
        Assert.True(Marked(game, 6));
        game = Later(game, 24);
        // Day 7 adds 700 (1300 − 600), and the next claim adds 700 again (2000 − 1300), so the
        // seventh day's amount repeats.
        Assert.Equal("1300", Claim(game));
        Assert.True(Marked(game, 7));
        game = Later(game, 24);
        Assert.Equal("2000", Claim(game));
    }
}
