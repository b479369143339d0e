// Stand-in for Unity's player loop and renderer (not Unity's API): it runs one frame and prints the screen.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine {
    public static class PlayerLoop {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static double now;

        // Start before the first Update, Update, the due Invokes, then the destroys due at the frame's end.
        public static void Frame(float deltaTime) {
            // Time moves by exactly the deltaTime passed in, unlike Unity, where Time.time and
            // Time.deltaTime follow the real time between frames.
            now += deltaTime;
            Time.time = (float)now;
            Time.deltaTime = deltaTime;
            foreach (var b in Behaviours().Where(b => !b.started)) {
                if (b.isActiveAndEnabled) { b.started = true; MonoBehaviour.Send(b, "Start"); }
            }
            foreach (var b in Behaviours()) {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) MonoBehaviour.Send(b, "Update");
            }
            foreach (var b in Behaviours()) b.RunInvokes();
            var due = destroyQueue.Where(d => d.time <= Time.time + 1e-4).ToList();
            destroyQueue.RemoveAll(d => d.time <= Time.time + 1e-4);
            foreach (var d in due) {
                if (d.obj is GameObject go) go.DestroyNow();
                else if (d.obj is Component c) { c.DestroyNow(); c.gameObject.components.Remove(c); }
            }
            if (Application.quitting) {
                DestroyAll();
                PlayerPrefs.Save();
            }
        }

        // Every object goes, as when the player quits.
        public static void DestroyAll() {
            Application.quitting = false;
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) go.DestroyNow();
            destroyQueue.Clear();
        }

        static List<MonoBehaviour> Behaviours() {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        // Time, camera, the field top-down (one character per 5 units, the highest vertex wins, the glyph is the
        // first character of its object's name), then every active Text and Image by object name.
        public static string Screen() {
            var top = new Dictionary<(int x, int z), (float y, char glyph)>();
            foreach (var f in Object.FindObjectsOfType<MeshFilter>().Where(f => f.mesh != null)) {
                Matrix4x4 m = f.transform.localToWorldMatrix;
                foreach (Vector3 v in f.mesh.vertices.Select(m.MultiplyPoint)) {
                    var cell = ((int)System.Math.Round(v.x / 5), (int)System.Math.Round(v.z / 5));
                    if (!top.TryGetValue(cell, out var old) || v.y > old.y) top[cell] = (v.y, f.name[0]);
                }
            }
            var sb = new StringBuilder();
            sb.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "time {0:F2}  camera {1}", Time.time, Camera.main ? Camera.main.transform.position.ToString() : "none"));
            if (top.Count > 0) {
                int minX = top.Keys.Min(k => k.x), maxX = top.Keys.Max(k => k.x), minZ = top.Keys.Min(k => k.z), maxZ = top.Keys.Max(k => k.z);
                sb.Append("    ").AppendLine(string.Concat(Enumerable.Range(minX, maxX - minX + 1).Select(x => (char)('0' + (x % 10 + 10) % 10))));
                for (int z = maxZ; z >= minZ; z--) {
                    sb.Append(z.ToString().PadLeft(3)).Append(' ');
                    for (int x = minX; x <= maxX; x++) sb.Append(top.TryGetValue((x, z), out var c) ? c.glyph : ' ');
                    sb.AppendLine();
                }
            }
            foreach (var go in objects.Where(o => o.activeInHierarchy)) {
                var text = go.GetComponent<Text>();
                if (text != null && text.enabled) sb.AppendLine(go.name + ": " + text.text);
                var image = go.GetComponent<Image>();
                if (image != null && image.enabled) sb.AppendLine(go.name + ": [" + (image.sprite ? image.sprite.name : "") + "]");
            }
            return sb.ToString().TrimEnd();
        }
    }
}
