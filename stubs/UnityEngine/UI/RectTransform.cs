// Stand-in for Unity's RectTransform and CanvasGroup, written for this project.
namespace UnityEngine
{
    /// A Transform for UI; anchoredPosition is the local x/y offset from a centred anchor and pivot.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { var p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    /// Fades a UI subtree (alpha) and lets its Selectables take input or not (interactable).
    public class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
    }
}
