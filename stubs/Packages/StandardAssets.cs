// Stand-in for Unity Standard Assets: CrossPlatformInputManager's virtual buttons (set by the host
// or by on-screen buttons) and AutoMoveAndRotate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private sealed class VirtualButton
        {
            public bool pressed;
            public int lastPressedFrame = -5;
        }

        private static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        private static VirtualButton Button(string name)
        {
            VirtualButton b;
            if (!buttons.TryGetValue(name, out b)) buttons[name] = b = new VirtualButton();
            return b;
        }

        public static void SetButtonDown(string name)
        {
            VirtualButton b = Button(name);
            if (b.pressed) return;
            b.pressed = true;
            b.lastPressedFrame = Time.frameCount;
        }

        public static void SetButtonUp(string name)
        {
            VirtualButton b = Button(name);
            b.pressed = false;
        }

        public static bool GetButton(string name) { return Button(name).pressed; }

        // True in the frame after the press, as the virtual button reports it.
        public static bool GetButtonDown(string name) { return Button(name).lastPressedFrame - Time.frameCount == -1; }

        internal static void Reset() { buttons.Clear(); }
    }
}

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        [Serializable]
        public class Vector3andSpace
        {
            public Vector3 value;
        }

        public Vector3andSpace rotateDegreesPerSecond;

        void Update()
        {
            // Rotates only, always in local space and at scaled time. The Standard Assets version
            // also moves by moveUnitsPerSecond, honours each value's space and can ignore the time
            // scale.
            transform.Rotate(rotateDegreesPerSecond.value * Time.deltaTime, Space.Self);
        }
    }
}
