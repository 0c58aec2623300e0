// Stand-in for Unity's UI (UnityEngine.UI), which is not rebuilt here: each component keeps its values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Image : MonoBehaviour
    {
        public Color32 color = new Color32(255, 255, 255, 255);
    }

    public class Outline : MonoBehaviour
    {
        /// <summary>
        /// Starts as all zeros here, unlike Unity's Outline, which starts half-transparent black.
        /// </summary>
        public Color32 effectColor;
    }
}
