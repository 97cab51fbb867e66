// Stand-in for UnityEngine.Material and Shader (Unity engine): colour and texture offset state; a material is made from a shader found by name.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;

        public Material(Shader shader) { }
    }

    public class Shader : Object
    {
        Shader() { }

        /// <summary>
        /// Unlike Unity, an unknown name still gives a shader, never null.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
}
