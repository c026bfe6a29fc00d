// Stand-in for the Unity engine's UI and events: texts, images, the slider, the scroll view and
// UnityEvent, with the members that the game's scripts call. Nothing is drawn or laid out.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Slider : MonoBehaviour
    {
        float current;

        public UnityEvent<float> onValueChanged = new UnityEvent<float> ();

        // Between 0 and 1; a change is sent to the listeners.
        public float value
        {
            get => current;
            set
            {
                var clamped = Mathf.Clamp01 (value);
                if (clamped != current)
                {
                    current = clamped;
                    onValueChanged.Invoke (clamped);
                }
            }
        }
    }

    // While the pointer is held, the content follows its horizontal movement.
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        bool dragging;
        float last_x;

        void Update ()
        {
            if (dragging && Input.GetMouseButton (0))
            {
                content.localPosition += Vector3.right * (Input.mousePosition.x - last_x);
            }
            dragging = Input.GetMouseButton (0);
            last_x = Input.mousePosition.x;
        }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate (RectTransform layoutRoot)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0> (T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();

        public void AddListener (UnityAction<T0> call) => calls.Add (call);

        public void RemoveAllListeners () => calls.Clear ();

        public void Invoke (T0 arg0)
        {
            foreach (var call in calls.ToArray ())
            {
                call (arg0);
            }
        }
    }
}
