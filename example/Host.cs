/*
 * Reads commands from standard input, turns each into held keys, a mouse position or a menu
 * action, advances the engine by whole frames, and prints a text read-out of the scene. Execute
 * parses a line and calls Run, which fills Input.held, runs Engine.RunFrame the given number of
 * times and then clears the keys. ReadOut reads the objects that Scenes stores when it builds
 * Game. Register has to come before the first LoadScene, since a name that was never registered
 * loads nothing.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Scenes;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: runs the commands of standard input as frames and prints what a player would see.
/// </summary>
public static class Host
{
    public static void Main()
    {
        // Makes the "0.00" formats print a period whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Register();
        SceneManager.LoadScene("Menu");
        Console.WriteLine(ReadOut());
        string line;

        while ((line = Console.ReadLine()) is not null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(Execute(line) ? ReadOut() : $"refused: {line.Trim()} (commands: KEY... [N], wait SECONDS, mouse X Y, play)");
            }
        }
    }

    /// <summary>
    /// Runs one command; a line with an unknown word runs nothing and returns false.
    /// </summary>
    public static bool Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);

        switch (words[0])
        {
            // Seconds become whole frames, so with deltaTime 0.02, "wait 1" runs 50 frames. A
            // value that rounds to zero or below runs no frames but still counts as done.
            case "wait" when words.Length == 2 && Number(words[1], out float seconds):
                Run((int)MathF.Round(seconds / Time.deltaTime));
                return true;
            case "mouse" when words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y):
                Input.mousePosition = new Vector3(x, y, 0f);
                Run(1);
                return true;
            case "play" when words.Length == 1:
                // As the menu's Play button would.
                Object.FindObjectOfType<MainMenu>()?.Play();
                Run(1);
                return true;
        }

        // A trailing integer is the frame count. "D Space 10" holds D and Space for 10 frames, and
        // "D" alone holds it for one. "D 0" and a bare "5" are refused.
        bool counted = int.TryParse(words[^1], out int frames);
        frames = counted ? frames : 1;
        // Key names are case-sensitive, so "space" is refused. IsDefined turns away numbers that
        // name no key, such as 99.
        var keys = words.SkipLast(counted ? 1 : 0).Select(w => Enum.TryParse(w, out KeyCode key) && Enum.IsDefined(key) ? key : (KeyCode?)null).ToList();

        if (keys.Count == 0 || keys.Contains(null) || frames < 1)
        {
            return false;
        }

        Run(frames, keys.Select(k => k.Value).ToArray());
        // A frame with nothing held closes the command, so the next command's first frame sees its
        // keys as newly pressed, even the same key again.
        Run(1);
        return true;
    }

    private static void Run(int frames, params KeyCode[] keys)
    {
        Input.held.Clear();
        Input.held.UnionWith(keys);

        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame();
        }

        Input.held.Clear();
    }

    /// <summary>
    /// What a renderer would show, read from engine-side state only.
    /// </summary>
    public static string ReadOut()
    {
        string text = $"scene {SceneManager.activeScene}, time {Time.time:0.00} s";

        if (SceneManager.activeScene != "Game")
        {
            return text;
        }

        var sky = Sun.activeSelf ? Sun : Moon;
        text += $", {(Sun.activeSelf ? "day, sun" : "night, moon")} at {Format(sky.transform.localPosition)}, background {Background.color.r:0.00}";
        // Player converts to false once its object is destroyed, and the read-out then says
        // "player gone".
        text += Player ? $"\nplayer at {Format(Player.transform.position)}, {Player.GetComponent<Animator>().currentState}, facing {(Player.GetComponent<SpriteRenderer>().flipX ? "left" : "right")}" : "\nplayer gone";
        text += Player ? $"\ngun pivot {Pivot.transform.eulerAngles.z:0.0} deg, flipY {Pivot.GetComponent<SpriteRenderer>().flipY}, aim line {Format(AimLine.GetPosition(0))} to {Format(AimLine.GetPosition(1))}" : "";

        // Only active objects in the loaded scene are listed, so the prefab zombie that the
        // spawner copies never shows.
        foreach (var zombie in Object.FindObjectsOfType<Zombie>())
        {
            text += $"\nzombie at {Format(zombie.transform.position)}, {zombie.GetComponent<Animator>().currentState}";
        }

        text += $"\nchest {ChestSprite.sprite.name}, arrow {(Arrow.activeSelf ? "on" : "off")}, loot {Loot.sprite?.name ?? "none"}";
        text += $"\nplatform {(PlatformContent.activeSelf ? "on" : "off")}";
        // A slot whose frame is active is bracketed, as in "3 [0] 12".
        text += "\nHUD " + string.Join(" ", SlotTexts.Select((t, i) => SlotFrames[i].activeSelf ? $"[{t.text}]" : t.text));
        // Adding 0f turns a negative zero into positive zero, so it prints as 0.0 and not -0.0.
        return text + $"\nhealth bar offsetMax.x {HealthFilled.offsetMax.x + 0f:0.0}";
    }

    private static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    private static string Format(Vector3 v) => $"({v.x:0.00}, {v.y:0.00})";
}
