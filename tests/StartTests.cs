/*
 * Runs the first scene for three seconds in two steps, checking the bar, the icon and the Facebook
 * setup midway. It then checks that Menu loads and that reloading adds no second persistent
 * controller.
 */
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstSceneFillsTheBarMovesTheIconAndLoadsTheMenuKeepingOnePersistentCopy()
    {
        Load(Scenes.First);
        Engine.Run(1);
        Assert.InRange(Find<tk2dClippedSprite>("clipBar").ClipRect.x, 0.3f, 0.7f);
        Assert.True(Find("Player").transform.position.x > -3.5f);
        Assert.True(FB.IsInitialized);
        Engine.Run(2);
        Assert.Equal("Menu", Engine.Scene);
        Assert.Equal(1, Count("AdsVideoController"));
        Load(Scenes.First);
        Assert.Equal(1, Count("AdsVideoController"));
        Assert.Equal(1, Count("AudioController"));
        Assert.Empty(Engine.Errors);
    }
}
