// Stand-in for the Unity engine: transforms, written from the project's calls. World values pass
// through the parents' positions and scales; rotations are kept but do not move children.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get { return parentTransform; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            get
            {
                return parent == null ? localPosition : parent.position + Vector3.Scale(localPosition, parent.lossyScale);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parent.lossyScale;
                Vector3 offset = value - parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(localScale, parent.lossyScale); }
        }

        public Vector3 eulerAngles
        {
            get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// Both forms keep the local values.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            // In Unity, SetParent(newParent) and the true form recompute the local values so that
            // the world position, rotation and scale stay; only the false form keeps them.
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// Fills bottom-left, top-left, top-right and bottom-right of the rect, centred on the
        /// position, in world units.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // Unity places the rect by its pivot and applies rotation; this stub always centres it
            // and ignores rotation.
            Vector3 half = Vector3.Scale(new Vector3(sizeDelta.x, sizeDelta.y, 0f), lossyScale) * 0.5f;
            fourCornersArray[0] = position + new Vector3(-half.x, -half.y, 0f);
            fourCornersArray[1] = position + new Vector3(-half.x, half.y, 0f);
            fourCornersArray[2] = position + new Vector3(half.x, half.y, 0f);
            fourCornersArray[3] = position + new Vector3(half.x, -half.y, 0f);
        }
    }
}
