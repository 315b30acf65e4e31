using UnityEngine;

// The player's health in battle.
public class PlayerController : MonoBehaviour
{
    public int hp;

    void Start()
    {
        hp = GameManager.totalHP;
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
