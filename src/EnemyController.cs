using System;
using UnityEngine;

// An enemy's stats and death: it leaves AllEnemy, pays its coin and, as a boss stage's last enemy, wins.
public class EnemyController : MonoBehaviour
{
    public int hp, damage, coin;
    public event EventHandler EnemyKilled;
    bool dead;

    public void SetDataEndless(float hpFactor, int dmgFactor, int coin)
    {
        hp = (int)(hp * hpFactor);
        damage *= dmgFactor;
        this.coin = coin;
    }

    public void Hit_Player(int damage, int type, bool isDame, bool isDamePlayer)
    {
        if (dead)
        {
            return;
        }
        hp -= damage;
        if (hp > 0)
        {
            return;
        }
        dead = true;
        GameManager.AllEnemy.Remove(gameObject);
        if (EnemyKilled != null)
        {
            EnemyKilled(this, EventArgs.Empty);
        }
        GameManager.coinDrop += coin;
        GameManager.totalCoin += coin;
        AudioController.Instance.SoundEnemyDie();
        Destroy(gameObject);
        if (GameManager.stage >= 100 && GameManager.stage < 110 && GameManager.AllEnemy.Count == 0)
        {
            FindObjectOfType<UIGamePlayController>().Win();
        }
    }
}
