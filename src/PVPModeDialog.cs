/*
 * Lets the player enter the arena only when logged in with a non-empty user id, holding a
 * non-empty player name, and able to pay the entry price. The coin route costs 10000 coins and
 * sets ArenaController.modePlay to 0, while the gem route costs 30 gems and sets it to 1. Both
 * routes then load the "GamePlayArena" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PVPModeDialog : MonoBehaviour
{

    public SelectMapController _selectMapController;
    public GameObject _EnterName;

    private void CloseDialog()
    {
        gameObject.SetActive(false);
    }
    private void ChoiceModeCoin()
    {
        // Either failing condition blocks entry; the popup's action and dismiss handlers do
        // nothing, so the dialog stays as it was.
        if (GameManager.isLogin == 0 || GameManager.userID == string.Empty)
        {
            new MNPopup("Login Required", "Please login before entering the arena!")
                .AddAction("Ok", delegate
                {
                    return;
                })
                .AddDismissListener(delegate
                {
                    return;
                })
                .Show();
        }
        else if (GameManager.userName != null && GameManager.userName != string.Empty)
        {
            // The test is >=, so exactly 10000 coins is enough and leaves 0; with 12000 coins,
            // 2000 remain after the deduction below.
            if (GameManager.totalCoin >= 10000)
            {
                GameManager.totalCoin -= 10000;
                ArenaController.modePlay = 0;
                SceneManager.LoadScene("GamePlayArena");
            }
            else
            {
                // No currency is taken on this path; the map controller only changes the coin
                // price text to show the shortfall.
                _selectMapController.ChangeColortextCoin();
            }
        }
        else
        {
            // A logged-in player whose name is null or empty is sent to the name-entry object
            // instead.
            _EnterName.SetActive(true);
        }
    }

    private void ChoiceModeGem()
    {
        if (GameManager.isLogin == 0 || GameManager.userID == string.Empty)
        {
            new MNPopup("Login Required", "Please login before entering the arena!")
                .AddAction("Ok", delegate
                {
                    return;
                })
                .AddDismissListener(delegate
                {
                    return;
                })
                .Show();
        }
        else if (GameManager.userName != null && GameManager.userName != string.Empty)
        {
            // Same rule as the coin route: 30 gems is enough and leaves 0.
            if (GameManager.totalGem >= 30)
            {
                GameManager.totalGem -= 30;
                ArenaController.modePlay = 1;

                SceneManager.LoadScene("GamePlayArena");
            }
            else
            {
                _selectMapController.ChangeColortextGem();
            }
        }
        else
        {
            _EnterName.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
