// Stand-in for UnityEngine.Renderer, MeshRenderer, MeshFilter, Mesh and CombineInstance (Unity engine): plain state holders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        // Puts the vertices of every instance, moved by its matrix, into this mesh.
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> all = new List<Vector3>();
            foreach (CombineInstance c in combine)
                if (c.mesh != null)
                    foreach (Vector3 v in c.mesh.vertices)
                        all.Add(c.transform.MultiplyPoint3x4(v));
            vertices = all.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }
}
