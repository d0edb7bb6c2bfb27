// Stand-in for the Unity engine's UI (UnityEngine.UI): a text and a button, with no drawing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
    }
}
