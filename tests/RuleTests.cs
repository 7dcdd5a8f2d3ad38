/*
 * Checks rules that character animation and the spawner hold to. A hit during a hit is dropped
 * while dying overrides it, a missing Hit or Die clip throws, and a scene without a day-night
 * cycle makes the spawner fail when it starts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;
using Object = UnityEngine.Object;

public class CharacterAnimationTests : GameTest
{
    private static CharacterAnimation Animation => Player.GetComponent<CharacterAnimation>();

    [Fact]
    public void HitDuringAHitIsDroppedAndDieOutranksHit()
    {
        Do("wait 0.02");

        // Clips of 0.5 s: the hit at 0.3 s is dropped, so the one at 0.6 s holds until 1.1 s.
        foreach (int step in new[] { 0, 1, 2 })
        {
            Animation.Hit();
            Do("wait 0.3");
        }

        Assert.Equal("Player_Hit", State(Player));
        Animation.Die();
        Do("wait 0.02");
        Assert.Equal("Player_Die", State(Player));
    }

    [Theory]
    [InlineData("Player_Hit")]
    [InlineData("Player_Die")]
    public void MissingHitOrDieClipThrows(string clip)
    {
        Do("wait 0.02");
        var controller = Player.GetComponent<Animator>().runtimeAnimatorController;
        controller.animationClips = controller.animationClips.Where(c => c.name != clip).ToArray();
        // Chooses Hit or Die by the removed clip's suffix and expects that call itself to throw.
        Assert.Throws<InvalidOperationException>(() => (clip.EndsWith("Hit") ? (Action)Animation.Hit : Animation.Die)());
    }
}

public class SpawnerTests : GameTest
{
    [Fact]
    public void SceneWithoutDayNightCycleThrowsAtSpawnerStart()
    {
        Object.FindObjectOfType<DayNightCycle>().gameObject.SetActive(false);
        var console = new StringWriter();
        var standardError = Console.Error;
        // The spawner's startup exception is read from standard error, which is redirected for one
        // frame and then restored.
        Console.SetError(console);
        Do("wait 0.02");
        Console.SetError(standardError);
        Assert.Contains("InvalidOperationException: _dayNightCycle is null", console.ToString());
    }
}
