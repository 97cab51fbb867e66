/*
 * While the left mouse button is held, each frame casts a ray from the main camera through the
 * cursor, up to 500 units, and logs the name of any collider it hits.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
  void Start(){
  }
  // Update is called once per frame
  void Update (){
      if (Input.GetMouseButton(0)){
          RaycastHit hit;
          Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
          Physics.Raycast(ray, out hit, 500);
          if (hit.collider != null){
              Debug.Log("Touched : " + hit.collider.name);
          }
      }
  }
}
