/*
 * On start, merges every mesh under this object into one new mesh on this object's filter and
 * deactivates the objects that held the sources.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class MeshCombiner : MonoBehaviour {

	// Use this for initialization
	void Start () {
      Debug.LogError(this.name + " : Starting optimization...");
      MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();

      CombineInstance[] combine = new CombineInstance[filters.Length];

      int i = 0;
      Debug.Log(this.name + " : Combining " + filters.Length + " meshes...");
      while (i < filters.Length) {
        combine[i].mesh = filters[i].sharedMesh;
        // World-space matrices place the merged vertices correctly only while this object has an
        // identity transform.
        combine[i].transform = filters[i].transform.localToWorldMatrix;
        // The children search includes this object's own filter, so this also deactivates this
        // object, which the end of Start turns back on.
        filters[i].gameObject.SetActive(false);
        i++;
      }
      transform.GetComponent<MeshFilter>().mesh = new Mesh();
      transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
      transform.gameObject.SetActive(true);
      Debug.Log(this.name + " : ...Optimization Done!");
    }
}
