/*
 * Shows the victory screen, credits coin and gem rewards to GameManager, and saves. Arena mode
 * adds coinPVP, and adds gemPVP only when it is below 1000, then returns. Otherwise, a stage's
 * first clear pays double its table coins plus a large gem bonus and bumps bonusStage for that
 * index. Later clears pay half the table coins and fewer gems.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SystemWinController : MonoBehaviour
{
    public int crrStage;
    public int countKillE;
    public tk2dTextMesh textMeshStage;
    public tk2dTextMesh textMeshGem,textMeshGemDrop;
    public tk2dTextMesh textMeshCoin,textMeshCoinDrop;
    public tk2dTextMesh textMeshKill;
    public GameObject btnNext;
    public GameObject btnReplay;
    private int _bnsCoin, _bnsGem, _bnsCoinVIP;

    /// <summary>
    /// Coins by stage index. Indices 0–99 are regular stages, with each index ending in 9 worth
    /// more, and 100–109 are bosses. crrStage must stay below 110 to index this table.
    /// </summary>
    private int[] bonusCoin = new int[110]
    {
       1000,1100,1200,1300,1400,1500,1600,1700,1800,2500,2000,2200,2400,2600,2800,3000,3200,3400,3600,5000,
       4000,4200,4500,4600,4800,5000,5200,5400,5600,8000,6000,6200,6500,6500,6800,7000,7200,7400,7600,12000,
       8000,8200,8500,8800,9000,9200,9200,9500,9500,18000,10000,10500,11000,11500,12000,12500,13000,14000,15000,25000,
       16000,16000,17000,17000,18000,18000,19000,19000,20000,35000,20000,21000,22000,23000,24000,25000,26000,27000,28000,50000,
       30000,31000,32000,33000,34000,35000,36000,37000,38000,80000,40000,41000,42000,43000,44000,45000,46000,47000,48000,120000,
       //boss
       6000,12000,18000,25000,36000,50000,75000,120000,160000,240000
    };

    /// <summary>
    /// First-clear gems for bosses 100–109. Repeat clears get a tenth of these.
    /// </summary>
    private int[] bonusGem = new int[10]
    {
        40,80,120,160,220,280,360,480,640,800
    };
    private int HesoVip;

    public int gemPVP;
    public int coinPVP;

    void Start()
    {
        if (GameManager.isArena)
        {
            btnNext.SetActive(false);
            btnReplay.SetActive(false);
            textMeshStage.text = "PVP Battle Complete";
            textMeshCoin.text = coinPVP.ToString();
            textMeshCoin.Commit();
            textMeshCoinDrop.text = "(+" + 0 + ")";
            textMeshCoinDrop.Commit();
            textMeshGem.text = gemPVP.ToString();
            textMeshGem.Commit();
            textMeshGemDrop.text = "(+" + 0 + ")";
            textMeshGemDrop.Commit();
            textMeshKill.text = countKillE.ToString();
            textMeshKill.ToString();
            GameManager.totalCoin += coinPVP;
            if(gemPVP < 1000)
                GameManager.totalGem += gemPVP;
            SaveGameController.SaveAllGame();

            return;
        }
        
        // From index 99 on, the last regular stage and every boss, Next is hidden.
        if (crrStage >= 99)
        {
            btnNext.SetActive(false);
        }
        if (crrStage < 100)
        {
            textMeshStage.text = "Stage " + (crrStage + 1) + " Complete";
        }
        else if (crrStage < 110)
        {
            textMeshStage.text = "Boss " + (crrStage - 99) + " Complete";
        }
        textMeshStage.Commit();

        // For bonusStage, 0 means never cleared; the increment below makes every later clear use
        // the smaller else branch.
        if (GameManager.bonusStage[crrStage] == 0)
        {
            _bnsCoin = bonusCoin[crrStage] * 2;
            // temp is the block of ten, starting at 1. Stage 14 gives temp 2 and 15 + 10 = 25
            // gems; stage 9 ends a block and gives 15 + 30 = 45 gems with 2500 × 2 = 5000 coins.
            if (crrStage < 100)
            {
                int temp = (crrStage / 10) + 1;
                if ((crrStage + 1) % 10 == 0)
                {
                    _bnsGem = 15 + 30 * temp;
                }
                else
                {
                    _bnsGem = 15 + 10 * (temp - 1);
                }
            }
            else
            {
                // Boss index 103 gives bonusGem[3] = 160 gems and 25000 × 2 = 50000 coins.
                _bnsGem = bonusGem[crrStage - 100];
            }
            GameManager.bonusStage[crrStage]++;
        }
        else
        {
            // Replaying stage 9 gives 2500 / 2 = 1250 coins and 5 + 2 = 7 gems, and stage 14 gives
            // 3 + 2 = 5 gems.
            _bnsCoin = bonusCoin[crrStage] / 2;
            if (crrStage < 100)
            {
                int temp = (crrStage / 10) + 1;
                if ((crrStage + 1) % 10 == 0)
                {
                    _bnsGem = 5 + temp * 2;
                }
                else
                {
                    _bnsGem = 3 + temp;
                }
            }
            else
            {
                _bnsGem = bonusGem[crrStage - 100] / 10;
            }
        }
        
        GameManager.totalCoin += _bnsCoin;
        GameManager.totalGem += _bnsGem;

        textMeshCoin.text = _bnsCoin.ToString();
        textMeshCoin.Commit();
        // The drop counts are only displayed here and are not added to the totals.
        textMeshCoinDrop.text = "(+" + GameManager.coinDrop.ToString() + ")";
        textMeshCoinDrop.Commit();
        textMeshGem.text = _bnsGem.ToString();
        textMeshGem.Commit();
        textMeshGemDrop.text = "(+" + GameManager.gemDrop.ToString() + ")";
        textMeshGemDrop.Commit();
        textMeshKill.text = countKillE.ToString();
        textMeshKill.ToString();
        if (GameManager.Tutorial == 1)
        {
            btnReplay.SetActive(false);
            btnNext.SetActive(false);
        }

        // Saves the new coin and gem totals and the bonusStage count.
        SaveGameController.SaveAllGame();
    }
    void OnclickReplay()
    {
        AudioController.Instance.SoundButtonAll();
        GameManager.stage = this.crrStage;
        SceneManager.LoadScene("LoadingGamePlay");
    }
    void OnclickNext()
    {
        AudioController.Instance.SoundButtonAll();
        // Next loads the following zero-based stage index.
        GameManager.stage = (this.crrStage + 1);
        SceneManager.LoadScene("LoadingGamePlay");
    }
    void OnclickHome()
    {
        AudioController.Instance.SoundButtonAll();
        SceneManager.LoadScene("LoadingShop");
    }
}
