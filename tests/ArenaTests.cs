using System;
using UnityEngine;
using Xunit;

public class ArenaTests : GameTest
{
    [Theory, InlineData(true), InlineData(false)]
    public void CoinEntryStartsAMatchThatEndsInTheWinScreenWithThePrizeOrInTheLossScreen(bool win)
    {
        Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "u1");
        GameManager.totalCoin = 15000;
        Load(Scenes.First);
        Input("wait 3", "tap LoginSocial LoginWithGG", "wait 3");
        GameManager.userName = "Ann"; // what the name entry panel would set
        Input("tap Menu OnclickPlay", "wait 0.1", "tap PVPModeDialog ChoiceModeCoin", "wait 0.1");
        Assert.Equal(5000, GameManager.totalCoin);
        // Two more fighters join at x 3: a second opponent and a teammate of the local player (at x 0).
        foreach (int team in new[] { 1, 0 })
            UnityEngine.Object.Instantiate(Find("PlayerArena1")).GetComponent<PlayerArena>().team = team;
        // A skill hitting all of them: the local player's facing right from x 0, or the opponent's facing left from x 4.
        Input("spawn Skill/CompleteAnim " + (win ? 0 : 4) + " -2", "wait 0.1");
        CompleteAnim skill = Find<CompleteAnim>("CompleteAnim(Clone)");
        skill._parent = Find(win ? "PlayerArena0" : "PlayerArena1");
        skill.isR = win;
        Input("wait 5");
        Assert.Equal(1, Count("PlayerArena1(Clone)"));
        Transform screen = Find(win ? "SystemWin(Clone)" : "SystemLose(Clone)").transform;
        Assert.Equal("PVP Battle Complete", screen.Find("textMeshStage").GetComponent<tk2dTextMesh>().text);
        Assert.Equal(win ? 25000 : 5000, GameManager.totalCoin);
        Assert.Equal(win ? "2" : "", Text("textMeshWave"));
        Assert.Equal(win ? "Double Kill" : null, Find("_arenaCombo")?.GetComponent<ComboNoti>().text.text);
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
        GameManager.totalCoin = GameManager.totalGem = money;
        Load("LoadingShop");
        Input("tap PVPModeDialog ChoiceMode" + mode, "wait 0.1");
        Assert.Equal(stop == "login", Output.ToString().Contains("Login Required"));
        Assert.Equal(stop == "name", Find("_EnterName") != null);
        Assert.Equal(stop == "fee", Find("textMesh" + mode)?.GetComponent<tk2dTextMesh>().color.g == 0);
        Assert.Equal(stop == "arena" ? "GamePlayArena" : "LoadingShop", Engine.Scene);
        Assert.Equal(stop == "arena" ? 0 : money, GameManager.totalGem);
        Assert.Equal(stop == "arena" ? 60 : 0, ArenaController.gemBonus);
    }
}
