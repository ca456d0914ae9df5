/*
 * Mirrors whether a player-tagged collider is inside this trigger into the parent AI_Teki_Ken's
 * attack-range flag.
 */
using UnityEngine;

public class AI_Ranges_ : MonoBehaviour {
	private AI_Teki_Ken		AI_p_Teki_Script;

	void Start () {
		AI_p_Teki_Script = GetComponentInParent<AI_Teki_Ken>();
	}

	void Update () {
	
	}

	void OnTriggerEnter (Collider col) {
		if (col.tag == "Player") {
			AI_p_Teki_Script.AI_pl_In_atkRange = true;
		}
	}

	void OnTriggerStay (Collider col) {
		// Stay re-asserts the flag on each physics step while the player remains inside.
		if (col.tag == "Player") {
			AI_p_Teki_Script.AI_pl_In_atkRange = true;
		}
	}

	void OnTriggerExit (Collider col) {
		if (col.tag == "Player") {
			AI_p_Teki_Script.AI_pl_In_atkRange = false;
		}
	}
}
