// Stand-in for Unity's UI (UnityEngine.UI Text, Image, Button) and UnityEngine.Events:
// Unity is not on this machine. Only the members the game calls, with Unity's names and meanings.
using System.Collections.Generic;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = string.Empty;
        public Color color;
    }

    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class Button : Behaviour {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
