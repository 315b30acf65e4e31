using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Runs a PVP match: its players, the prize, kills, combos and the match's end.
public class ArenaController : MonoBehaviour
{
    public static int modePlay, countKill, coinBonus, gemBonus;
    public static List<PlayerArena> listPlayerArena = new List<PlayerArena>();
    static int streak;

    void Awake()
    {
        GameManager.isArena = true;
        // Built first in the scene: each PlayerArena adds itself in its own Awake.
        listPlayerArena = new List<PlayerArena>();
        countKill = 0;
        streak = 0;
        // The prize is twice the entry fee of the mode.
        coinBonus = modePlay == 0 ? 20000 : 0;
        gemBonus = modePlay == 1 ? 60 : 0;
    }

    void Start()
    {
        FindObjectOfType<UIGamePlayController>().SetMoney(0, 0);
    }

    void OnDestroy()
    {
        GameManager.isArena = false;
    }

    public static void PlayerDied(PlayerArena dead)
    {
        UIGamePlayController ui = FindObjectOfType<UIGamePlayController>();
        // A team's kills are the other team's dead players.
        ui.SetMoney(Dead(1), Dead(0));
        if (dead.photonView.isMine)
        {
            streak = 0;
            ui.Lose();
            return;
        }
        PlayerArena local = listPlayerArena.Find(p => p && p.photonView.isMine);
        if (local == null || dead.team == local.team)
        {
            return;
        }
        countKill++;
        streak++;
        ui.countKillArena++;
        ui.SetCombo(streak);
        if (!listPlayerArena.Any(p => p.team != local.team && p.hp > 0))
        {
            ui.Win();
        }
    }

    static int Dead(int team)
    {
        return listPlayerArena.Count(p => p.team == team && p.hp <= 0);
    }
}
