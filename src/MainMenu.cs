/*
 * Main menu. Start gives 80 money when the balance is 0, shows the "_eng" art when Global.LANGUAGE
 * is 2, starts the music, and sets the ads flag for players without gold. Invisible buttons on the
 * 1179×664 layout open the map, shop, options or help scenes, or quit.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public AudioSource check;
	public AudioSource music;
	// Use this for initialization
	void Start () {
		if(Global.MONEY==0){
			Global.MONEY=80;
		}
		if(Global.LANGUAGE==2){
			GameObject.Find("Menu_eng").GetComponent<GUITexture>().enabled=true;
		}
		if(Global.SFX==0){
			music.Play();
		}

		if(Global.Ads==0 && Global.GOLD==0){
			Global.Ads=1;
		}
	}

	void OnGUI()
	{
		GUI.color = new Color (1f, 1f, 1f, 0f);
		float x=(Screen.width*40)/1179;
		float y=(Screen.height*130)/664;
		float w=(Screen.width*250)/1179;
		float h=(Screen.height*115)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))//start button
		{
			// Global.SFX equal to 0 means sound is on; every click sound here is gated this way.
			if(Global.SFX==0){
				check.Play();
			}
			Application.LoadLevel("map");
		}
		y=(Screen.height*251)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))//shop button
		{
			if(Global.SFX==0){
				check.Play();
			}
			Application.LoadLevel("shop");
		}
		x=(Screen.width*40)/1179;
		y=(Screen.height*371)/664;
		w=(Screen.width*114)/1179;
		h=(Screen.height*114)/664;
		// The Escape key triggers the same quit as the exit button.
		if((GUI.Button(new Rect(x, y, w, h),""))||(Input.GetKeyDown(KeyCode.Escape)))	//exit button
		{
			if(Global.SFX==0){
				check.Play();
			}
			Application.Quit();
		}
		x=(Screen.width*178)/1179;
		if (GUI.Button (new Rect (x, y, w, h),"")) {//options button
			if(Global.SFX==0){
				check.Play();
			}
			Application.LoadLevel("options");
		}
		x=(Screen.width*1053)/1179;
		y=(Screen.height*21)/664;
		w=(Screen.width*93)/1179;
		h=(Screen.height*93)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			if(Global.SFX==0){
				check.Play();
			}
			Application.LoadLevel("help");
		}
	}
	// Update is called once per frame
	void Update () {
		
		GameObject.Find("money").GetComponent<GUIText>().text=Global.MONEY+"$";
		GameObject.Find("money").GetComponent<GUIText>().fontSize=Screen.height/12;
		
	}
}
