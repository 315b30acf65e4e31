/*
 * Static fields shared by every screen and battle; the static constructor fills the generated
 * stage waves and the experience caps before any field is first read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The game's shared state: settings, progress, the current battle and the stage tables.
public static class GameManager
{
    public static int key_sound = 1, key_music = 1;
    public static int isLogin, _typeLogin, rate, Tutorial, countAds, isShowAds, saveDay, saveYear;
    public static string userID = "", userName = "";
    public static int stage, key_stage, levelPlayer = 1, Exp, ExpSpecial, countEnemy;
    public static int totalCoin, totalGem, totalHP = 1000, totalPoint;
    public static int idGun, idWp, idSkin, idPet = -1, idZodiac = -1;
    public static int[] levelWeapon = new int[8], levelGun = new int[7], levelSkin = new int[10], levelPet = new int[4];
    /// <summary>
    /// bonusStage has 110 entries, covering stages 0 to 109, including the boss stages 100 to 109
    /// that EnemyController checks; DataInstace has waves only for stages 0 to 99.
    /// </summary>
    public static int[] packUnlock = new int[6], bonusStage = new int[110], levelZodiac = new int[4];
    public static int[] progressMission = new int[7], progressMissionDaily = new int[3], receive = new int[7];
    public static int[] levelTalentWp = new int[8], levelTalentGun = new int[8], levelTalentDef = new int[8];

    public static bool isArena, isMSGamePlay, isStop, isBlock, isDmg, isCrazy, isLion, isCR, isZodiac;
    public static int coinDrop, gemDrop, numberDmgCombo, BonusGift;
    public static List<GameObject> AllEnemy = new List<GameObject>();

    // DataInstace[stage][wave] lists enemy ids; ExpMaxlevelPlayer[level - 1] is that level's exp cap.
    public static int[][][] DataInstace = new int[100][][];
    public static int[] ExpMaxlevelPlayer = new int[99];

    static GameManager()
    {
        // Stage s: 3 + s/20 waves of 3 + s/25 enemies, drawn from the first 3 + s/5 enemy kinds.
        for (int s = 0; s < DataInstace.Length; s++)
        {
            // Stage 12 has 5 kinds and 3 waves of 3, with ids (12 + w + i) % 5; stage 99 has 18
            // kinds and 7 waves of 6, so ids stay within 0 to 17.
            int kinds = Math.Min(18, 3 + s / 5);
            DataInstace[s] = new int[3 + s / 20][];
            for (int w = 0; w < DataInstace[s].Length; w++)
            {
                DataInstace[s][w] = new int[3 + s / 25];
                for (int i = 0; i < DataInstace[s][w].Length; i++)
                {
                    DataInstace[s][w][i] = (s + w + i) % kinds;
                }
            }
        }
        for (int l = 0; l < ExpMaxlevelPlayer.Length; l++)
        {
            // Level 1 caps at 500 and each level adds 250, so level 99 caps at 25000.
            ExpMaxlevelPlayer[l] = 500 + 250 * l;
        }
    }
}
