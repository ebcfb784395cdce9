// Stand-in for UnityEngine's Canvas and CanvasGroup (no Unity here): sorting and group fade/raycast settings, no drawing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }
}
