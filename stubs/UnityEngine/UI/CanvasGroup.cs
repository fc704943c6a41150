// Stand-in for Unity's CanvasGroup (engine not available here): group alpha and input flags as plain state.
namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true, interactable = true;
    }
}
