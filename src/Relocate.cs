/*
 * Catches objects that enter this trigger and puts them back above the "MainLandCol" collider.
 * Enemies and pickups land at a random x within half its x extent, and enemies also have 100 added
 * to `health_d_v_left`. The player is placed above the centre, has `gPull` zeroed and has 20 added
 * to both `health_d_v_left` and `energy_d_v_left`.
 */
using UnityEngine;

public class Relocate : MonoBehaviour {

	GameObject obj_Level_Map_Child;
	
	void Start () {
		obj_Level_Map_Child = GameObject.Find("MainLandCol");
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col){
		if((col.tag != "Terrain") && (col.tag != "Background") && (col.tag != "Player") && (col.tag == "Teki_Ken") && (col.tag == "Teki_Mado")){
			Destroy(col.gameObject);
		}
		
		if(col.tag == "Teki_Ken"){
			col.GetComponent<AI_Teki_Ken>().health_d_v_left += 100; // (Pretend like you killed them).
			// The drop height is 10 times the y extent. An x extent of 20 gives an x offset
			// between -10 and 10.
			col.transform.position = obj_Level_Map_Child.transform.position + Vector3.right*Random.Range(-obj_Level_Map_Child.collider.bounds.extents.x/2, obj_Level_Map_Child.collider.bounds.extents.x/2) + Vector3.up*obj_Level_Map_Child.collider.bounds.extents.y*10f;
		}
		
		if(col.tag == "Teki_Mado"){
			col.GetComponent<AI_Teki_Mado>().health_d_v_left += 100; // (Pretend like you killed them).
			col.transform.position = obj_Level_Map_Child.transform.position + Vector3.right*Random.Range(-obj_Level_Map_Child.collider.bounds.extents.x/2, obj_Level_Map_Child.collider.bounds.extents.x/2) + Vector3.up*obj_Level_Map_Child.collider.bounds.extents.y*10f;
		}
		
		if(col.tag == "Player"){
			// The player always returns to the centre, with no random x offset.
			col.transform.position = obj_Level_Map_Child.transform.position + Vector3.up*obj_Level_Map_Child.collider.bounds.extents.y*10f;
			// Clearing `gPull` keeps the fall speed built up before the trigger from carrying into
			// the drop.
			col.GetComponent<Movement>().gPull = 0;
			col.GetComponent<Movement>().health_d_v_left += 20;
			col.GetComponent<Movement>().energy_d_v_left += 20;
		}
		
		if((col.tag == "Health") || (col.tag == "Energy")){
			col.transform.position = obj_Level_Map_Child.transform.position + Vector3.right*Random.Range(-obj_Level_Map_Child.collider.bounds.extents.x/2, obj_Level_Map_Child.collider.bounds.extents.x/2) + Vector3.up*obj_Level_Map_Child.collider.bounds.extents.y*10f;
		}
	}
}
