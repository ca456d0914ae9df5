/*
 * Places enemy portals above the "MainLandCol" collider while `gameplayON` is set. A timer in
 * `tO_respawn` counts down in FixedUpdate: 3 s after the player becomes alive, 40 s after each
 * portal, or 2 s once the shared `CurrentTeki_Count` reaches zero after a spawn.
 */
using UnityEngine;
using System.Collections;

public class Spawn : MonoBehaviour {
	
	GameObject obj_Parent_Inst;
	GameObject obj_Yuurei;
	GameObject obj_Level_Map_Child;
	GameObject obj_Portal_FX;
	GameObject obj_HealthPack;
	
	Camera_Stuff CS;
	Movement M_script;
	
	float tO_respawn = 3f;
	
	public bool _Spawned;
	public bool refreshed;
	ArrayList v_spawn_locList = new ArrayList();
	
	// Use this for initialization
	void Start () {
		M_script = GameObject.Find("PlayerParent").GetComponent<Movement>();
		_Spawned = false;
		
		CS = GameObject.Find("MainCamera").GetComponent<Camera_Stuff>();
		
		obj_Portal_FX = ((GameObject) Resources.Load("Special_FX")).transform.FindChild("Summon_Portal_FX").gameObject;
		obj_Level_Map_Child = GameObject.Find("MainLandCol");
		v_spawn_locList.Add(obj_Level_Map_Child.collider.bounds.extents.y * 5.65f);
		v_spawn_locList.Add(obj_Level_Map_Child.collider.bounds.extents.y * 3.65f);
		v_spawn_locList.Add(obj_Level_Map_Child.collider.bounds.extents.y * 1.4f);
	}
	
	// Fixed Update is called at a "guaranteed" rate. The Update rate can be capped at 60 FPS, but can be much faster.
	void FixedUpdate () {
		// `refreshed` clears while the player is dead, so each revival restarts the 3 s wait once.
		if(!refreshed && M_script.playerAlive){
			refreshed = true;
			tO_respawn = 3f;
		}
		
		if(!M_script.playerAlive){
			refreshed = false;
		}
		
		if(CS.gameplayON){
			SpawnPortals();
		}
	}
	
	void SpawnPortals(){
		// Clearing the field cuts the 40 s wait to 2 s. `_Spawned` keeps this from repeating every
		// step.
		if(_Spawned && CS.CurrentTeki_Count == 0){
			tO_respawn = 2f;
			_Spawned = false;
		}
		
		tO_respawn -= Time.deltaTime;
		
		if(tO_respawn <= 0) {
			// The x offset factor is 0 or 1, times -1 or +1, times 0.75 of the extent. An x extent
			// of 20 gives 0, 15 or -15. Only the first height entry is used.
			Instantiate(obj_Portal_FX, obj_Level_Map_Child.transform.position + Vector3.right*Random.Range(0, 2)*(Random.Range(0, 2)-0.5f)*2*obj_Level_Map_Child.collider.bounds.extents.x*0.75f + Vector3.up*obj_Level_Map_Child.collider.bounds.extents.y*(float)v_spawn_locList[0], Quaternion.Euler(Vector3.zero));
			_Spawned = true;
			
			tO_respawn = 40f;
		}
	}
}
