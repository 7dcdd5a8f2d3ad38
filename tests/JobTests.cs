/*
 * Drives the Game scene through text commands and checks what the player, gun, zombies, chest,
 * day-night cycle, platform and HUD show afterwards. GameTest's constructor registers the scenes
 * and loads Game before each test, so each test begins in a newly loaded scene. Do runs commands
 * through Host.Execute and fails on the first one it rejects. Until steps the engine one frame at
 * a time until a condition holds or a budget of simulated seconds runs out. State reads an
 * object's Animator state, which is what most assertions compare against clip names.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scenes;
using Object = UnityEngine.Object;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in the example's Game scene and plays it through the example's commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Register();
        SceneManager.LoadScene("Game");
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            // The command text is the failure message, so a rejected command names itself in the
            // test output.
            Assert.True(Host.Execute(command), command);
        }
    }

    protected static bool Until(Func<bool> condition, float seconds = 30f)
    {
        // The budget counts Time.deltaTime, so it is in simulated seconds, not frames; the
        // condition is checked before each frame, so one that already holds runs no frame.
        for (float t = 0f; t < seconds && !condition(); t += Time.deltaTime)
        {
            Engine.RunFrame();
        }

        // Checked once more so that a condition met on the last allowed frame still counts.
        return condition();
    }

    protected static string State(GameObject gameObject) => gameObject.GetComponent<Animator>().currentState;

    protected static Zombie[] Zombies() => Object.FindObjectsOfType<Zombie>();
}

public class JobTests : GameTest
{
    [Fact]
    public void MenuPlayLoadsTheGameScene()
    {
        SceneManager.LoadScene("Menu");
        Do("play");
        Assert.Equal("Game", SceneManager.activeScene);
        Assert.NotNull(Object.FindObjectOfType<PlayerController>());
    }

    [Fact]
    public void PlayerRunsBothWaysFacingThatWayAndIdlesOnRelease()
    {
        // 20 steps right reach x 2 and 30 steps left from there reach -1, so either key moves the
        // player 0.1 per step.
        Do("D 20");
        Assert.Equal(2f, Player.transform.position.x, 0.01f);
        Assert.Equal("Player_Run", State(Player));
        Assert.False(Player.GetComponent<SpriteRenderer>().flipX);
        Do("LeftArrow 30");
        Assert.Equal(-1f, Player.transform.position.x, 0.01f);
        // Idle needs a moment after release, while flipX keeps the last direction faced.
        Do("wait 0.1");
        Assert.Equal("Player_Idle", State(Player));
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void PlayerJumpsOnceMoreInTheAirNotTwiceAndLandingRestoresIt()
    {
        var body = Player.GetComponent<Rigidbody2D>();

        for (int landing = 0; landing < 2; landing++)
        {
            Do("Space", "wait 0.1");
            Assert.Equal("Player_Jump", State(Player));
            // Each pass jumps from the ground; a second press in the air must add more than 7 to
            // the vertical speed, and a third must not, leaving the speed lower under gravity.
            float before = body.velocity.y;
            Do("Space");
            Assert.True(body.velocity.y > before + 7f);
            before = body.velocity.y;
            Do("Space");
            Assert.True(body.velocity.y < before);
            Assert.True(Until(() => State(Player) == "Player_Fall"));
            Assert.True(Until(() => State(Player) == "Player_Idle"));
            // Back on the ground at y -3; the second pass shows that landing restored the air
            // jump.
            Assert.Equal(-3f, Player.transform.position.y, 0.01f);
        }
    }

    [Fact]
    public void ChestOpensOnlyInRangeAndOnceShowingLootForTwoSeconds()
    {
        Do("W");
        Assert.Equal("Chest", ChestSprite.sprite.name);
        Assert.False(Arrow.activeSelf);
        // Out of range W leaves the chest shut and the arrow hidden; walking 40 steps left brings
        // the player into range and shows the arrow.
        Do("A 40");
        Assert.True(Arrow.activeSelf);
        Do("UpArrow");
        Assert.Equal("Chest Open", ChestSprite.sprite.name);
        Assert.Contains(Loot.sprite.name, new[] { "Axe", "Ammo" });
        Assert.False(Arrow.activeSelf);
        // The loot is still shown at 1.9 s and cleared by 2.1 s, so it lasts about two seconds;
        // pressing W afterwards does not open the chest again.
        Do("wait 1.9");
        Assert.NotNull(Loot.sprite);
        Do("wait 0.2");
        Assert.Null(Loot.sprite);
        Do("W");
        Assert.Null(Loot.sprite);
    }

    [Fact]
    public void GunPivotAndAimLineTurnTowardTheMouse()
    {
        // The pivot is at (0, -3); these pixels are at (3, 0) and (-3, 0).
        Do("mouse 580 300");
        // With the 800 x 600 stub camera at the origin, pixel x 580 maps to (580/400 - 1) x 5 x
        // 4/3 = 3, so aiming from (0, -3) at (3, 0) gives 45 degrees; pixel 220 gives -3 and 135
        // degrees, and flipY flips the sprite while the gun points left.
        Assert.Equal(45f, Pivot.transform.eulerAngles.z, 0.1f);
        Assert.False(Pivot.GetComponent<SpriteRenderer>().flipY);
        Do("mouse 220 300");
        Assert.Equal(135f, Pivot.transform.eulerAngles.z, 0.1f);
        Assert.True(Pivot.GetComponent<SpriteRenderer>().flipY);
        // The aim line starts 0.5 along the direction (-sqrt 0.5, sqrt 0.5) from the pivot and
        // ends 20 along it.
        float step = MathF.Sqrt(0.5f);
        Assert.Equal(-0.5f * step, AimLine.GetPosition(0).x, 0.01f);
        Assert.Equal(-3f + 20f * step, AimLine.GetPosition(1).y, 0.01f);
    }

    [Fact]
    public void GunHitsTheZombieOnTheRayTillItDiesAndNoneOffIt()
    {
        Assert.True(Until(() => Zombies().Length == 1));
        var zombie = Zombies()[0].gameObject;
        // Pixel (400, 600) maps to (0, 5), straight above the pivot, so the shot misses and the
        // zombie keeps running.
        Do("mouse 400 600", "Mouse0");
        Assert.Equal("Zombie_Run", State(zombie));
        // Along the ground, with the zombie beyond the shotgun's cone.
        Do("mouse 780 120", "Mouse0");
        // Pixel (780, 120) maps to about (6.33, -3), level with the pivot. The first shot gives
        // Zombie_Hit, a second one 0.6 s later kills it, and 0.6 s after that the object is
        // destroyed, so it converts to false.
        Assert.Equal("Zombie_Hit", State(zombie));
        Do("wait 0.6", "Mouse0");
        Assert.Equal("Zombie_Die", State(zombie));
        Do("wait 0.6");
        Assert.False(zombie);
    }

    [Fact]
    public void ShotgunHitsTheZombiesInsideTheConeOnly()
    {
        // Waits for three zombies, with the second one inside x 4.1 so that the cone can reach it.
        Assert.True(Until(() => Zombies().Length == 3 && Zombies()[1].transform.position.x < 4.1f));
        // 30 degrees up: the cone takes the two nearest while the gun's ray passes over them.
        Do("mouse 520 189", "Mouse0");
        // Pixel (520, 189) maps to (2, -1.85), which from the pivot at (0, -3) is about 30 degrees
        // up.
        Assert.Equal(new[] { "Zombie_Hit", "Zombie_Hit", "Zombie_Run" }, Zombies().Select(z => State(z.gameObject)));
    }

    [Fact]
    public void ZombiesWalkToThePlayerAndHurtItTillItDies()
    {
        Assert.True(Until(() => Zombies().Length == 1));
        var zombie = Zombies()[0];
        Assert.True(Until(() => State(Player) == "Player_Hit"));
        // The zombie got to the player, near x 0, before hurting it; one hit empties a third of
        // the 200-wide bar, -200/3, since three points empty all of it in the health-bar test.
        Assert.True(zombie.transform.position.x < 1.1f);
        Assert.Equal(-200f / 3f, HealthFilled.offsetMax.x, 0.1f);
        Assert.True(Until(() => State(Player) == "Player_Die"));
        // !Player turns true once the player object has been destroyed.
        Assert.True(Until(() => !Player));
    }

    [Fact]
    public void SpawnerReleasesItsZombiesAtNightOneSecondApart()
    {
        Assert.True(Until(() => Zombies().Length == 1));
        // The first zombie appears only after night has fallen.
        Assert.True(Object.FindObjectOfType<DayNightCycle>().IsNight);
        float first = Time.time;

        for (int count = 2; count <= 3; count++)
        {
            Assert.True(Until(() => Zombies().Length == count));
            // Each later zombie comes one second after the first, within 0.03 s, and appears at x
            // 10; five more seconds add none, so the spawner releases three.
            Assert.Equal(count - 1f, Time.time - first, 0.03f);
            Assert.Equal(10f, Zombies()[count - 1].transform.position.x, 0.01f);
        }

        Do("wait 5");
        Assert.Equal(3, Zombies().Length);
    }

    [Fact]
    public void SunCrossesTheDayMoonAndDarknessHoldTheNightThenDayReturns()
    {
        var cycle = Object.FindObjectOfType<DayNightCycle>();
        bool dayAtNightfall = false;
        // The listener stores IsDay at the moment night is raised; the assertion below needs it
        // still true then, so the event fires before the flag changes.
        cycle.OnBecomeNight.AddListener(() => dayAtNightfall = cycle.IsDay);
        Do("wait 0.1");
        // The sun starts near x -8 and is at its top, y 8, five seconds in, with the background
        // fully bright; at nightfall it reaches x 8 and the background's red drops to 0.3.
        Assert.True(Sun.transform.localPosition.x < -7.9f);
        Do("wait 4.9");
        Assert.Equal(8f, Sun.transform.localPosition.y, 0.01f);
        Assert.Equal(1f, Background.color.r, 0.01f);
        Assert.True(Until(() => cycle.IsNight));
        Assert.True(dayAtNightfall);
        Assert.Equal(8f, Sun.transform.localPosition.x, 0.01f);
        Assert.Equal(0.3f, Background.color.r, 0.001f);
        Do("wait 5");
        // Five seconds into the night, the moon has replaced the sun and the dark background
        // holds.
        Assert.True(Moon.activeSelf && !Sun.activeSelf);
        Assert.Equal(0.3f, Background.color.r, 0.001f);
        Assert.True(Until(() => Sun.activeSelf && !Moon.activeSelf));
    }

    [Fact]
    public void PlatformVanishesUnderThePlayerAtNightOnlyAndReturnsAtDaybreak()
    {
        // With the spawner off, no zombie can move or hurt the player during this test.
        Object.FindObjectOfType<Spawner>().gameObject.SetActive(false);
        var cycle = Object.FindObjectOfType<DayNightCycle>();
        float landed = 0f;
        PlatformTrigger.OnPlayerLandOn.AddListener(() => landed = Time.time);

        // Landing by day, then staying on it at nightfall.
        Do("D 20", "Space D 40", "wait 1");
        // y -1 is standing on the platform.
        Assert.Equal(-1f, Player.transform.position.y, 0.01f);
        Assert.True(Until(() => cycle.IsNight));
        float nightfall = Time.time;
        Assert.True(PlatformContent.activeSelf);
        Assert.True(Until(() => !PlatformContent.activeSelf));
        // With the player on it, the platform lasts 1.5 s after nightfall, then vanishes and drops
        // the player to the ground.
        Assert.Equal(1.5f, Time.time - nightfall, 0.03f);
        Assert.True(Until(() => Player.transform.position.y < -2.9f));
        Assert.True(Until(() => cycle.IsDay && PlatformContent.activeSelf));

        // Landing at night, early and then so late that daybreak comes first.
        foreach (float wait in new[] { 1f, 8f })
        {
            // Walking 40 steps left takes the player off the platform before each night landing;
            // landed is reset so that only this landing counts.
            Do("A 40");
            Assert.True(Until(() => cycle.IsNight));
            landed = 0f;
            Do($"wait {wait}", "Space D 40");
            Assert.True(Until(() => landed > 0f));
            // Only the 1 s wait expects the platform to vanish; the 1.6 s budget just covers the
            // 1.5 s delay.
            Assert.Equal(wait < 5f, Until(() => !PlatformContent.activeSelf, 1.6f));
            Assert.True(Until(() => cycle.IsDay && PlatformContent.activeSelf));
        }
    }

    [Fact]
    public void HudSelectsOneSlotForwardAndBackWrappingAndShowsCounts()
    {
        // A count of 0 replaces the placeholder text too.
        SlotTexts[1].text = "New Text";
        Do("wait 0.02");
        Assert.Equal(new[] { "3", "0", "12" }, SlotTexts.Select(t => t.text));
        // Slot 0 starts selected: Shift+Tab wraps back to the last slot, Tab from the last slot
        // wraps to the first, and a further Tab moves on to the second.
        Do("LeftShift Tab");
        Assert.Equal(new[] { false, false, true }, SlotFrames.Select(f => f.activeSelf));
        Do("Tab");
        Assert.Equal(new[] { true, false, false }, SlotFrames.Select(f => f.activeSelf));
        Do("Tab");
        Assert.Equal(new[] { false, true, false }, SlotFrames.Select(f => f.activeSelf));
        Object.FindObjectsOfType<InventorySlot>()[1].Count = 7;
        Do("wait 0.02");
        // A count set directly on a slot shows up in its text after the next frame.
        Assert.Equal("7", SlotTexts[1].text);
    }

    [Fact]
    public void HealthBarIsFullAtStartAndEmptyAtZeroHealth()
    {
        Do("wait 0.02");
        Assert.Equal(0f, HealthFilled.offsetMax.x);
        // Three points take the bar from 0 to its full -200 and kill the player.
        Player.GetComponent<PlayerController>().Hit(3);
        Do("wait 0.02");
        Assert.Equal(-200f, HealthFilled.offsetMax.x, 0.01f);
        Assert.Equal("Player_Die", State(Player));
    }
}
