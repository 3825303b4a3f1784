// Stands in for the Unity engine (no Unity here): UnityEngine.UI — the uGUI pieces the project touches, holding their values.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
    }
}
