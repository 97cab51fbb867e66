// Stand-in for UnityEngine.Sprite (Unity engine): a named image reference.
namespace UnityEngine
{
    public class Sprite : Object { }
}
