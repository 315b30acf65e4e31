/*
 * Shows and upgrades one zodiac entry chosen by type, whose level from 0 to 10 is stored in
 * GameManager.levelZodiac. SetZodiac rebuilds the button label, price, description and level pips
 * from that level. OnclickUpgrade spends gems to unlock level 1, or coins for each later level,
 * then calls SetZodiac again to refresh.
 */
using UnityEngine;
using TMPro;
public class ZodiacController : MonoBehaviour
{
    public int type;
    int price;
    public tk2dTextMesh textMeshUpgrade;
    public TextMeshPro textMeshDes;
    public GameObject[] level;
    /// <summary>
    /// Indexed by the current level, so priceCoin[2] = 44500 is the coin cost of going from level 2
    /// to 3. Entry 0 only fills the unlock price shown beside the gem icon.
    /// </summary>
    int[] priceCoin = new int[] { 500, 25000, 44500,68500, 92000, 118000, 150000,
        220000, 300000, 400000 };
    public tk2dSprite spriteCoin;
    public tk2dTextMesh textMeshPrice;
    public SkillTreeController skillTree;
	public SelectMapController selectMapCon;

    private void Start()
    {
        SetZodiac();
    }

    private void SetZodiac()
    {
        if (GameManager.levelZodiac[type] <= 0)
        {
            price = priceCoin[GameManager.levelZodiac[type]];
            spriteCoin.gameObject.SetActive(true);
            textMeshUpgrade.text = "Unlock";
            spriteCoin.SetSprite("gem buy");
			// A locked entry previews its level 1 values in the description.
			textMeshDes.text = string.Format(I2.Loc.ScriptLocalization.Get("zodiac_des_"+(type+1)),Data.Constellation[type][1].ToString(), Data.Constellation2[0][1].ToString());
        }
        else
        {
            spriteCoin.SetSprite("coin buy");
            // At level 10 the coin icon is hidden and no price is read, since priceCoin has no
            // index 10.
            if (GameManager.levelZodiac[type] == 10)
            {
                spriteCoin.gameObject.SetActive(false);
                textMeshUpgrade.text = "Max";
            }
            else
            {
                price = priceCoin[GameManager.levelZodiac[type]];
                spriteCoin.gameObject.SetActive(true);
                textMeshUpgrade.text = "Upgrade";
            }
			textMeshDes.text = string.Format(I2.Loc.ScriptLocalization.Get("zodiac_des_"+(type+1)),Data.Constellation[type][GameManager.levelZodiac[type]].ToString(), Data.Constellation2[0][GameManager.levelZodiac[type]].ToString());
        }
        textMeshPrice.text = price.ToString();
        textMeshPrice.Commit();
        textMeshUpgrade.Commit();

        for (int i = 0; i < level.Length; i++)
        {
            // Pip i is lit when i is below the level; for example, level 3 lights pips 0, 1 and 2.
            if (i < GameManager.levelZodiac[type])
            {
                level[i].SetActive(true);
            }
            else
            {
                level[i].SetActive(false);
            }
        }
    }

    void OnclickUpgrade()
    {
        
        if (GameManager.levelZodiac[type] == 0)
        {
            // The gem cost is fixed at 500 here rather than read from price.
            if (GameManager.totalGem >= 500)
            {
                GameManager.totalGem -= 500;
                GameManager.levelZodiac[type]++;
                SetZodiac();
                // The skill tree is told of the new selection only on unlock, after SetZodiac has
                // refreshed this entry.
                skillTree.SetSelectedZodiac(type);
            }else
			selectMapCon.ChangeColortextGem ();
        }else if (GameManager.levelZodiac[type] < 10)
        {
            if (GameManager.totalCoin >= price)
            {
                GameManager.totalCoin -= price;
                GameManager.levelZodiac[type]++;
                SetZodiac();
            }else
			selectMapCon.ChangeColortextCoin ();
        }

    }
}
