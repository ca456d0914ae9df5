/*
 * Turns this object toward the assigned camera every frame.
 */
using UnityEngine;

public class BillboardMoon : MonoBehaviour {

	public GameObject cam;
	
	void Update () {
		transform.LookAt(cam.transform);
	}
}
