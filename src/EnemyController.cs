/*
 * Strikes the Player-tagged object at most once a second while it is within 1.5 units on x; the
 * hit that takes hp to 0 or below raises EnemyKilled, adds the coin to both coin totals and
 * destroys the enemy.
 */
using System;
using UnityEngine;

// An enemy's stats, its hits on the player within reach and its death: it pays its coin, as a boss stage's
// last enemy wins, and leaves AllEnemy when its object is destroyed.
public class EnemyController : MonoBehaviour
{
    public int hp, damage, coin;
    public event EventHandler EnemyKilled;
    bool dead;
    float nextHit;
    GameObject player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        if (dead || player == null || Mathf.Abs(player.transform.position.x - transform.position.x) > 1.5f || Time.time < nextHit)
        {
            return;
        }
        nextHit = Time.time + 1f;
        player.GetComponent<PlayerController>().Hit_Enemy(damage);
    }

    void OnDestroy()
    {
        GameManager.AllEnemy.Remove(gameObject);
    }

    public void SetDataEndless(float hpFactor, int dmgFactor, int coin)
    {
        // hp is truncated after scaling: 150 × 1.5 gives 225, and 101 × 1.5 gives 151.
        hp = (int)(hp * hpFactor);
        damage *= dmgFactor;
        this.coin = coin;
    }

    public void Hit_Player(int damage, int type, bool isDame, bool isDamePlayer)
    {
        // dead stops a second killing hit from paying the coin twice.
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
        if (EnemyKilled != null)
        {
            EnemyKilled(this, EventArgs.Empty);
        }
        GameManager.coinDrop += coin;
        GameManager.totalCoin += coin;
        AudioController.Instance.SoundEnemyDie();
        Destroy(gameObject);
        // Destroy is deferred, so this enemy is still in AllEnemy but already marked dead; on
        // stages 100 to 109 the battle is won when every listed enemy is dead, and an empty list
        // also counts.
        if (GameManager.stage >= 100 && GameManager.stage < 110 && GameManager.AllEnemy.TrueForAll(e => e.GetComponent<EnemyController>().dead))
        {
            FindObjectOfType<UIGamePlayController>().Win();
        }
    }
}
