// Stand-in for Unity's layout components (UnityEngine.UI): LayoutGroup, VerticalLayoutGroup and ContentSizeFitter, switched on and off
// by the scripts; nothing is laid out since nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UnityEngine.EventSystems.UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class ContentSizeFitter : UnityEngine.EventSystems.UIBehaviour
    {
    }
}
