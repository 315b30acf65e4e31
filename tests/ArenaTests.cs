/*
 * Drives arena (PVP) entry and matches through scripted input commands. It then checks coins,
 * gems, the two score texts, combo text and the end screen. The first test signs in, sets a name,
 * pays the coin fee, and ends the match by making skill animations finish at chosen x positions
 * for a chosen caster. The second test sets the login, name and wallet directly and checks which
 * gate stops the entry. The base class restores GameManager statics before each case, so the
 * values set here don't carry over.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests : GameTest
{
    [Theory, InlineData(true), InlineData(false)]
    public void CoinEntryStartsAMatchThatEndsInTheWinScreenWithThePrizeOrInTheLossScreen(bool win)
    {
        // The sign-in step takes its user id from this variable, so the Google login below
        // succeeds.
        Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "u1");
        // 15000 leaves 5000 after the 10000-coin fee, and a win's prize brings it to 25000 (15000
        // - 10000 + 20000).
        GameManager.totalCoin = 15000;
        Load(Scenes.First);
        Input("wait 3", "tap LoginSocial LoginWithGG", "wait 3");
        GameManager.userName = "Ann"; // what the name entry panel would set
        Input("tap Menu OnclickPlay", "wait 0.1", "tap PVPModeDialog ChoiceModeCoin", "wait 0.1");
        // The fee is paid, and both sides' score texts start at "0".
        Assert.Equal((5000, "0", "0"), (GameManager.totalCoin, Text("textMeshWave"), Text("textMeshMaxWave")));
        // The local fighter at 0 casts to the right on the two nearest opponents, then on the three far
        // ones; or the nearest opponent, at 3, casts to the left on the local fighter.
        if (win)
        {
            Input("spawn Skill/CompleteAnim 2 -2 PlayerArena0", "wait 1");
            // One second after the first cast the two nearest opponents are down, so the local
            // score reads 2 and the combo says "Double Kill".
            Assert.Equal(("2", "Double Kill"), (Text("textMeshWave"), Find<ComboNoti>("_arenaCombo").text.text));
            // The cast at x 8 reaches the three far opponents and brings the local score to 5.
            Input("spawn Skill/CompleteAnim 8 -2 PlayerArena0");
        }
        else
            Input("spawn Skill/CompleteAnim 1 -2 PlayerArena1");
        // Five seconds let the match end and its result screen appear.
        Input("wait 5");
        Transform screen = Find(win ? "SystemWin(Clone)" : "SystemLose(Clone)").transform;
        Assert.Equal("PVP Battle Complete", screen.Find("textMeshStage").GetComponent<tk2dTextMesh>().text);
        // Win: 5000 + 20000 prize, score 5 to 0. Loss: coins stay at 5000, score 0 to 1.
        Assert.Equal((win ? 25000 : 5000, win ? "5" : "0", win ? "0" : "1"), (GameManager.totalCoin, Text("textMeshWave"), Text("textMeshMaxWave")));
        Assert.Equal(win ? "Penta Kill" : null, Find("_arenaCombo")?.GetComponent<ComboNoti>().text.text);
        // Counts the opponents PlayerArena1 to 5 still present: all five fell in a win, none in a
        // loss.
        Assert.Equal(win ? 0 : 5, Enumerable.Range(1, 5).Count(i => Find("PlayerArena" + i) != null));
        Assert.Empty(Engine.Errors);
    }

    // Login first (isLogin and a user id), then the name, then the fee (10000 coins or 30 gems).
    [Theory]
    [InlineData(0, "u1", "Ann", "Coin", 10000, "login")]
    [InlineData(1, "", "", "Gem", 30, "login")]
    [InlineData(1, "u1", "", "Coin", 10000, "name")]
    [InlineData(1, "u1", "Ann", "Coin", 9999, "fee")]
    [InlineData(1, "u1", "Ann", "Gem", 29, "fee")]
    [InlineData(1, "u1", "Ann", "Gem", 30, "arena")]
    public void PvpEntryChecksLoginThenNameThenFee(int login, string id, string name, string mode, int money, string stop)
    {
        GameManager.isLogin = login;
        GameManager.userID = id;
        GameManager.userName = name;
        // Coins and gems get the same amount, so one number tests whichever fee the mode charges;
        // 9999 and 29 are one short of the 10000 and 30 fees.
        GameManager.totalCoin = GameManager.totalGem = money;
        Load("LoadingShop");
        Input("tap PVPModeDialog ChoiceMode" + mode, "wait 0.1");
        // The second row has isLogin 1 but an empty id and still stops here, so the login gate
        // needs both.
        Assert.Equal(stop == "login", Output.ToString().Contains("Login Required"));
        Assert.Equal(stop == "name", Find("_EnterName") != null);
        // A short fee is shown by zeroing the green channel of that mode's price text.
        Assert.Equal(stop == "fee", Find("textMesh" + mode)?.GetComponent<tk2dTextMesh>().color.g == 0);
        Assert.Equal(stop == "arena" ? "GamePlayArena" : "LoadingShop", Engine.Scene);
        // Only an entry that reaches the arena takes the fee; the gem row spends all 30, leaving
        // 0.
        Assert.Equal(stop == "arena" ? 0 : money, GameManager.totalGem);
        // Entering with gems sets the arena's gem bonus to 60.
        Assert.Equal(stop == "arena" ? 60 : 0, ArenaController.gemBonus);
    }
}
