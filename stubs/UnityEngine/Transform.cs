// Stand-in for the Unity engine: Transform and RectTransform. The rotation is kept but left out of
// positions; a RectTransform of the interface is in screen pixels, its pivot at its centre.
using System.Collections;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent => gameObject.parent?.transform;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + Vector3.Scale (parent.lossyScale, localPosition);
            set
            {
                if (parent is null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parent.lossyScale, offset = value - parent.position;
                localPosition = new Vector3 (offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        internal Vector3 lossyScale => parent is null ? localScale : Vector3.Scale (parent.lossyScale, localScale);

        // Keeps the world position, as Unity's SetParent does.
        public void SetParent (Transform parent)
        {
            var world = position;
            var go = gameObject;
            (go.parent is null ? Engine.roots : go.parent.children).Remove (go);
            go.parent = parent?.gameObject;
            (go.parent is null ? Engine.roots : go.parent.children).Add (go);
            position = world;
            if (go.activeInHierarchy)
            {
                Engine.Awake (go);
            }
            else
            {
                Engine.StopInactive ();
            }
        }

        public IEnumerator GetEnumerator () => gameObject.children.ConvertAll (child => child.transform).GetEnumerator ();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect => new Rect { width = sizeDelta.x };
    }
}
