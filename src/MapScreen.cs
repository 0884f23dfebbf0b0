/*
 * Map screen where the player picks one of four dive areas. The choice is stored in
 * Global.GameType before "preloader" loads. Area 1 is free. Areas 2 to 4 need a licence costing
 * 90, 490 or 990 money, and Global.lic2 to lic4 hold the month number of each purchase. A licence
 * counts for its purchase month and the month after, and Update shows a badge for each licence
 * that counts.
 */
using UnityEngine;
using System;

public class MapScreen : MonoBehaviour {
	int curmonth;
	public AudioSource wrong;
	public AudioSource check;
	// Use this for initialization
	void Start () {
		if(Global.LANGUAGE==2){
			GameObject.Find("Menu_eng").GetComponent<GUITexture>().enabled=true;
		}
		// 100 marks a licence that was never bought; it matches no month from 1 to 12, so it never
		// counts as active.
		if(Global.lic2==0){
			Global.lic2=100;
		}
		if(Global.lic3==0){
			Global.lic3=100;
		}
		if(Global.lic4==0){
			Global.lic4=100;
		}
		
		// The month, 1 to 12, is read once when the scene opens and stays fixed while the scene
		// stays open.
		curmonth = Int32.Parse(DateTime.Now.ToString("MM"));
	}
	
	void OnGUI()
	{
		GUI.color = new Color (1f, 1f, 1f, 0f);
		float x=(Screen.width*40)/1179;
		float y=(Screen.height*152)/664;
		float w=(Screen.width*463)/1179;
		float h=(Screen.height*198)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{	
			if(Global.SFX==0){
				check.Play();
			}
			Global.GameType=1;
			Application.LoadLevel("preloader");
		}
		x=(Screen.width*591)/1179;
		y=(Screen.height*152)/664;
		w=(Screen.width*463)/1179;
		h=(Screen.height*198)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			
			// (curmonth+10)%12+1 is the previous month: 5 gives 4 and 1 gives 12, so a December
			// licence still counts in January.
			if((curmonth==Global.lic2)||((curmonth+10)%12+1==Global.lic2))
			{
				if(Global.SFX==0){
					check.Play();
				}
				Global.GameType=2;
				Application.LoadLevel("preloader");
			}
			else
			{
				if((Global.MONEY-90)>=0)
				{
					
					if(Global.SFX==0){
						check.Play();
					}
					Global.GameType=2;
					Global.MONEY=Global.MONEY-90;
					// After paying, money never drops below GOLD: with MONEY 100 and GOLD 50,
					// paying 90 leaves 10, which is raised to 50.
					if(Global.GOLD>Global.MONEY){
						Global.MONEY=Global.GOLD;
					}
					// Stamping the current month restarts the two-month window.
					Global.lic2=curmonth;
					Application.LoadLevel("preloader");
				}
				else
				{
					if(Global.SFX==0){
					wrong.Play();
					
					}
				}
			}
		}
		x=(Screen.width*40)/1179;
		y=(Screen.height*385)/664;
		w=(Screen.width*463)/1179;
		h=(Screen.height*198)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			
			if((curmonth==Global.lic3)||((curmonth+10)%12+1==Global.lic3))
			{
				
				if(Global.SFX==0){
				check.Play();
				}
				Global.GameType=3;
				Application.LoadLevel("preloader");
			}
			else
			{
				if((Global.MONEY-490)>=0)
				{
					
					if(Global.SFX==0){
						check.Play();
					}
					Global.GameType=3;
					Global.MONEY=Global.MONEY-490;
					if(Global.GOLD>Global.MONEY){
						Global.MONEY=Global.GOLD;
					}
					Global.lic3=curmonth;
					Application.LoadLevel("preloader");
				}
				else
				{
					if(Global.SFX==0){
						wrong.Play();
						
					}
				}
			}
			
		}
		x=(Screen.width*591)/1179;
		y=(Screen.height*385)/664;
		w=(Screen.width*463)/1179;
		h=(Screen.height*198)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			
			if((curmonth==Global.lic4)||((curmonth+10)%12+1==Global.lic4))
			{
				if(Global.SFX==0){
				check.Play();
				}
				Global.GameType=4;
				Application.LoadLevel("preloader");
			}
			else
			{
				if((Global.MONEY-990)>=0)
				{
					
					if(Global.SFX==0){
						check.Play();
					}
					Global.GameType=4;
					Global.MONEY=Global.MONEY-990;
					if(Global.GOLD>Global.MONEY){
						Global.MONEY=Global.GOLD;
					}
					Global.lic4=curmonth;
					Application.LoadLevel("preloader");
				}
				else
				{
					if(Global.SFX==0){
						wrong.Play();
						
					}
				}
			}
			
		}
		x=(Screen.width*975)/1179;
		y=(Screen.height*582)/664;
		w=(Screen.width*204)/1179;
		h=(Screen.height*82)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{	
			if(Global.SFX==0){
				check.Play();
			}
			Application.LoadLevel("menu");
		}
		x=(Screen.width*639)/1179;
		y=(Screen.height*22)/664;
		w=(Screen.width*93)/1179;
		h=(Screen.height*94)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			
			if(Global.SFX==0){
				check.Play();
			}
			Application.LoadLevel("menu");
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
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(Global.SFX==0){
			check.Play();
			}
			Application.LoadLevel("menu");
			
		}
		
		// Badges are only ever enabled here and never disabled.
		if((curmonth==Global.lic4)||((curmonth+10)%12+1==Global.lic4))
		{
			if(Global.LANGUAGE==2){
				GameObject.Find("a3e").GetComponent<GUITexture>().enabled=true;
			}
			else
			{
				GameObject.Find("a3r").GetComponent<GUITexture>().enabled=true;
			}
			
		}
		if((curmonth==Global.lic3)||((curmonth+10)%12+1==Global.lic3))
		{
			if(Global.LANGUAGE==2){
				GameObject.Find("a2e").GetComponent<GUITexture>().enabled=true;
			}
			else
			{
				GameObject.Find("a2r").GetComponent<GUITexture>().enabled=true;
			}
			
		}
		if((curmonth==Global.lic2)||((curmonth+10)%12+1==Global.lic2))
		{
			if(Global.LANGUAGE==2){
				GameObject.Find("a1e").GetComponent<GUITexture>().enabled=true;
			}
			else
			{
				GameObject.Find("a1r").GetComponent<GUITexture>().enabled=true;
			}
			
		}
		
		
		GameObject.Find("money").GetComponent<GUIText>().text=Global.MONEY+"$";
		GameObject.Find("money").GetComponent<GUIText>().fontSize=Screen.height/12;
		
	}
}
