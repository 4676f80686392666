// A stand-in for the Unity engine: the keys and mouse axes that the host sets for the next frames, and the cursor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        W,
        A,
        S,
        D,
        C,
        Space,
        LeftShift,
        Mouse0
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        private static float mouseX;
        private static float mouseY;

        // The host: these keys are held, and the mouse moves by these axes, each frame until it says otherwise.
        public static void Set(IEnumerable<KeyCode> keys, float mouseXAxis, float mouseYAxis)
        {
            held = new HashSet<KeyCode>(keys);
            mouseX = mouseXAxis;
            mouseY = mouseYAxis;
        }

        internal static void EndFrame() => heldBefore = new HashSet<KeyCode>(held);

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        public static bool GetButtonDown(string buttonName) => GetKeyDown(Button(buttonName));

        public static bool GetButtonUp(string buttonName) => !GetKey(Button(buttonName)) && heldBefore.Contains(Button(buttonName));

        public static float GetAxis(string axisName) => axisName switch
        {
            "Mouse X" => mouseX,
            "Mouse Y" => mouseY,
            _ => throw new ArgumentException($"Input Axis {axisName} is not setup.")
        };

        private static KeyCode Button(string buttonName) =>
            buttonName == "Fire1" ? KeyCode.Mouse0 : throw new ArgumentException($"Input Button {buttonName} is not setup.");
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }
}
