using UnityEngine;

// The map screen's wallet texts and stage window.
public class SelectMapController : MonoBehaviour
{
    public tk2dTextMesh textMeshCoin, textMeshGem;

    void Awake()
    {
        // Back from a battle, left paused or slowed: time runs and the menu music plays again.
        Time.timeScale = 1;
        GameManager.isMSGamePlay = false;
    }

    void Update()
    {
        textMeshCoin.text = GameManager.totalCoin.ToString();
        textMeshCoin.Commit();
        textMeshGem.text = GameManager.totalGem.ToString();
        textMeshGem.Commit();
    }

    public void ShowWindowStage(int idMap)
    {
        GameObject window = Instantiate(Resources.Load("SelectMap/WindowStage")) as GameObject;
        window.GetComponent<WindowStageController>().idWindow = idMap;
    }

    public void ChangeColortextCoin()
    {
        Flash(textMeshCoin);
    }

    public void ChangeColortextGem()
    {
        Flash(textMeshGem);
    }

    void Flash(tk2dTextMesh text)
    {
        text.color = Color.red;
        CancelInvoke("ResetColor");
        Invoke("ResetColor", 0.5f);
    }

    void ResetColor()
    {
        textMeshCoin.color = Color.white;
        textMeshGem.color = Color.white;
    }
}
