/*
 * An empty scene component with no fields or behaviour of its own.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour
{



}
