/*
 * Menu button that starts or reloads play on click and brightens a texture on hover, either its
 * own or a sibling's found by name.
 */
using UnityEngine;

public class GUI_TextureButtons : MonoBehaviour {
	
	
	
	
	private GameObject gB;
	private Color c;
	
	public bool fixS = true;
	
	void Start () {
		
		if (fixS){
		c = guiTexture.color;
		}else{
		
		// Drops the last four characters of this name to find the sibling; a button named Play_Box
		// would find Play.
		gB = gameObject.transform.parent.FindChild(name.Substring(0, name.Length - 4 )).gameObject;
			c = gB.guiTexture.color;
		}
	}
	
	void OnMouseDown(){
		if (name.StartsWith("GUI_Play_Button")){

	        Camera_Stuff.gameMode = "Play";
		}
		if (name.StartsWith("GUI_Restart_Button")){
				
	        Camera_Stuff.gameMode = "Play";
		Application.LoadLevel(Application.loadedLevel);
			
		}

		
	}
	
	void OnMouseOver(){
		if (fixS){
			guiTexture.color = c + Color.white/8;
		}else{
			gB.guiTexture.color = c + Color.white/8;
		}
	}
	
	void OnMouseExit(){
		if (fixS){
			guiTexture.color = c;
		}else{
			gB.guiTexture.color = c;
		}
	}
	

}
