// Stand-in for UnityEngine.Sprite (Unity engine): a named image reference, made only by Sprite.Create.
namespace UnityEngine
{
    public class Sprite : Object
    {
        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }
}
