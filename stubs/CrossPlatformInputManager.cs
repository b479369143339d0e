// Stand-in for Unity Standard Assets' CrossPlatformInputManager: there is no input device here, so an axis holds
// what SetAxis last set (0 before).
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput {
    public static class CrossPlatformInputManager {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
    }
}
