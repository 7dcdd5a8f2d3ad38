// A stand-in for the Unity engine, not the engine: keys and mouse as the host sets them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, D, W, Space, Tab, LeftShift, RightShift, LeftControl, UpArrow, LeftArrow, RightArrow, Mouse0
    }

    public static class Input
    {
        private static HashSet<KeyCode> _before = new HashSet<KeyCode>();

        /// <summary>
        /// The keys held in this frame, set by the host.
        /// </summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        /// <summary>
        /// Pixels, set by the host.
        /// </summary>
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// Held now and not the frame before.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !_before.Contains(key);

        public static bool GetButtonDown(string buttonName) => buttonName switch
        {
            "Jump" => GetKeyDown(KeyCode.Space),
            "Fire1" => GetKeyDown(KeyCode.Mouse0) || GetKeyDown(KeyCode.LeftControl),
            _ => throw new ArgumentException($"No button named {buttonName}")
        };

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal"
            ? (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f)
            : throw new ArgumentException($"No axis named {axisName}");

        internal static void EndFrame() => _before = held.ToHashSet();
    }
}
