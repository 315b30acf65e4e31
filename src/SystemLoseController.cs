/*
 * Fills the defeat screen's labels from the current stage, the kill count and the drop counts, and
 * offers replay or home. In arena mode it shows zero rewards, hides replay and returns early.
 * Otherwise it names the stage from crrStage: 0–99 are regular stages, 100–109 are bosses, and any
 * higher value is the black hole.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SystemLoseController : MonoBehaviour
{
    public int crrStage;
    public int countKillE;
    public tk2dTextMesh textMeshStage;
    public tk2dTextMesh textMeshGem, textMeshGemdrop;
    public tk2dTextMesh textMeshCoin, textMeshCoinDrop;
    public tk2dTextMesh textMeshKill;
    public GameObject btnReplay;

    void Start()
    {
        if (GameManager.isArena)
        {
            btnReplay.SetActive(false);
            textMeshStage.text = "PVP Battle Complete";
            textMeshCoin.text = "0";
            textMeshCoinDrop.text = "(+" + 0 + ")";
            textMeshGem.text = "0";
            textMeshGemdrop.text = "(+" + 0 + ")";
            textMeshKill.text = countKillE.ToString();
            textMeshKill.ToString();
            return;
        }
        
        // Stages are zero-based, so crrStage 4 shows "Stage 5 Failed". At 104, the boss branch
        // gives 104 − 99 = "Boss 5 Failed".
        if (crrStage < 100)
        {
            textMeshStage.text = "Stage " + (crrStage + 1) + " Failed";
        }
        else if (crrStage < 110)
        {
            textMeshStage.text = "Boss " + (crrStage - 99) + " Failed";
        }
        else
        {
            textMeshStage.text = "Black Hole Failed";
        }
        // Earned totals show "0". Only the coins and gems dropped during the run appear, in
        // parentheses.
        textMeshCoin.text = "0";
        textMeshCoinDrop.text = "(+" + GameManager.coinDrop.ToString() + ")";
        textMeshGem.text = "0";
        textMeshGemdrop.text = "(+" + GameManager.gemDrop.ToString() + ")";
        textMeshKill.text = countKillE.ToString();
        textMeshKill.ToString();
        // While Tutorial equals 1, the player can only go home.
        if (GameManager.Tutorial == 1)
        {
            btnReplay.SetActive(false);
        }
    }
    void OnclickReplay()
    {
        AudioController.Instance.SoundButtonAll();
        // Replay restarts the same stage by writing it to GameManager.stage before the loading
        // scene runs.
        GameManager.stage = this.crrStage;
        SceneManager.LoadScene("LoadingGamePlay");
    }
    void OnclickHome()
    {
        AudioController.Instance.SoundButtonAll();
        SceneManager.LoadScene("LoadingShop");
    }
}
