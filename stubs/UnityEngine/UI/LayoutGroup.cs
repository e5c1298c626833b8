// Stand-in for Unity's layout components (UnityEngine.UI): VerticalLayoutGroup and ContentSizeFitter, switched on and off
// by the scripts; nothing is laid out since nothing is drawn.
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : UnityEngine.EventSystems.UIBehaviour
    {
    }

    public class ContentSizeFitter : UnityEngine.EventSystems.UIBehaviour
    {
    }
}
