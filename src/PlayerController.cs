using UnityEngine;

// The player's health in battle: the first time enemies' hits take it to 0, the battle is lost.
public class PlayerController : MonoBehaviour
{
    public int hp;
    bool lost;

    void Start()
    {
        hp = GameManager.totalHP;
    }

    public void Hit_Enemy(int damage)
    {
        hp -= damage;
        if (hp <= 0 && !lost)
        {
            lost = true;
            FindObjectOfType<UIGamePlayController>().Lose();
        }
    }

    public void OnclickBuffHealth()
    {
        hp = GameManager.totalHP;
    }

    public void LevelUp()
    {
        AudioController.Instance.SoundLevelUp();
        hp = GameManager.totalHP;
    }
}
