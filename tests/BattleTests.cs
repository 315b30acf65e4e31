/*
 * Runs battles by setting the stage and tutorial statics, loading the gameplay scene and advancing
 * time with Engine.Run. Enemies are killed directly with HitAll or by skill animations spawned at
 * their x positions. Assertions read the win and loss screens' texts through On, along with
 * statics such as coins, experience, stage keys, rating and the save file. Battle loads the first
 * scene only when no AudioController exists, then returns the scene's controller. Tests compare
 * that controller to null to see whether a replay destroyed it. FightUntil alternates hits and
 * one-second runs until a given screen exists.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Wave, boss and endless battles, loss, pause, health buff, tutorial; the battle rules.
public class BattleTests : GameTest
{
    /// <summary>
    /// Names of the cloned result screens that Find looks up.
    /// </summary>
    const string Win = "SystemWin(Clone)", Lose = "SystemLose(Clone)";

    // Tutorial 2: past the tutorial, as its missing code would leave it.
    static UIGamePlayController Battle(int stage, int tutorial = 2)
    {
        GameManager.stage = stage;
        GameManager.Tutorial = tutorial;
        // The first scene is loaded only when no AudioController exists yet, so a battle started
        // after it, such as a replay in a loop, doesn't reload it.
        if (AudioController.Instance == null)
            Load(Scenes.First);
        Load("LoadingGamePlay");
        // Tests keep this reference; it compares equal to null once a replay or scene change
        // destroys the controller.
        return Object.FindObjectOfType<UIGamePlayController>();
    }

    // As the missing player attack code would: a hit on every enemy alive.
    static void HitAll(int damage = 100000)
    {
        // Iterates a copy, so changes the hits make to AllEnemy don't disturb the loop.
        foreach (GameObject e in GameManager.AllEnemy.ToList())
            e.GetComponent<EnemyController>().Hit_Player(damage, 0, false, true);
    }

    /// <summary>
    /// Reads the text of a named child of a screen; it throws if the screen isn't present yet.
    /// </summary>
    static string On(string screen, string text) => Find(screen).transform.Find(text).GetComponent<tk2dTextMesh>().text;

    static void FightUntil(string screen)
    {
        // At most 60 rounds of one second each, so a fight that never ends fails the following
        // assertions instead of hanging.
        for (int i = 0; i < 60 && Find(screen) == null; i++)
        {
            HitAll();
            Engine.Run(1);
        }
        // A further 0.1 s runs after the screen appears or the limit is reached.
        Engine.Run(0.1f);
    }

    [Fact]
    public void WaveStageFromTheMapIsWonByKillsThatRaiseExpAndMeterThenPaysAdvancesAndSaves()
    {
        GameManager.Tutorial = 2;
        // Exp starts at 495, so the stage's kills cross a level: the test expects level 2 with 80
        // experience left over.
        GameManager.Exp = 495;
        GameManager.idZodiac = 0;
        // ExpSpecial goes from 45 to 50, and at that value the special meter's clip rect has y at
        // 0.
        GameManager.ExpSpecial = 45;
        Load(Scenes.First);
        Load("LoadingShop");
        // Opens the first planet's window, taps its first stage, and waits for the battle to load.
        Input("tap Map0 OnclickMap", "wait 1", "tap Stage(Clone)#0 OnclickStage", "wait 2.5");
        Assert.Equal(1, Count("BG(Clone)"));
        // The max wave text equals the number of waves in the first entry of DataInstace.
        Assert.Equal(GameManager.DataInstace[0].Length + "", Text("textMeshMaxWave"));
        for (int i = 0; i < 20 && Find(Win) == null; i++)
        {
            // One skill per distinct enemy x position, cast from the enemy's own spot; at most 20
            // rounds.
            foreach (float x in GameManager.AllEnemy.Select(e => e.transform.position.x).Distinct().ToList())
                Input("spawn Skill/CompleteAnim " + (int)x + " -2");
            Input("wait 1");
        }
        Input("wait 0.1");
        Assert.Equal("Wave 3", Text("textMeshWave"));
        Assert.Equal(2, GameManager.levelPlayer);
        Assert.Equal(8 * 10, GameManager.Exp);
        Assert.Equal(50, GameManager.ExpSpecial);
        Assert.Equal(0, Find<tk2dClippedSprite>("clipSpecial").ClipRect.y);
        // A first clear of stage 1 pays 2000 coins and 15 gems for 9 kills.
        Assert.Equal(("Stage 1 Complete", "2000", "15", "9"), (On(Win, "textMeshStage"), On(Win, "textMeshCoin"), On(Win, "textMeshGem"), On(Win, "textMeshKill")));
        // Coins picked up during the fight, counted in coinDrop, come on top of the prize.
        Assert.Equal(2000 + GameManager.coinDrop, GameManager.totalCoin);
        Assert.Equal(1, GameManager.key_stage);
        // The save file named by LoginSocial._myFile in the save folder now holds the advanced
        // stage key.
        Assert.Contains("key_stage=1", File.ReadAllLines(Path.Combine(SaveDir, LoginSocial._myFile)));
        Input("tap SystemWin(Clone) OnclickReplay", "wait 2.5");
        FightUntil(Win);
        // Replaying a cleared stage pays less: 500 coins and 4 gems against 2000 and 15.
        Assert.Equal(("500", "4"), (On(Win, "textMeshCoin"), On(Win, "textMeshGem")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BossStageSpawnsItsBossWhoseDeathWins()
    {
        // Stage 100 is the first boss; key_stage is set to 100 so it is reachable.
        GameManager.key_stage = 100;
        Battle(100);
        Engine.Run(2.5f);
        Assert.Equal("Boss 1", Text("textMeshStage"));
        Assert.Equal("Enemy21(Clone)", Assert.Single(GameManager.AllEnemy).name);
        // 1000 damage doesn't kill the boss, so no win screen follows.
        HitAll(1000);
        Engine.Run(5);
        Assert.Null(Find(Win));
        HitAll();
        Engine.Run(5);
        Assert.Equal(("Boss 1 Complete", "12000", "40"), (On(Win, "textMeshStage"), On(Win, "textMeshCoin"), On(Win, "textMeshGem")));
        Assert.Null(Find("btnNext"));
        // A boss win leaves both stage and key_stage at 100, and the win screen has no next
        // button.
        Assert.Equal((100, 100), (GameManager.stage, GameManager.key_stage));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EndlessKillTiersBringEachBossOnceAndRaiseTheScaling()
    {
        // A large saved health keeps the player alive through six rounds of enemy hits.
        GameManager.totalHP = 100000; // a saved health that outlasts the enemies' hits
        Battle(110);
        Engine.Run(3);
        Assert.Equal("Black Hole", Text("textMeshStage"));
        Assert.Equal(8, GameManager.AllEnemy.Count);
        var seen = new System.Collections.Generic.List<(int, int, int)>();
        for (int i = 0; i < 6; i++)
        {
            foreach (EnemyController e in GameManager.AllEnemy.Select(o => o.GetComponent<EnemyController>()))
            {
                // Strips the "Enemy" prefix and the "(Clone)" suffix, e.g. "Enemy21(Clone)" gives
                // Substring(5, 7 - 5) = "21".
                int id = int.Parse(e.name.Substring(5, e.name.IndexOf('(') - 5));
                // Health is recorded in tenths of the prefab's health, so 10 means unscaled and 25
                // means 2.5 times.
                seen.Add((id, e.coin, e.hp * 10 / ((GameObject)Resources.Load("Enemy/" + id)).GetComponent<EnemyController>().hp));
            }
            HitAll();
            Engine.Run(5);
        }
        // Three tiers appear in order: 20 coins at 1x health, 25 at 1.5x, 30 at 2.5x.
        Assert.Equal(new[] { (20, 10), (25, 15), (30, 25) }, seen.Select(s => (s.Item2, s.Item3)).Distinct());
        // Only bosses 21 and 22 appear among ids above 20, each once and in that order.
        Assert.Equal(new[] { 21, 22 }, seen.Select(s => s.Item1).Where(id => id > 20));
        Assert.Empty(Engine.Errors);
    }

    // As the missing joystick code would: the player walks up to an enemy, whose hits take a small
    // restored totalHP to 0; the loss screen shows 2 s (scaled by 0.5) later.
    static void StandAmongEnemies()
    {
        // Three seconds let the enemies spawn; the player is then put at the first enemy's x on
        // the ground line, and six seconds let its hits land and the loss screen appear.
        Engine.Run(3);
        Find("Player").transform.position = new Vector3(GameManager.AllEnemy[0].transform.position.x, -2.05f, 0);
        Engine.Run(6);
    }

    [Theory]
    [InlineData(5, "Stage 6 Failed")]
    [InlineData(104, "Boss 5 Failed")]
    [InlineData(115, "Black Hole Failed")]
    public void EnemyHitsLoseTheBattleWhichShowsTheStageNoWinThenReplaysOrGoesHome(int stage, string text)
    {
        // A health of 10 makes a few enemy hits enough to lose.
        GameManager.totalHP = 10;
        UIGamePlayController ui = Battle(stage);
        StandAmongEnemies();
        Assert.Equal(text, On(Lose, "textMeshStage"));
        // Killing every enemy after the loss must not bring up a win screen.
        HitAll();
        Engine.Run(5);
        Assert.Null(Find(Win));
        // A replay reloads the battle and destroys the old controller, then the same loss is
        // played again.
        Input("tap SystemLose(Clone) OnclickReplay", "wait 0.1");
        Assert.True(ui == null);
        StandAmongEnemies();
        Assert.Equal(text, On(Lose, "textMeshStage"));
        Input("tap SystemLose(Clone) OnclickHome", "wait 0.1");
        // Going home from the loss screen returns to the shop with time back at normal speed.
        Assert.Equal(("LoadingShop", 1f), (Engine.Scene, Time.timeScale));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PauseFreezesTogglesSoundAndMusicThenContinuesReplaysOrLeaves()
    {
        UIGamePlayController ui = Battle(0);
        Input("tap UIGamePlay OnclickPause", "wait 3");
        // While paused, time is frozen: three seconds spawn no enemy, and the joystick is hidden.
        Assert.Equal((0f, 0, false), (Time.timeScale, GameManager.AllEnemy.Count, ui.systemJoytick.activeSelf));
        Input("tap systemPause(Clone) OnclickSound", "tap systemPause(Clone) OnclickMusic", "wait 0.1");
        // One tap each turns sound and music off, mutes the battle audio and shows both OFF icons.
        Assert.Equal((0, 0, true, true, true), (GameManager.key_sound, GameManager.key_music, ui.AudioGamePlay.mute, Find("OFFSound") != null, Find("OFFMusic") != null));
        // Tapping both again turns them back on before Continue closes the pause window.
        Input("tap systemPause(Clone) OnclickSound", "tap systemPause(Clone) OnclickMusic", "tap systemPause(Clone) OnclickContinue", "wait 0.5");
        Assert.Equal((1, 1, false), (GameManager.key_sound, GameManager.key_music, ui.AudioGamePlay.mute));
        Assert.Equal((1f, true), (Time.timeScale, ui.systemJoytick.activeSelf));
        Assert.Null(Find("systemPause(Clone)"));
        // Replay from the pause window reloads stage 1 and resets the time scale to 1.
        Input("tap UIGamePlay OnclickPause", "tap systemPause(Clone) OnclickReplay", "wait 0.1");
        Assert.True(ui == null);
        Assert.Equal(("Stage 1", 1f), (Text("textMeshStage"), Time.timeScale));
        Input("tap UIGamePlay OnclickPause", "tap systemPause(Clone) OnclickMenu", "wait 0.1");
        Assert.Equal(("LoadingShop", 1f), (Engine.Scene, Time.timeScale));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HealthBuffRestoresThenIgnoresTapsForThirtySeconds()
    {
        Battle(0);
        PlayerController player = Find<PlayerController>("Player");
        player.transform.position = new Vector3(-13, -2.05f, 0); // out of the enemies' reach, as the joystick would take it
        player.hp = 10;
        // The first tap restores full health and starts a 30-second countdown, which shows 20
        // after 10 s.
        Input("tap UIGamePlay OnClickHealth", "wait 10");
        Assert.Equal((GameManager.totalHP, "20"), (player.hp, Text("txtTimeClipHealth")));
        player.hp = 10;
        // A tap during the countdown doesn't heal; by 30.5 s the countdown text is gone and the
        // next tap heals again.
        Input("tap UIGamePlay OnClickHealth", "wait 20.5");
        Assert.Equal(10, player.hp);
        Assert.Null(Find("txtTimeClipHealth"));
        Input("tap UIGamePlay OnClickHealth");
        Assert.Equal(GameManager.totalHP, player.hp);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TutorialHidesTheControlsAndWaitsForStartInstanceStage1()
    {
        // Tutorial 0 keeps enemies, pause and joystick away until StartInstanceStage1 is tapped,
        // which spawns 3 enemies.
        UIGamePlayController ui = Battle(0, 0);
        Engine.Run(5);
        Assert.Equal((0, false, false), (GameManager.AllEnemy.Count, ui.btnPause.activeSelf, ui.systemJoytick.activeSelf));
        Input("tap UIGamePlay StartInstanceStage1", "wait 0.5");
        Assert.Equal((3, true), (GameManager.AllEnemy.Count, ui.systemJoytick.activeSelf));
    }

    [Theory]
    [InlineData(9, 0, "5000", "45")]
    [InlineData(9, 1, "1250", "7")]
    [InlineData(109, 0, "480000", "800")]
    [InlineData(109, 1, "120000", "80")]
    public void FirstAndRepeatClearsOfATenthStageAndABossPayTheirBonus(int stage, int cleared, string coin, string gem)
    {
        // 0 marks a first clear. Stage 9 pays 5000/45 first and 1250/7 on repeat; boss 109 pays
        // 480000/800 first and 120000/80 on repeat.
        GameManager.bonusStage[stage] = cleared;
        Battle(stage);
        FightUntil(Win);
        Assert.Equal((coin, gem), (On(Win, "textMeshCoin"), On(Win, "textMeshGem")));
        // After any clear, the stage is marked as cleared.
        Assert.Equal(1, GameManager.bonusStage[stage]);
    }

    [Fact]
    public void ALossAfterTheWinIsIgnored()
    {
        UIGamePlayController ui = Battle(100);
        Engine.Run(2.5f);
        HitAll();
        // Lose is called right after a killing blow; the win screen already shown stays, and no
        // loss screen follows.
        ui.Lose();
        Engine.Run(5);
        Assert.Equal((true, false), (Find(Win) != null, Find(Lose) != null));
    }

    [Fact]
    public void EveryFifthBattleEndAsksForARatingUntilThePlayerRates()
    {
        // Starting at stage key 2, eleven losses are run one after another on the same captured
        // output.
        GameManager.key_stage = 2;
        for (int end = 1; end <= 11; end++)
        {
            Battle(0).Lose();
            Engine.Run(4.5f);
            // Split gives one more piece than there are prompts: no prompt in the first five ends,
            // one at the sixth, and after the rating none at the eleventh.
            Assert.Equal(end < 6 ? 1 : 2, Output.ToString().Split("Rate prompt").Length);
            if (end == 6)
                Input("rate");
        }
        Assert.Equal(1, GameManager.rate);
    }
}
