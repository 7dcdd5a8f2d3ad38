/*
 * Builds the Menu and Game scenes in code. Each builder makes objects, adds components and sets
 * their fields by name with Set, which throws MissingFieldException for a name that matches no
 * field. Register hands the builders to SceneManager, which clears the engine's objects before
 * calling one. Game also stores, in static fields, the objects that Host.ReadOut prints; these are
 * replaced on each build of Game.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the scene files would hold, and keeps the objects that the read-out shows.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Masks built from these are single bits: 1 &lt;&lt; 6 is 64 for platforms, and 1 &lt;&lt; 8
    /// is 256 for enemies.
    /// </summary>
    public const int PlatformLayer = 6;
    public const int EnemyLayer = 8;

    public static GameObject Player;
    public static GameObject Pivot;
    public static LineRenderer AimLine;
    public static SpriteRenderer ChestSprite;
    public static GameObject Arrow;
    public static SpriteRenderer Loot;
    public static GameObject PlatformContent;
    public static OnPlatformTrigger PlatformTrigger;
    public static GameObject Sun;
    public static GameObject Moon;
    public static Tilemap Background;
    public static List<GameObject> SlotFrames;
    public static List<TMP_Text> SlotTexts;
    public static RectTransform HealthFilled;

    public static void Register()
    {
        SceneManager.AddScene("Menu", Menu);
        SceneManager.AddScene("Game", Game);
    }

    public static void Menu()
    {
        Make("Main Camera", 0f, 0f).AddComponent<Camera>();
        Make("Menu", 0f, 0f).AddComponent<MainMenu>().Set("_playScene", "Game");
    }

    public static void Game()
    {
        Make("Main Camera", 0f, 0f, null, 0, -10f).AddComponent<Camera>();
        LayerMask platformMask = 1 << PlatformLayer;
        // The ground's top is at -4 + 0.5 = -3.5, which is where the 1-unit box of a character
        // placed at y -3 rests.
        Box(Make("Ground", 0f, -4f, null, PlatformLayer), 40f, 1f);

        var sky = Make("Sky", 0f, -4f);
        Sun = Make("Sun", 0f, 0f, sky.transform);
        Moon = Make("Moon", 0f, 0f, sky.transform);
        // The moon starts inactive, so the first read-out of Game shows day.
        Moon.SetActive(false);
        Background = Make("Background", 0f, 0f).AddComponent<Tilemap>();
        Background.color = new Color(1f, 1f, 1f, 1f);
        // Set stores each value by reflection, so it must fit its field's type, or SetValue throws
        // ArgumentException while the scene is built.
        var cycle = sky.AddComponent<DayNightCycle>().Set("_dayDuration", 10f).Set("_nightDuration", 10f).Set("_sun", Show(Sun, "Sun")).Set("_moon", Show(Moon, "Moon")).Set("_background", Background).Set("_radius", 8f).Set("_maxDarkness", 0.3f);

        // The solid 3 × 0.5 content spans y -2 to -1.5. The 0.2-tall trigger at local 0.35 spans
        // -1.5 to -1.3, so it lies on the content's top, where a character standing there overlaps
        // it.
        var platform = Make("Platform", 6f, -1.75f);
        // Only Content is on the platform layer, so casts with the platform mask find it and not
        // the trigger above it.
        PlatformContent = Make("Content", 0f, 0f, platform.transform, PlatformLayer);
        Box(PlatformContent, 3f, 0.5f);
        Show(PlatformContent, "Platform");
        var top = Make("Top", 0f, 0.35f, platform.transform);
        Box(top, 3f, 0.2f).isTrigger = true;
        PlatformTrigger = top.AddComponent<OnPlatformTrigger>();
        platform.AddComponent<Platform>().Set("_onPlatformTrigger", PlatformTrigger).Set("_disappearDelay", 1.5f).Set("_content", PlatformContent).Set("_dayNightCycle", cycle);

        var healthBar = Make("Health Bar", 0f, 0f);
        HealthFilled = Make("Filled", 0f, 0f, healthBar.transform).AddComponent<RectTransform>();
        healthBar.AddComponent<HealthBar>().Set("_filled", HealthFilled).Fullness = 1f;

        Player = Character(Make("Player", 0f, -3f), "Player", platformMask);
        Player.AddComponent<PlayerController>().Set("_jumpForce", 400f).Set("_runSpeed", 5f).Set("platformLayerMask", platformMask).Set("_maxHealth", 3).Set("_healthBar", healthBar.GetComponent<HealthBar>());
        var gun = Make("Gun", 0f, 0f, Player.transform);
        Pivot = Make("Pivot", 0f, 0f, gun.transform);
        AimLine = gun.AddComponent<LineRenderer>();
        // The int is cast because the field is a LayerMask and a boxed int would not fit it;
        // platformMask already has that type.
        gun.AddComponent<GunAim>().Set("_lineStart", 0.5f).Set("_pivot", Pivot.transform).Set("_lineRenderer", AimLine).Set("_enemyLayer", (LayerMask)(1 << EnemyLayer));
        gun.AddComponent<Gun>().Set("_gunSprite", Show(Pivot, "Gun")).Set("_damage", 1);
        // The cone sits 2.5 units along the pivot's x: right of it at 0°, left of it at 180°. Its
        // box moves with the pivot but does not rotate.
        var cone = Make("Cone", 2.5f, 0f, Pivot.transform);
        Box(cone, 3f, 2f).isTrigger = true;
        Make("Shotgun", 0f, 0f, Player.transform).AddComponent<Shotgun>().Set("_damage", 1).Set("_shotgunCone", cone.AddComponent<ShotgunCone>());

        // Made as a prefab, outside the engine's object list, so it neither runs nor shows in the
        // read-out. Spawner's copies get fresh components with its field values; Make would have
        // added it to the scene.
        var zombie = Character(new GameObject("Zombie", true) { layer = EnemyLayer }, "Zombie", platformMask);
        zombie.AddComponent<Zombie>().Set("_runSpeed", 2f).Set("_zombieDamage", 1).Set("_maxHealth", 2);
        Make("Spawner", 10f, -3f).AddComponent<Spawner>().Set("_zombiePrefab", zombie).Set("_zombiesPerNight", 3).Set("_spawnRate", 1f);

        var chest = Make("Chest", -5f, -3f);
        Box(chest, 2f, 2f).isTrigger = true;
        ChestSprite = Show(chest, "Chest");
        Arrow = Make("Arrow", 0f, 1.5f, chest.transform);
        // Loot starts with no sprite, which the read-out prints as "none".
        Loot = Show(Make("Loot", 0f, 2.5f, chest.transform), null);
        var lootOptions = new[] { "Axe", "Ammo" }.Select(n => new Chest.LootOption { Name = n, Sprite = new Sprite { name = n } }).ToList();
        chest.AddComponent<Chest>().Set("_spriteRenderer", ChestSprite).Set("_openSprite", new Sprite { name = "Chest Open" }).Set("_arrowRenderer", Show(Arrow, "Arrow")).Set("_lootRenderer", Loot).Set("_lootOptions", lootOptions);

        var hud = Make("HUD", 0f, 0f);
        var slots = new List<InventorySlot>();
        SlotFrames = new List<GameObject>();
        SlotTexts = new List<TMP_Text>();

        // The three slots hold 3, 0 and 12. The text is also set directly, so the counts show
        // before any script has run.
        foreach (int count in new[] { 3, 0, 12 })
        {
            var slot = Make("Slot", 0f, 0f, hud.transform);
            SlotFrames.Add(Make("Frame", 0f, 0f, slot.transform));
            SlotTexts.Add(Make("Count", 0f, 0f, slot.transform).AddComponent<TMP_Text>());
            SlotTexts[^1].text = count.ToString();
            slots.Add(slot.AddComponent<InventorySlot>().Set("_selected", SlotFrames[^1].AddComponent<Image>()).Set("_countDisplay", SlotTexts[^1]));
            slots[^1].Count = count;
        }

        hud.AddComponent<HUD>().Set("_slots", slots);
    }

    /// <summary>
    /// The object joins the loaded scene at once; x, y and z are local to the parent when there is
    /// one.
    /// </summary>
    private static GameObject Make(string name, float x, float y, Transform parent = null, int layer = 0, float z = 0f)
    {
        var gameObject = new GameObject(name) { layer = layer };
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    private static BoxCollider2D Box(GameObject gameObject, float width, float height)
    {
        var box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// A blank placeholder sprite with a name.
    /// </summary>
    private static SpriteRenderer Show(GameObject gameObject, string sprite)
    {
        var renderer = gameObject.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite is null ? null : new Sprite { name = sprite };
        return renderer;
    }

    /// <summary>
    /// The Die clip calls Destroy at its end. CharacterAnimation comes before the controller, so
    /// that the state it shows is that of the frame's movement.
    /// </summary>
    private static GameObject Character(GameObject gameObject, string prefix, LayerMask platformMask)
    {
        // The Rigidbody2D makes the physics step move this object and keeps its box out of the
        // solids, which are only the bodiless ground and platform content.
        gameObject.AddComponent<Rigidbody2D>();
        Box(gameObject, 1f, 1f);
        Show(gameObject, prefix);
        // Clips are named prefix_state, such as Player_Run; the number is each clip's length.
        var clips = new[] { ("Idle", 1f), ("Run", 0.6f), ("Jump", 0.4f), ("Fall", 0.4f), ("Hit", 0.5f), ("Die", 0.5f) };
        gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController
        {
            animationClips = clips.Select(c => new AnimationClip
            {
                name = prefix + "_" + c.Item1,
                length = c.Item2,
                events = c.Item1 == "Die" ? new[] { new AnimationEvent { functionName = "Destroy", time = c.Item2 } } : new AnimationEvent[0]
            }).ToArray()
        };
        gameObject.AddComponent<CharacterAnimation>().Set("_prefix", prefix).Set("platformLayerMask", platformMask);
        return gameObject;
    }
}
