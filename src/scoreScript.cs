/*
 * Every frame, writes the player's score or high score as five digits, choosing which by this
 * object's name, and raises the high score to the current score whenever the score passes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class scoreScript : MonoBehaviour {
	Text t;
	/// <summary>
	/// Static, so all instances share the player script found last.
	/// </summary>
	static Movement M_script;
    Camera_Stuff CS;
	
	void Awake(){
		t = GetComponent<Text>();
		M_script = GameObject.Find("PlayerParent").GetComponent<Movement>();
		t.text = M_script.highscore.ToString("D5");
		t.text = M_script.score.ToString("D5");
	}
	
	void InitializeScores(){
		
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Name match picks the role, so a renamed label stops updating.
		if(name == "Highscore Text"){
			HighScore();
		}
		if(name == "Score Text"){
			PlayerScore();
		}
		
		if(M_script.score > M_script.highscore){
			M_script.highscore = M_script.score;
		}
	}
	
	void HighScore(){
		t.text = M_script.highscore.ToString("D5");
	}
	void PlayerScore(){
		t.text = M_script.score.ToString("D5");
	}
}
