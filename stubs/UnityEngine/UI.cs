// Stand-in for the engine's UI components (UnityEngine.UI) and events (UnityEngine.Events): nothing is
// drawn; images keep their colour and texture, and a button's onClick runs its listeners when invoked.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class RectMask2D : MonoBehaviour
    {
    }
}
