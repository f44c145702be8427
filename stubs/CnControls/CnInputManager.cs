// Stand-in for CnControls (touch joysticks and buttons): virtual axes and buttons the host sets. A pressed
// button is down for one frame (cleared on Host.FrameEnded); Host.Resetting clears everything.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>();

        static CnInputManager()
        {
            Host.FrameEnded += () => down.Clear();
            Host.Resetting += () => { axes.Clear(); down.Clear(); };
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        // Host side (not CnControls' API).
        public static void SetAxis(string axisName, float value) => axes[axisName] = Mathf.Clamp(value, -1f, 1f);

        // Down for the next frame only.
        public static void PressButton(string buttonName) => down.Add(buttonName);
    }
}
