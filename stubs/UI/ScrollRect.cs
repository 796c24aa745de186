// Stand-in for uGUI's ScrollRect: the horizontal scroll position moves the content, with the
// content's children laid out along x giving how far it can scroll (nothing has a size here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        /// <summary>The scrolled container (a RectTransform in Unity).</summary>
        public Transform content;
        public bool horizontal = true;
        public bool vertical = true;
        public bool inertia = true;

        private float m_Position;

        /// <summary>
        /// content.localPosition.x is minus this value times the distance between the content's
        /// outermost children along x: at 0 the content sits at x 0, at 1 it has moved left by
        /// that whole distance. With no content, or no two children apart, the value is only kept.
        /// </summary>
        public float horizontalNormalizedPosition
        {
            get
            {
                float span = ContentSpan();
                return span > 0f ? -content.localPosition.x / span : m_Position;
            }
            set
            {
                m_Position = value;
                float span = ContentSpan();
                if (span <= 0f)
                    return;
                Vector3 position = content.localPosition;
                content.localPosition = new Vector3(-value * span, position.y, position.z);
            }
        }

        private float ContentSpan()
        {
            if (content == null || content.childCount < 2)
                return 0f;
            float min = float.MaxValue;
            float max = float.MinValue;
            foreach (Transform child in content)
            {
                float x = child.localPosition.x;
                if (x < min)
                    min = x;
                if (x > max)
                    max = x;
            }
            return (max - min) * content.localScale.x;
        }
    }
}
