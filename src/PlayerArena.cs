using UnityEngine;

// A fighter in the PVP arena: its team and health.
public class PlayerArena : Photon.MonoBehaviour
{
    public int team, hp;

    void Awake()
    {
        ArenaController.listPlayerArena.Add(this);
    }

    public void HitPlayerPVP(int damage, GameObject attacker)
    {
        if (hp <= 0)
        {
            return;
        }
        hp -= damage;
        if (hp <= 0)
        {
            ArenaController.PlayerDied(this);
            Destroy(gameObject);
        }
    }
}
