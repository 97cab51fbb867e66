/*
 * Empty component: its Start and Update hooks do nothing.
 */
using UnityEngine;

public class Button_ShowScreen : MonoBehaviour {
    void Start(){
    }

    void Update(){
    }
}
