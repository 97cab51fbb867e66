// Stand-in for UnityEngine.Material (Unity engine): colour and texture offset state.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }
}
