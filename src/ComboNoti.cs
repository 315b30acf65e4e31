/*
 * Shows the multi-kill name for a streak of two or more kills and plays the matching sound.
 */
using UnityEngine;

// The arena's multi-kill notice.
public class ComboNoti : MonoBehaviour
{
    public tk2dTextMesh text;

    public void SetNewCombo(int times)
    {
        if (times < 2)
        {
            return;
        }
        string[] names = { "Double Kill", "Triple Kill", "Ultra Kill", "Penta Kill" };
        // Streaks of five or more clamp to Penta Kill: times 3 gives index 1, Triple Kill; times 7
        // gives index 3.
        int index = Mathf.Min(times, 5) - 2;
        text.text = names[index];
        text.Commit();
        gameObject.SetActive(true);
        if (index == 0)
        {
            AudioController.Instance.SoundDoubleKill();
        }
        else if (index == 1)
        {
            AudioController.Instance.SoundTripleKill();
        }
        else if (index == 2)
        {
            AudioController.Instance.SoundUltraKill();
        }
        else
        {
            AudioController.Instance.SoundPentaKill();
        }
    }
}
