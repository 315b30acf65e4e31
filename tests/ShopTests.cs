/*
 * Drives the shop through scripted taps and direct calls, then checks GameManager state, on-screen
 * text and colors, the log and the save file. Some tests start from the first scene and log in as
 * guest. Others preset GameManager fields and then load LoadingShop, so its labels are built from
 * those values.
 */
using System.IO;
using System.Linq;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// The waits give each scene time to load before the next tap acts on it.
    /// </summary>
    static void OpenShop()
    {
        Load(Scenes.First);
        Input("wait 3", "tap LoginSocial LoginWithGuest", "tap Menu OnclickPlay", "wait 0.1");
    }

    [Fact]
    public void ZodiacUnlocksWithGemsUpgradesWithCoinsAndFlashesTheWalletWhenShort()
    {
        OpenShop();
        // With no gems the unlock is refused, and the gem counter turns red for at most a second.
        Input("tap Zodiac0 OnclickUpgrade");
        Assert.Equal(Color.red, Find<tk2dTextMesh>("textMeshGem").color);
        Input("wait 1");
        Assert.Equal(Color.white, Find<tk2dTextMesh>("textMeshGem").color);
        GameManager.totalGem = 500;
        GameManager.totalCoin = 30000;
        Input("tap Zodiac0 OnclickUpgrade");
        // Unlocking zodiac 0 spends all 500 gems and leaves idZodiac at 0.
        Assert.Equal(new[] { 0, 0 }, new[] { GameManager.totalGem, GameManager.idZodiac });
        Assert.Equal("Leo: +5% attack, zodiac power lasts 5 seconds", Find<TextMeshPro>("textMeshDes").text);
        Input("tap Zodiac0 OnclickUpgrade", "tap Zodiac0 OnclickUpgrade");
        // Trace: the first upgrade costs 25000 and leaves 5000. The second needs 44500, so it is
        // refused and the coin counter turns red, leaving level 2.
        Assert.Equal(new[] { 2, 5000 }, new[] { GameManager.levelZodiac[0], GameManager.totalCoin });
        Assert.Equal(Color.red, Find<tk2dTextMesh>("textMeshCoin").color);
        Assert.Equal(new[] { "Upgrade", "44500" }, new[] { Text("textMeshUpgrade"), Text("textMeshPrice") });
        Assert.Equal("Leo: +10% attack, zodiac power lasts 6 seconds", Find<TextMeshPro>("textMeshDes").text);
        Assert.Equal(new[] { 1, 0 }, new[] { Count("level1"), Count("level2") });
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(0, "Unlock", "500", 400000, 399500, 1)]
    [InlineData(1, "Upgrade", "25000", 375000, 400000, 2)]
    [InlineData(9, "Upgrade", "400000", 0, 400000, 10)]
    [InlineData(10, "Max", "0", 400000, 400000, 10)]
    public void ZodiacPriceAtEachEndOfItsTable(int level, string label, string price, int coin, int gem, int after)
    {
        // At level 10 the labels read Max with price 0, and the tap changes nothing.
        GameManager.levelZodiac[0] = level;
        GameManager.totalCoin = GameManager.totalGem = 400000;
        Load("LoadingShop");
        Assert.Equal(new[] { label, price }, new[] { Text("textMeshUpgrade"), Text("textMeshPrice") });
        Input("tap Zodiac0 OnclickUpgrade");
        Assert.Equal(new[] { coin, gem, after }, new[] { GameManager.totalCoin, GameManager.totalGem, GameManager.levelZodiac[0] });
        // Three coin sprites are expected once the zodiac is at level 10, and four below it.
        Assert.Equal(after == 10 ? 3 : 4, Count("spriteCoin"));
    }

    [Fact]
    public void PackShopWrapsAsksTheStoreRestoresAndGrantsOnlyADeliveredPurchase()
    {
        OpenShop();
        // Back from the first pack wraps to the last, and Next from there wraps back to Starter
        // Pack.
        Input("tap SystemPack OnclickBack");
        Assert.Equal("Hammer Pack", Text("textMeshtitle"));
        Input("tap SystemPack OnclickNext", "tap SystemPack OnclickPay", "tap SystemPack Restore");
        Assert.Equal("Starter Pack", Text("textMeshtitle"));
        // Without delivery the pay tap fails and restore is refused, so pack 0 stays locked.
        Assert.Contains("OnPurchaseFailed", Output.ToString());
        Assert.Contains("RestorePurchases FAIL. Not supported", Output.ToString());
        Assert.Equal(0, GameManager.packUnlock[0]);
        StandInStore.DeliverPurchases = true;
        Input("tap SystemPack OnclickNext", "tap SystemPack OnclickPay");
        // Paying on the second pack grants gun 3, skin 2 and 100000 coins, and the save file holds
        // the new total.
        Assert.Equal(new[] { 1, 1, 1, 100000 }, new[] { GameManager.packUnlock[1], GameManager.levelGun[3], GameManager.levelSkin[2], GameManager.totalCoin });
        Assert.Contains("totalCoin=100000", File.ReadAllText(Path.Combine(SaveDir, LoginSocial._myFile)));
        Input("tap SystemPack OnclickBack");
        Assert.Equal(1, Count("btnPay"));
        // A purchase the controller rejects must leave packUnlock[2] at 0 and log the payment
        // error.
        Find<InappController>("InappController").ProcessPurchase(new PurchaseEventArgs(new Product(InappController.pack_3, "forged")));
        Assert.Equal(0, GameManager.packUnlock[2]);
        Assert.Contains("Error! - Payment failed!!!", Output.ToString());
        Assert.Empty(Engine.Errors);
    }

    // Levels rise by one per delivery up to 20 (weapons, guns) and 10 (skins); the currency comes each time.
    [Theory]
    [InlineData(InappController.pack_1, 2, 0, 0)]
    [InlineData(InappController.pack_2, 1, 200000, 0)]
    [InlineData(InappController.pack_3, 1, 0, 0)]
    [InlineData(InappController.pack_4, 1, 0, 0)]
    [InlineData(InappController.pack_5, 1, 0, 2000)]
    [InlineData(InappController.pack_6, 1, 0, 3000)]
    public void PacksCapLevelsAt20And10(string pack, int raised, int coin, int gem)
    {
        // Every level starts one below its cap, so the second delivery shows whether levels pass
        // the cap. A Sum of 1 means buying twice only sets the pack's flag.
        GameManager.levelWeapon = Enumerable.Repeat(19, 8).ToArray();
        GameManager.levelGun = Enumerable.Repeat(19, 7).ToArray();
        GameManager.levelSkin = Enumerable.Repeat(9, 10).ToArray();
        InappController.BuySuccess(pack);
        InappController.BuySuccess(pack);
        Assert.Equal(raised, GameManager.levelWeapon.Concat(GameManager.levelGun).Count(l => l == 20));
        Assert.Equal(new[] { 1, 10, 20 }, new[] { GameManager.levelSkin.Count(l => l == 10), GameManager.levelSkin.Max(), GameManager.levelWeapon.Concat(GameManager.levelGun).Max() });
        Assert.Equal(new[] { coin, gem, 1 }, new[] { GameManager.totalCoin, GameManager.totalGem, GameManager.packUnlock.Sum() });
    }

    [Theory]
    [InlineData(8, 5)]
    [InlineData(9, 1)]
    [InlineData(10, 5)]
    [InlineData(12, 1)]
    public void PreviewFiresBulletsPerTypeAndThePetWanders(int type, int bullets)
    {
        // The object is disabled while type is changed and then re-enabled, so it starts again
        // with that type.
        Load("LoadingShop");
        GameObject shop = Find("PlayerShop");
        shop.SetActive(false);
        shop.GetComponent<PlayerShopController>().type = type;
        shop.SetActive(true);
        Input("wait 3.1");
        // After 3.1 seconds, types 8 and 10 have fired five bullets and types 9 and 12 one each.
        // Only type 12's bullet is not right of x = 0.
        Assert.Equal(bullets, Count("Bullet(Clone)"));
        Assert.Equal(type == 12 ? 0 : bullets, Engine.Objects.Count(o => o.name == "Bullet(Clone)" && o.transform.position.x > 0));
        Assert.Equal("idle", shop.GetComponent<SkeletonAnimation>().AnimationName);
        Transform pet = Find("PetShop").transform;
        Assert.InRange(pet.position.x, 3.9f, 4f);
        Assert.InRange(pet.position.y, 1.1f, 1.8f);
        Assert.Equal(-1, pet.localScale.x);
        Assert.Contains(Find<MeshRenderer>("child0").sortingOrder, new[] { 14, 16 });
    }
}
