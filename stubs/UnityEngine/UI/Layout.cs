// Stand-in for UnityEngine.UI's CanvasScaler, GraphicRaycaster and GridLayoutGroup (no Unity here): their settings kept; no layout or raycasting is computed.
namespace UnityEngine.UI
{
    public class CanvasScaler : UnityEngine.EventSystems.UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : UnityEngine.EventSystems.UIBehaviour
    {
    }

    public class GridLayoutGroup : UnityEngine.EventSystems.UIBehaviour
    {
    }
}
