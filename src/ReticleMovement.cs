/*
 * Moves this object each frame to where the mouse ray hits a collider named "ground".
 */
using UnityEngine;

public class ReticleMovement : MonoBehaviour {

	void Update () {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		
		// If several hits are named "ground", the last one in the array wins.
		foreach (RaycastHit hit in hits)
		{
			if(hit.collider.name == "ground")
			{
				// Keeps the hit x and z but fixes y at 5.
				transform.position = new Vector3(hit.point.x,5,hit.point.z);
			}
		}
	}
}
