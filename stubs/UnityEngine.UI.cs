// A plain stand-in for Unity's UI (UnityEngine.UI): the members the game's scripts call, nothing drawn.
namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}
