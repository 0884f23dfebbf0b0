/*
 * Language picker. Invisible buttons set Global.LANGUAGE to 2 or 1, then open help; other screens
 * enable their "_eng" textures when the value is 2. Escape quits the app.
 */
using UnityEngine;

public class language : MonoBehaviour {
	public AudioSource check;
	// Use this for initialization
	void Start () {
		
	}
	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}
		GameObject.Find("money").GetComponent<GUIText>().fontSize=Screen.height/12;
		GameObject.Find("money").GetComponent<GUIText>().text=Global.MONEY+"$";
	}
	void OnGUI()
	{
		GUI.color = new Color (0f, 0f, 0f, 0f);
		float x=(Screen.width*362)/1179;
		float y=(Screen.height*218)/664;
		float w=(Screen.width*420)/1179;
		float h=(Screen.height*135)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			Global.LANGUAGE=2;
			// This click sound plays regardless of Global.SFX.
			check.Play();
			Application.LoadLevel("help");
		}
		x=(Screen.width*362)/1179;
		y=(Screen.height*383)/664;
		w=(Screen.width*420)/1179;
		h=(Screen.height*125)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			
			Global.LANGUAGE=1;
			check.Play();
			Application.LoadLevel("help");
		}	
	}
}
