using UnityEngine;
using UnityEngine.SceneManagement;

// A stage button in the stage window; starts its stage when it is unlocked.
public class StageController : MonoBehaviour
{
    public int idStage, idMap;

    private void OnclickStage()
    {
        int stage = idMap * 10 + idStage;
        if (stage <= GameManager.key_stage)
        {
            AudioController.Instance.SoundButtonAll();
            GameManager.stage = stage;
            SceneManager.LoadScene("LoadingGamePlay");
        }
    }
}
