/*
 * Runs an options screen whose state lives entirely in static Global fields. Update reads those
 * fields every frame to refresh the money, graphics and fish-count labels and to show or hide
 * overlay textures. OnGUI draws invisible buttons over the artwork; each one toggles or steps a
 * Global value, or loads another scene. Changes made in OnGUI therefore show up in the next
 * Update.
 */
using UnityEngine;

public class Option : MonoBehaviour {

	public AudioSource check;
	/// <summary>
	/// Scratch rectangle reused by every button in OnGUI: x and y are the position, x1 and y1 are
	/// the width and height.
	/// </summary>
	private float x = 0;
	private float y = 0;
	private float x1 = 0;
	private float y1 = 0;

	void Start () {
		// A GunSpeed of 0 is treated as unset and replaced with 1 before the screen is used.
		if (Global.GunSpeed == 0){
			Global.GunSpeed = 1;
		}

		// Font sizes follow screen height, so a 720-pixel-high screen gives 48-point labels.
		GameObject.Find ("Graphics").GetComponent<GUIText> ().fontSize = Screen.height / 15;
		GameObject.Find ("FishCnt").GetComponent<GUIText> ().fontSize = Screen.height / 15;
		}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel("menu");
		}

		GameObject.Find ("money").GetComponent<GUIText>().text = Global.MONEY+"$";		

		GameObject.Find ("money").GetComponent<GUIText> ().fontSize = Screen.height / 12;
		
		if (Global.Graphics == 0) {
			GameObject.Find ("Graphics").GetComponent<GUIText> ().text = "auto";
		} else {	
			GameObject.Find ("Graphics").GetComponent<GUIText> ().text =  Global.Graphics + "";		
		}
		
		// A FishCnt of 0 is normalised to 2, the lowest value the minus button allows.
		if (Global.FishCnt == 0) {
			Global.FishCnt = 2;
		}
		
		// The label shows FishCnt minus 2, and 0 reads as "auto". The plus and minus buttons keep
		// FishCnt within 2..12, so the label runs from auto to 10.
		if ((Global.FishCnt - 2) == 0) {						
			GameObject.Find ("FishCnt").GetComponent<GUIText> ().text = "auto";
		} else {	
			GameObject.Find ("FishCnt").GetComponent<GUIText> ().text =  (Global.FishCnt - 2) + "";		
		}

		// The sound_off overlay is shown when SFX is 1, so SFX 0 means sound is on. Every button
		// click checks this before playing.
		if (Global.SFX == 1){
			GameObject.Find("sound_off").GetComponent<GUITexture>().enabled = true;
		}else{
			GameObject.Find("sound_off").GetComponent<GUITexture>().enabled = false;
		}

		if (Global.Vibration == 0){
			GameObject.Find("vibr_off").GetComponent<GUITexture>().enabled = true;
		}else{
			GameObject.Find("vibr_off").GetComponent<GUITexture>().enabled = false;
		}

		if (Global.GOLD > 0){
			GameObject.Find("ads_off").GetComponent<GUITexture>().enabled = true;
		}else{
			GameObject.Find("ads_off").GetComponent<GUITexture>().enabled = false;
		}

		if (Global.LANGUAGE == 2){
			GameObject.Find("lang_en").GetComponent<GUITexture>().enabled = true;
			GameObject.Find("options_eng").GetComponent<GUITexture>().enabled = true;
		}else{
			GameObject.Find("lang_en").GetComponent<GUITexture>().enabled = false;
			GameObject.Find("options_eng").GetComponent<GUITexture>().enabled = false;
		}

		if (Global.blood == 1){
			GameObject.Find("blood_off").GetComponent<GUITexture>().enabled = true;
		}else{
			GameObject.Find("blood_off").GetComponent<GUITexture>().enabled = false;
		}
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel("menu");
		}
	}

	
	void OnGUI () {
		// Alpha 0 hides the buttons, so only the scene's textures are visible while the clicks
		// still register.
		GUI.color = new Color(1,1,1,0);
		// Each rectangle comes from a 1179x664 reference layout. The integer math truncates before
		// the result is stored as a float, so a 2358-wide screen gives x = 82.
		x = (Screen.width * 41)/1179;
		y = (Screen.height * 122)/664;
		x1= (Screen.width * 180)/1179;
		y1= (Screen.height * 94)/664;
		if (GUI.Button(new Rect (x,y,x1,y1), "")){	
			if (Global.SFX == 0){
				check.Play ();
			}
			if (Global.blood == 0){
				Global.blood = 1;
			}else{
				Global.blood = 0;
			}
		} 
		
		x = (Screen.width * 221)/1179;
		y = (Screen.height * 122)/664;
		x1= (Screen.width * 198)/1179;
		y1= (Screen.height * 94)/664;
		if (GUI.Button(new Rect (x,y,x1,y1),"")){	
			if (Global.SFX == 0){
				check.Play ();
			}
			// Any language value other than 1 switches to 1.
			if(Global.LANGUAGE == 1){
				Global.LANGUAGE = 2;
			}else{
				Global.LANGUAGE = 1;
			}
		}
		
		x = (Screen.width * 419)/1179;
		y = (Screen.height * 122)/664;
		x1= (Screen.width * 252)/1179;
		y1= (Screen.height * 94)/664;
		if (GUI.Button(new Rect (x,y,x1,y1),"")){	
			if (Global.SFX == 0){
				check.Play ();
			}
			if(Global.Vibration == 1){
				Global.Vibration = 0;
			}else{
				Global.Vibration = 1;
			}
		}
		
		x = (Screen.width * 671)/1179;
		y = (Screen.height * 122)/664;
		x1= (Screen.width * 219)/1179;
		y1= (Screen.height * 94)/664;
		// SFX is flipped before the check, so the click plays only when sound has just been turned
		// on.
		if (GUI.Button(new Rect (x,y,x1,y1),"")){
			if(Global.SFX == 0){
				Global.SFX = 1;
			}else{
				Global.SFX = 0;
			}
			
			if (Global.SFX == 0){
				check.Play ();
			}
		}
		
		x = (Screen.width * 890)/1179;
		y = (Screen.height * 122)/664;
		x1= (Screen.width * 256)/1179;
		y1= (Screen.height * 94)/664;
		if (GUI.Button(new Rect (x,y,x1,y1),"")){	
			if (Global.SFX == 0){
				check.Play ();
			}
			Application.LoadLevel("gold");
		}

		x = (Screen.width * 602)/1179;
		y = (Screen.height * 269)/664;
		x1 = (Screen.width * 111)/1179;
		y1 = (Screen.height * 102)/664;
		if (GUI.Button (new Rect (x,y,x1,y1),"")){
			if(Global.SFX == 0){
				check.Play();
			}

			// Graphics steps down 1 to 0, by 2 up to 10, and by 10 above that. For example, 20
			// becomes 10, 10 becomes 8, and 2 becomes 0.
			if (Global.Graphics == 1){
				Global.Graphics = 0;	
			}
			
			if (Global.Graphics > 1){
				if (Global.Graphics < 11){				
					Global.Graphics = Global.Graphics - 2;
				}else{
					Global.Graphics = Global.Graphics - 10;
				}
			}
		}
			
		x = (Screen.width * 988)/1179;
		y = (Screen.height * 269)/664;
		x1= (Screen.width * 111)/1179;
		y1= (Screen.height * 102)/664;
		if (GUI.Button(new Rect (x,y,x1,y1),"")){	
			if(Global.SFX == 0){
				check.Play();
			}

			// Graphics steps up by 2 below 9 (0, 2, 4, 6, 8, 10) and by 10 from 10 to 99. A value
			// of 9, or of 100 and above, is left unchanged.
			if (Global.Graphics < 100 && Global.Graphics > 9){
				Global.Graphics = Global.Graphics + 10;
			}else if (Global.Graphics < 9){
				Global.Graphics = Global.Graphics + 2;
			}
		}
		
		x = (Screen.width * 595)/1179;
		y = (Screen.height * 384)/664;
		x1= (Screen.width * 111)/1179;
		y1= (Screen.height * 102)/664;
		if (GUI.Button(new Rect (x,y,x1,y1),"")){	
			if(Global.SFX == 0){
				check.Play ();
			}

			// Lowering the fish count also resets GunSpeed to 1.
			Global.GunSpeed = 1;
			
			if (Global.FishCnt > 2){
				Global.FishCnt = Global.FishCnt-1;
			}
		}
		
		x = (Screen.width * 987)/1179;
		y = (Screen.height * 384)/664;
		x1= (Screen.width * 111)/1179;
		y1= (Screen.height * 102)/664;
		if (GUI.Button(new Rect (x,y,x1,y1),"")){
			if(Global.SFX == 0){
				check.Play();
			}

			// FishCnt caps at 12, which displays as 10.
			if (Global.FishCnt < 12){
				Global.FishCnt = Global.FishCnt+1;		
			}
		}
		
		x = (Screen.width * 975)/1179;
		y = (Screen.height * 582)/664;
		x1= (Screen.width * 204)/1179;
		y1= (Screen.height * 82)/664;
		if (GUI.Button(new Rect (x,y,x1,y1),"")){
			if(Global.SFX == 0){
				check.Play ();
			}

			Application.LoadLevel("menu");
		}

		x = (Screen.width * 635)/1179;
		y = (Screen.height * 21)/664;
		x1= (Screen.width * 93)/1179;
		y1= (Screen.height * 94)/664;
		if (GUI.Button(new Rect (x,y,x1,y1),"")){
			if(Global.SFX == 0){
				check.Play ();
			}

			Application.LoadLevel("menu");
		}
		
		x = (Screen.width * 1053)/1179;
		y = (Screen.height * 21)/664;
		x1= (Screen.width * 93)/1179;
		y1= (Screen.height * 93)/664;
		if (GUI.Button(new Rect (x,y,x1,y1),"")){	
			if(Global.SFX == 0){
				check.Play ();
			}

			Application.LoadLevel("help");
		}

	}
}
