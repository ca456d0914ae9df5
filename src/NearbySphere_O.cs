/*
 * The type of AI_Teki_Mado's _sphereScript; nothing calls a member of it.
 */
using UnityEngine;

public class NearbySphere_O : MonoBehaviour {
}
