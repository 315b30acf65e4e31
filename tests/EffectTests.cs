using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
    static void Battle()
    {
        Load(Scenes.First);
        Load("LoadingGamePlay");
    }

    [Fact]
    public void CompleteAnimHitsNearEnemiesThenItsFacingSideAndTriggeredOnesAndTheShieldIdles()
    {
        GameManager.levelWeapon[6] = 12;
        Battle();
        Input("spawn Skill/Shield 0 -2", "tap UIGamePlay StartInstanceStage1", "wait 2.8");
        // The first two waves, where their walking would have taken them: two side by side within reach
        // of the type 9 skill at 0, one on its facing side, one behind it, two far away.
        GameObject[] enemies = GameManager.AllEnemy.ToArray();
        for (int i = 0; i < 6; i++)
            enemies[i].transform.position = new Vector3(new[] { 1, -1.5f, -4, 4, 15, 16 }[i], -2.05f, 0);
        Input("spawn Skill/CompleteAnim 0 -2", "wait 0.1");
        Assert.Equal(enemies.Skip(2), GameManager.AllEnemy);
        Input("wait 0.5");
        Assert.Equal(enemies.Skip(3), GameManager.AllEnemy);
        // A type 5 skill hits the enemy its box meets, and none far from it.
        Input("wait 0.5", "spawn Skill/CompleteAnim5 9.5 -2", "wait 0.1");
        Assert.Equal(enemies.Skip(3), GameManager.AllEnemy);
        Input("spawn Skill/CompleteAnim5 4.5 -2", "wait 0.1");
        Assert.Equal(enemies.Skip(4), GameManager.AllEnemy);
        Assert.Equal(4, GameManager.countEnemy);
        SkeletonAnimation shield = Find<SkeletonAnimation>("skeletonShield");
        Assert.Equal(new[] { "k3", "idle" }, new[] { shield.initialSkinName, shield.AnimationName });
        Input("wait 14");
        Assert.Equal(0, Count("Shield(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    // 10, 50, 120 and 240 hits start the four tiers; fewer than 10 give none.
    [Theory]
    [InlineData(9, 0)]
    [InlineData(10, 1)]
    [InlineData(49, 1)]
    [InlineData(50, 2)]
    [InlineData(120, 3)]
    [InlineData(240, 4)]
    public void ComboCountsHitsRaisesTheDamageTierAndResetsAfter3Seconds(int hits, int tier)
    {
        Battle();
        ComBoController combo = Find<ComBoController>("ComBo");
        for (int i = 0; i < hits; i++)
            combo.ComBoIncrease(); // the player's hits
        Assert.Equal(hits.ToString(), Text("textMeshNumberCombo"));
        Assert.Equal(new[] { "", "5%", "10%", "15%", "20%" }[tier], combo.textMeshIncreaseDmg.text);
        Assert.Equal(hits > 10, Count("textMeshIncreaseDmg") == 1);
        Input("wait 2.9");
        Assert.Equal(tier, GameManager.numberDmgCombo);
        Input("wait 0.2");
        Assert.Equal(0, GameManager.numberDmgCombo);
        Assert.Equal(0, Count("ComBo"));
    }

    [Fact]
    public void CoinBouncesThenFliesToThePlayerItemBlinksAndVanishesEffectEndsAndIconTurns()
    {
        Load(Scenes.First);
        Input("wait 1.5");
        Assert.InRange(Find("LoadingIcon").transform.eulerAngles.z, -185, -175);
        Load("LoadingGamePlay");
        float spawned = Time.time;
        Input("spawn Drop/Coin 1 0.3", "spawn Drop/Item 0 0", "spawn Effect/Tk2dAnim 0 0", "wait 0.6");
        Assert.Equal(0, Count("Tk2dAnim(Clone)"));
        GameObject coin = Find("Coin(Clone)");
        Rigidbody2D body = coin.GetComponent<Rigidbody2D>();
        // Three bounces off the platform below, then the next landing sends it to the player, all before the 4.5 s fallback.
        int bounces = 0;
        for (float falling = 0; !coin.GetComponent<BoxCollider2D>().isTrigger; falling = body.velocity.y)
        {
            Engine.Frame();
            bounces += falling < 0 && body.velocity.y > 0 ? 1 : 0;
        }
        Assert.Equal((3, "Platform(Clone)"), (bounces, coin.transform.parent.name));
        Assert.InRange(Time.time - spawned, 3, 4.5f);
        Input("wait 3");
        Assert.InRange(Vector3.Distance(coin.transform.position, Find("Player").transform.position), 0, 1);
        Engine.Run(spawned + 7.1f - Time.time);
        tk2dSprite item = Find<tk2dSprite>("Item(Clone)");
        Assert.Equal(0.6f, item.color.a);
        Input("wait 0.3");
        Assert.Equal(1f, item.color.a);
        Input("wait 3");
        Assert.Equal(0, Count("Item(Clone)"));
        Assert.Empty(Engine.Errors);
    }
}
