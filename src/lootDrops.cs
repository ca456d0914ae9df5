/*
 * Gives a dropped pickup a random spin and a sideways hop, then keeps it turning and pulls it down
 * hard. When a living player touches it, it adds health or energy according to its tag, spawns a
 * sound effect scaled by the global volume, adds one point and spawns a "1" score text. It needs
 * objects named "MainCamera" and "PlayerParent" and a "Special_FX" resource.
 */
using UnityEngine;
using UnityEngine.UI;

public class lootDrops : MonoBehaviour {

    GameObject obj_Health_Pick_Up_FX, obj_Energy_Pick_Up_FX;
    Movement M_script;
    Camera_Stuff CS;

    void Start()
    {
        CS = GameObject.Find("MainCamera").GetComponent<Camera_Stuff>();
        obj_Energy_Pick_Up_FX = (Resources.Load("Special_FX") as GameObject).transform.FindChild("Energy_PickUp_FX").gameObject;
        obj_Health_Pick_Up_FX = (Resources.Load("Special_FX") as GameObject).transform.FindChild("Health_PickUp_FX").gameObject;
        M_script = GameObject.Find("PlayerParent").GetComponent<Movement>();
        transform.rotation = Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0));
        transform.localScale *= .375f;
        // Random.Range(0, 2) gives 0 or 1, so the sideways sign is -1 or 1. Random.Range(5, 10)
        // gives 5 to 9, so 1 and 7 give (7, 25, 0), which scales to (2.275, 8.125, 0).
        Vector3 tempForce = Vector3.right * (Random.Range(0, 2) - .5f) * 2 * Random.Range(5, 10) + Vector3.up * 25;
        tempForce *= .325f;
        rigidbody.AddForce(tempForce, ForceMode.Impulse);
    }
	// Update is called once per frame
	void Update () 
    {
        transform.Rotate(new Vector3(0, Time.deltaTime * 100, 0));
        // Extra constant downward force on top of gravity makes the drop fall faster.
        rigidbody.AddForce(Vector3.down * 40, ForceMode.Force);
    }
    void OnCollisionEnter(Collision col)
    {
        // Touches after the player has died are ignored.
        if (col.collider.tag == "Player" && M_script.playerAlive)
        {
            if (tag == "Health")
            {
                M_script.health_u_v_left += 12.5f;
				GameObject tempSoundSource = (GameObject) Instantiate(obj_Health_Pick_Up_FX, transform.position, transform.rotation);
				tempSoundSource.audio.volume *= CS.Global_SFX_v;
                Destroy(gameObject);
            }
            else if (tag == "Energy")
            {
				GameObject tempSoundSource = (GameObject) Instantiate(obj_Energy_Pick_Up_FX, transform.position, transform.rotation);
				tempSoundSource.audio.volume *= CS.Global_SFX_v;
                M_script.energy_u_v_left += 12.5f;
                Destroy(gameObject);
            }
            // Runs for any tag, and still runs after Destroy above, because Unity delays
            // destruction until the end of the frame.
            M_script.score_u_v_left++;
        	// Spawns the text three-quarters of the collider's half-height above the pickup's
        	// centre.
        	GameObject textObject = (GameObject) Instantiate(M_script.obj_ScoreText_Canvas, transform.position + Vector3.up * .75f * transform.GetComponent<Collider>().bounds.extents.y, M_script.obj_ScoreText_Canvas.transform.rotation);
        	textObject.transform.GetChild(0).GetComponent<Text>().text = 1.ToString();
        }
    }
}
