/*
 * Makes the first child's Text rise and fade out on each physics step, then destroys the whole
 * object after 2.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class floatingTexts_ : MonoBehaviour {
	Text tex;
	float fC;
	Color oC;
	// Use this for initialization
	void Start () {
        tex = transform.GetChild(0).GetComponent<Text>();
        oC = tex.color;
        fC = 1f;
        Destroy(gameObject, 2.5f);
	}
	
	void FixedUpdate () {
        transform.position += Vector3.up * Time.deltaTime * .85f;
        // Alpha falls by 0.5 per second from 1, so the text is fully clear at 2 seconds, before
        // the 2.5-second destroy.
        fC -= Time.deltaTime * .5f;
        tex.color = new Color(oC.r, oC.g, oC.b, fC);
	}
}
