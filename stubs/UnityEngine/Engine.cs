// Stand-in for Unity's engine services (Time, Screen, Input, Cursor, Debug, Application, PlayerPrefs, Camera,
// Physics, Mesh, Animator, Sprite): Unity is not on this machine. Only the members the game calls, with Unity's
// names and meanings; device state (Input) is settable, since there is no device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float time;
        public static float deltaTime;
    }

    public static class Screen {
        public static int width = 800;
        public static int height = 600;
    }

    public struct Touch {
        public Vector2 position;
    }

    public static class Input {
        public static Vector3 mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        public static Vector2 mouseScrollDelta;
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor {
        public static CursorLockMode lockState;
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application {
        internal static bool quitting;
        /// <summary>
        /// Always false here; Unity gives true when run in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        // At the frame's end every object is destroyed and the prefs are written.
        public static void Quit() { quitting = true; }
    }

    // Kept in a file of key=value lines (at path, which tests set), read at the first use and written on quit.
    public static class PlayerPrefs {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, int> values;
        static string readFrom;

        static Dictionary<string, int> Values {
            get {
                if (values == null || readFrom != path)
                    (readFrom, values) = (path, File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>());
                return values;
            }
        }

        public static int GetInt(string key) { return Values.TryGetValue(key, out int v) ? v : 0; }
        public static void SetInt(string key, int value) { Values[key] = value; }

        internal static void Save() {
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
            values = null;
        }
    }

    public struct Ray {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit {
        public Vector3 point;
    }

    // The only collider is the ground plane y = 0.
    public static class Physics {
        /// <summary>
        /// The layer mask is ignored here; Unity hits only colliders on the mask's layers.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
            hit = new RaycastHit();
            if (ray.direction.y >= 0) return false;
            float t = -ray.origin.y / ray.direction.y;
            hit.point = ray.origin + ray.direction * t;
            return t <= maxDistance;
        }
    }

    // An orthographic view along the camera's forward, 0.25 units a pixel, the screen's centre on its axis.
    public class Camera : Behaviour {
        const float unitsPerPixel = 0.25f;

        /// <summary>
        /// Any camera on an active object; Unity's needs an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }

        Vector3 Right { get { return transform.rotation * Vector3.right; } }
        Vector3 Up { get { return transform.rotation * Vector3.up; } }

        public Ray ScreenPointToRay(Vector3 p) {
            Vector3 origin = transform.position + Right * ((p.x - Screen.width / 2) * unitsPerPixel) + Up * ((p.y - Screen.height / 2) * unitsPerPixel);
            return new Ray(origin, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 p) {
            Vector3 d = p - transform.position;
            return new Vector3(Screen.width / 2 + Vector3.Dot(d, Right) / unitsPerPixel, Screen.height / 2 + Vector3.Dot(d, Up) / unitsPerPixel, Vector3.Dot(d, transform.forward));
        }
    }

    public class Mesh : Object {
        public Vector3[] vertices = new Vector3[0];

        public void CombineMeshes(CombineInstance[] combine) {
            vertices = combine.SelectMany(c => c.mesh.vertices.Select(v => c.transform.MultiplyPoint(v))).ToArray();
        }
    }

    public struct CombineInstance {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component {
        public Mesh mesh;
    }

    public class MeshCollider : Component {
        public Mesh sharedMesh;
    }

    // Root motion of a walking clip: Update moves the object forward at walking speed times "Forward".
    public class Animator : Behaviour {
        const float walkingSpeed = 2f;
        float forward;

        public void Stop() { }
        /// <summary>
        /// Only "Forward" is kept; Unity's Animator stores any float parameter.
        /// </summary>
        public void SetFloat(string name, float value) { if (name == "Forward") forward = value; }

        public void Update(float deltaTime) {
            transform.position += transform.forward * (walkingSpeed * forward * deltaTime);
        }
    }

    public class Sprite : Object {
    }

    public class HideInInspector : Attribute {
    }
}
