using UnityEngine;

// The skill tree screen: holds the chosen zodiac.
public class SkillTreeController : MonoBehaviour
{
    public void SetSelectedZodiac(int type)
    {
        GameManager.idZodiac = type;
    }
}
