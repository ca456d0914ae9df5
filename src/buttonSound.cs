/*
 * Empty component: both Start and Update have empty bodies, so attaching it adds no behaviour.
 */
using UnityEngine;

public class buttonSound : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
