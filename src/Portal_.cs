/*
 * Runs one short-lived summoning portal that spawns up to three enemies from two loaded prefabs,
 * then removes itself. Update fades the opacity value `to` and gates summoning on it. FixedUpdate
 * counts down `tO_toSummon` and then rolls `rng`, and a roll of 0 lets Update summon. Summoning
 * raises the shared `C_script.CurrentTeki_Count` and respects its `GlobalTeki_Limit`.
 */
using UnityEngine;
using System.Collections;

public class Portal_ : MonoBehaviour {
	
	public float to; // Teki Opacity. [0 ~ 1] => [<Nothing>, Teki]
	public float to_max;
	public float bp;
	public string mode; // age/sage
	
	Camera_Stuff C_script;
	Movement M_script;
	GameObject l_;
	GameObject obj_Hone_M;
	GameObject obj_Hone_K;
	
	
	public int rng;
	public int summonSoFar;
	public int tO_toSummon;
	public bool canSummon;
	ArrayList tekiSummonList = new ArrayList();
	
	void Start () {
		C_script = GameObject.Find("MainCamera").GetComponent<Camera_Stuff>();
		M_script = GameObject.Find("PlayerParent").GetComponent<Movement>();
		
		// Starts fully open and in "sage" mode, so `to` falls by one per second. It passes the
		// 0.65 summon gate after about 4.35 s, and the 5.5 s autodestruct then removes the portal.
		to = 5f;
		to_max = 5f;
		
		mode = "sage";
		l_ = transform.FindChild("Lightsource").gameObject;
		
		obj_Hone_K = Resources.Load("Hone_Ken_Parent") as GameObject;
		obj_Hone_M = Resources.Load("Hone_Madoushi_Parent") as GameObject;
		
		rng = 10;
		tekiSummonList.Add(obj_Hone_K);
		tekiSummonList.Add(obj_Hone_M);
		
		summonSoFar = 0;
		tO_toSummon = 25;
		
		Invoke("autodestruct", 5.5f); // Failsafe.
		
		bp = 0.35f;
	}
	
	void Update(){
		
		if(mode == "age"){
			if(to < to_max){
				to += Time.deltaTime;
			}else{
				to = to_max;
			}
		}else if(mode == "sage"){
			if(to > 0){
				to -= Time.deltaTime;
			}else{
				to = 0;
			}
		}
		
		// Summons only while `to` is above 0.65 and the global enemy cap has room. If the roll
		// succeeds after the player has died, the portal destroys itself instead of summoning.
		if((rng == 0) && (summonSoFar < 3) && (to > 0.65f) && (C_script.CurrentTeki_Count < C_script.GlobalTeki_Limit)){
			if(M_script.playerAlive){
				C_script.CurrentTeki_Count++;
				tO_toSummon = 20;
				SummonStuff();
				summonSoFar++;
				// A value of 69 is outside the 0..11 roll range, so it cannot trigger again until
				// the next roll after the 20-step wait.
				rng = 69;
			}else{
				Destroy(gameObject);
			}
		}
		
		// Light is driven only in the last 0.35 of `to`. For example, `to` = 0.175 gives a ratio
		// of 0.5, so intensity is 4 and range is 1.15.
		if(to < bp){
			l_.light.intensity = Mathf.Lerp(0f, 8f, to/bp);
			l_.light.range = Mathf.Lerp(0f, 2.3f, to/bp);
		}
		
	}
	
	
	void SummonStuff(){
		// The prefab root sits at the origin, and only its first child is moved onto the portal at
		// z 0 and turned -90° about y.
		GameObject teki = Instantiate(tekiSummonList[Random.Range(0, tekiSummonList.Count)] as GameObject, Vector3.zero, Quaternion.Euler(Vector3.zero)) as GameObject;
		
		teki.transform.GetChild(0).position = new Vector3(transform.position.x, transform.position.y, 0f);
		teki.transform.GetChild(0).rotation = Quaternion.Euler(0f, -90f, 0f);
	}


	void FixedUpdate(){
		if(tO_toSummon > 0){
			tO_toSummon--;
		}else{
			// `Random.Range` with integer arguments excludes the maximum, so each fixed step after
			// the countdown has a 1-in-12 chance of giving 0.
			rng = Random.Range(0, 12);
		}
	}
	
	void autodestruct(){
		Destroy(gameObject);
	}
}
