/*
 * Checks the music and sound keys, the menu's login flow, restores from the save server,
 * SaveAllGame, and the map with its stage window. Saved lists the GameManager fields a server save
 * holds. ServerFile writes a save for user "u1" with each of those fields at 0 plus given lines,
 * and sets the sign-in id so a social login finds that save. Each test taps buttons through
 * scripted input. It then compares GameManager statics, popup text in the captured output, and the
 * save file's contents.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Music and sound, the menu, sign-in and cloud save, the map and its stage window.
public class MenuTests : GameTest
{
    /// <summary>
    /// Each space-separated name is looked up as a public static field of GameManager.
    /// </summary>
    static readonly FieldInfo[] Saved = ("rate Tutorial key_stage levelPlayer totalCoin totalGem totalHP totalPoint idGun idWp idSkin idPet idZodiac Exp ExpSpecial"
        + " saveDay saveYear isShowAds countEnemy userName levelWeapon levelGun levelSkin levelPet progressMission receive progressMissionDaily"
        + " levelTalentWp levelTalentGun levelTalentDef levelZodiac bonusStage").Split(' ').Select(n => typeof(GameManager).GetField(n)).ToArray();

    // A save of every tag (0 each, but the one missing), then the given lines.
    void ServerFile(string text, string missing = null)
    {
        Directory.CreateDirectory(SaveDir);
        // Lines have the form tag=value. The extra text follows the zeros, and the key_stage=25
        // case expects 25, so a later line for a tag is the one restored.
        File.WriteAllText(Path.Combine(SaveDir, "u1"), string.Join("\n", Saved.Where(f => f.Name != missing).Select(f => f.Name + "=0")) + "\n" + text);
        Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "u1");
    }

    [Fact]
    public void MusicMutesByKeyAndInBattleAndEffectsPlayOnlyWithSoundOn()
    {
        Load(Scenes.First);
        AudioSource music = Find<AudioSource>("BGmusic");
        Assert.False(music.mute);
        // Clearing the music key mutes the background music by the next frame.
        GameManager.key_music = 0;
        Engine.Frame();
        Assert.True(music.mute);
        GameManager.key_music = 1;
        Load("LoadingShop");
        Assert.False(music.mute);
        Input("tap Map0 OnclickMap", "wait 0.9");
        // A button sound lasts about a second: present at 0.9 s, gone by 1.1 s.
        Assert.Equal(1, Count("Audio: buttonAll"));
        Input("wait 0.2");
        Assert.Equal(0, Count("Audio: buttonAll"));
        GameManager.key_sound = 0;
        // With the sound key off, a tap plays no button sound, and entering a battle mutes the
        // music until the shop loads again.
        Input("tap Stage(Clone)#0 OnclickStage", "wait 0.1");
        Assert.Equal(0, Count("Audio: buttonAll"));
        Assert.True(music.mute);
        Load("LoadingShop");
        Assert.False(music.mute);
    }

    [Fact]
    public void MenuAsksToLogInOffersLoginToAGuestAndPlayOpensTheShop()
    {
        Load(Scenes.First);
        Input("wait 3");
        // On first launch the login dialog shows and the menu's login button doesn't. After a
        // guest login the button shows; after a social sign-in neither shows.
        Assert.Equal((1, 0), (Count("LoginSocial"), Count("btnLogin")));
        Input("tap LoginSocial LoginWithGuest");
        Load("Menu");
        Assert.Equal((0, 1), (Count("LoginSocial"), Count("btnLogin")));
        Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "u1");
        Input("tap Menu ClickLoginOpen", "tap LoginSocial LoginWithFB", "wait 0.5");
        Assert.Contains("Popup: Login Successful", Output.ToString());
        Load("Menu");
        Assert.Equal((0, 0), (Count("LoginSocial"), Count("btnLogin")));
        Input("tap Menu OnclickPlay", "wait 0.1");
        Assert.Equal("LoadingShop", Engine.Scene);
    }

    [Theory]
    [InlineData("LoginWithGuest", 2, "", 0)]
    [InlineData("LoginWithFB", 0, "u1", 25)]
    [InlineData("LoginWithGG", 1, "u1", 25)]
    public void LoginSetsItsTypeAndASignInRestoresTheUsersServerSave(string login, int type, string user, int stage)
    {
        ServerFile("key_stage=25");
        Load("Menu");
        Input("tap LoginSocial " + login, "wait 2");
        // A guest gets type 2, no user id and no restore; Facebook is type 0 and Google type 1,
        // and both restore stage key 25.
        Assert.Equal((0, 1, type, user, stage), (Count("LoginSocial"), GameManager.isLogin, GameManager._typeLogin, GameManager.userID, GameManager.key_stage));
    }

    // A sign-in fails, or after it the save server can't be reached, or one download of the restore fails;
    // the next save then leaves the user's server file alone.
    [Theory]
    [InlineData("LoginWithFB", "Please login to sync other devices!", null)]
    [InlineData("LoginWithGG", "Please check your connection and try again!", null)]
    [InlineData("LoginWithFB", "Please check your connection and try again!", "unreachable")]
    [InlineData("LoginWithGG", "Please check your connection and try again!", "levelZodiac")]
    public void FailedSignInShowsThePopupAndKeepsTheDialog(string login, string message, string failure)
    {
        if (failure == "unreachable")
        {
            // A file in the folder's place makes the save server unreachable.
            File.WriteAllText(SaveDir, "");
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "u1");
        }
        else if (failure != null)
            ServerFile("", failure);
        // The server file is read before the attempt, so it can be compared after the next save.
        string file = Path.Combine(SaveDir, "u1"), server = File.Exists(file) ? File.ReadAllText(file) : null;
        Load("Menu");
        Input("tap LoginSocial " + login, "wait 2");
        Assert.Contains("Popup: Login Failed - " + message, Output.ToString());
        // The dialog stays, login and user id stay unset, and the loading panel is gone.
        Assert.Equal((1, 0, "", 0), (Count("LoginSocial"), GameManager.isLogin, GameManager.userID, Count("_loadingLogin")));
        SaveGameController.SaveAllGame();
        if (server != null)
            Assert.Equal(server, File.ReadAllText(file));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RestoreFromAnOldSaveGrowsItsShortArraysKeepingTheValues()
    {
        var old = new[] { ("bonusStage", 88), ("levelWeapon", 7), ("levelGun", 6), ("levelSkin", 9), ("levelPet", 3) };
        // Old saves hold shorter arrays, e.g. bonusStage with 88 entries.
        ServerFile(string.Join("\n", old.Select(t => t.Item1 + "=" + string.Join(",", Enumerable.Range(1, t.Item2)))));
        Load("Menu");
        Input("tap LoginSocial LoginWithFB", "wait 2");
        // Entries 1 to 80 keep their places, 81 to 88 move to indexes 100 to 107 after 20 zeros,
        // and 2 zeros end the array: 80 + 20 + 8 + 2 = 110.
        Assert.Equal(Enumerable.Range(1, 80).Concat(new int[20]).Concat(Enumerable.Range(81, 8)).Concat(new int[2]), GameManager.bonusStage);
        foreach (var (tag, n) in old.Skip(1))
            Assert.Equal(Enumerable.Range(1, n).Append(0), (int[])typeof(GameManager).GetField(tag).GetValue(null));
    }

    [Fact]
    public void SaveAllGameStoresEveryRestoredValueAndALoginRestoresIt()
    {
        // Each int field gets i + 2, each string gets "Ann", and each array gets i + k at index k
        // with its current length, so every field holds a distinct, non-default value.
        object[] values = Saved.Select((f, i) => f.FieldType == typeof(int) ? i + 2 : f.FieldType == typeof(string) ? "Ann"
            : (object)((int[])f.GetValue(null)).Select((_, k) => i + k).ToArray()).ToArray();
        for (int i = 0; i < Saved.Length; i++)
            Saved[i].SetValue(null, values[i]);
        // The save is written to the file "u1", which a sign-in as u1 then reads back.
        LoginSocial._myFile = "u1";
        SaveGameController.SaveAllGame();
        foreach (FieldInfo f in Saved)
            f.SetValue(null, f.FieldType == typeof(int) ? 0 : null);
        Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "u1");
        Load("Menu");
        Input("tap LoginSocial LoginWithFB", "wait 2");
        Assert.Equal(values, Saved.Select(f => f.GetValue(null)));
    }

    [Fact]
    public void MapShowsProgressAndATapOpensAnOpenPlanetsStageWindowOnly()
    {
        // Stage key 25 fills the first two planets (10/10 each), puts the third at 5/10, and
        // leaves the fourth blank and locked.
        GameManager.key_stage = 25;
        Load(Scenes.First);
        Load("LoadingShop");
        Assert.Equal(new[] { "10/10", "10/10", "5/10", "" }, Enumerable.Range(0, 4).Select(i => Find<Spine.MapController>("Map" + i).textMeshStage.text));
        Assert.Equal(2, Count("stBoss"));
        // A locked planet opens no stage window; an open one opens its own, with id 2 titled
        // URANUS.
        Input("tap Map3 OnclickMap", "wait 1");
        Assert.Equal(0, Count("WindowStage(Clone)"));
        Input("tap Map2 OnclickMap", "wait 1");
        WindowStageController window = Find<WindowStageController>("WindowStage(Clone)");
        Assert.Equal((2, "URANUS"), (window.idWindow, window.textMeshtitle.text));
    }

    [Theory]
    [InlineData(29, false, "", false)]
    [InlineData(30, true, "0/10", false)]
    [InlineData(39, true, "9/10", false)]
    [InlineData(40, true, "10/10", true)]
    public void PlanetLockAndProgressAtItsEdges(int keyStage, bool open, string text, bool boss)
    {
        GameManager.key_stage = keyStage;
        Load("LoadingShop");
        Spine.MapController map = Find<Spine.MapController>("Map3");
        // The fourth planet opens at stage key 30. Its text shows key_stage - 30 out of 10, and
        // the boss marker shows only at 10/10.
        Assert.Equal((open, open, open ? "planet4_select" : "planet4_lock", text, boss),
            (map.GetComponent<BoxCollider>().enabled, map.Planet.activeSelf, map.GetComponent<tk2dSprite>().spriteName, map.textMeshStage.text, map.stBoss.activeSelf));
    }

    [Fact]
    public void StageWindowLaysOutTenStagesStartsAnUnlockedOneAndCloses()
    {
        GameManager.key_stage = 12;
        Load(Scenes.First);
        Load("LoadingShop");
        Input("tap Map1 OnclickMap", "wait 1");
        WindowStageController window = Find<WindowStageController>("WindowStage(Clone)");
        Vector3[] at = window.board.Cast<Transform>().Select(t => t.localPosition).ToArray();
        Assert.Equal("MARS", window.textMeshtitle.text);
        // Ten stages sit in two rows of five at y 0.7 and -0.7, the rows sharing the same five x
        // positions.
        Assert.Equal(Enumerable.Repeat(0.7f, 5).Concat(Enumerable.Repeat(-0.7f, 5)), at.Select(p => p.y));
        Assert.Equal(at.Take(5).Select(p => p.x), at.Skip(5).Select(p => p.x));
        Assert.Equal(5, at.Select(p => p.x).Distinct().Count());
        // Stage #3 of the second planet is beyond stage key 12, so the tap leaves the shop loaded.
        Input("tap Stage(Clone)#3 OnclickStage", "wait 0.1");
        Assert.Equal("LoadingShop", Engine.Scene);
        Input("tap WindowStage(Clone) OnclickClose", "wait 0.6");
        Assert.Equal(0, Count("WindowStage(Clone)"));
        // Stage #2 of the second planet is stage 12, within the key, so it starts that battle.
        Input("tap Map1 OnclickMap", "wait 1", "tap Stage(Clone)#2 OnclickStage", "wait 0.1");
        Assert.Equal(("LoadingGamePlay", 12), (Engine.Scene, GameManager.stage));
    }
}
