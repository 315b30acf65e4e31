/*
 * Opens a map window that scales in and shows the map name for idWindow. It fills the board with
 * ten stage buttons loaded from Resources, each told its map and stage index. Closing scales the
 * window out and destroys it.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
public class WindowStageController : MonoBehaviour
{
    public int idWindow;
    public Transform board;
    public BoxCollider btnclose;
    public tk2dTextMesh textMeshtitle;
    string[] nameMap = new string[] { "SATURN", "MARS", "URANUS", "PEFRORA", "OBLONE", "MOPHUS", "VASCORIA", "SCEROPRA", "YOLIV", "UYLIA" };

    void Start()
    {
        board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        SetTextTitle();
        InstanceStage();
    }

    private void SetTextTitle()
    {
        // idWindow indexes the ten names, so it must be between 0 and 9.
        textMeshtitle.text = nameMap[idWindow];
        textMeshtitle.Commit();
    }

    private void InstanceStage()
    {
        for (int j = 0; j < 10; j++)
        {
            GameObject cloneStage = Instantiate(Resources.Load("SelectMap/Stage")) as GameObject;
            cloneStage.GetComponent<StageController>().idStage = j;
            cloneStage.GetComponent<StageController>().idMap = idWindow;
            cloneStage.transform.parent = board;
            // Stages form two rows of five, spaced 1.1 apart. For example, j = 3 lands at x = -2.2
            // + 3.3 = 1.1, y = 0.7, and j = 7 lands at x = -2.2 + 2 * 1.1 = 0, y = -0.7.
            if (j < 5)
            {
                cloneStage.transform.localPosition = new Vector3(-2.2f + j * 1.1f, 0.7f, 0);
            }
            else
            {
                cloneStage.transform.localPosition = new Vector3(-2.2f + (j - 5)* 1.1f, -0.7f, 0);
            }
            cloneStage.transform.localScale = Vector3.one;
        }
    }
    public void OnclickClose()
    {
        AudioController.Instance.SoundButtonAll();
        btnclose.enabled = false;
        board.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f).SetEase(Ease.InBack).OnComplete(Delete);
    }

    void Delete()
    {
        Destroy(gameObject);
    }
}
