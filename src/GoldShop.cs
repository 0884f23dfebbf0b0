/*
 * Shop screen that sells gold packs through Google Play in-app billing. Each button stores the
 * pack size in Global.GOLD_PURCHAISING and buys the matching "gold<N>" product. The success
 * handler then credits that amount, consumes the product and clears the ads flag. The buttons are
 * laid out on a 1179×664 reference image and scaled to the screen.
 */
using UnityEngine;

public class GoldShop : MonoBehaviour {
	private float x;
	private float y;
	private float w;
	private float h;
	private float x1;
	private float y1;
	public AudioSource check;
	string key="YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	// Use this for initialization
	void Start () {
		
		GoogleIAB.init(key);
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		if(Global.LANGUAGE==2){
			GameObject.Find("gold_eng").GetComponent<GUITexture>().enabled=true;
		}
	}
	/// <summary>
	/// Unsubscribing mirrors Start, so the static billing events stop calling into a destroyed
	/// shop.
	/// </summary>
	void OnDestroy () {
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
	}
	private void purchaseSucceededEvent(GooglePurchase purchase)
{
	// The expected id is rebuilt from the pending pack size, for example 300 gives "gold300". A
	// success for any other product, or one that arrives after another button changed the pending
	// size, is ignored.
	string productId="gold"+Global.GOLD_PURCHAISING.ToString();
	if(purchase==null || purchase.productId!=productId){
		return;
	}
	Global.GOLD=Global.GOLD+Global.GOLD_PURCHAISING;
	// For example, with MONEY 80 and GOLD 0, buying 100 makes GOLD 100; since 100 is above 80,
	// MONEY becomes 180.
	if(Global.GOLD>Global.MONEY){
		Global.MONEY=Global.MONEY+Global.GOLD;
	}
	// Consuming the product lets the same pack be bought again.
	GoogleIAB.consumeProduct(productId);
	if(Global.Ads==1){
		Global.Ads=0;
	}
}
	private void consumePurchaseSucceededEvent(GooglePurchase purchase){ 

	}
	void OnGUI()
	{
		// Alpha 0 hides the buttons, so only their areas over the artwork respond to clicks.
		GUI.color = new Color (1f, 1f, 1f, 0f);
		// Integer arithmetic divides before converting to float, so each position is cut down to
		// whole pixels.
		x=(Screen.width*39)/1179;
		y=(Screen.height*133)/664;
		w=(Screen.width*543)/1179;
		h=(Screen.height*112)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			if(Global.SFX==0){
				check.Play();
			}
			Global.GOLD_PURCHAISING=100;
			GoogleIAB.init(key);
			GoogleIAB.purchaseProduct("gold100");
		}
		x=(Screen.width*605)/1179;
		y=(Screen.height*133)/664;
		w=(Screen.width*543)/1179;
		h=(Screen.height*112)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			if(Global.SFX==0){
				check.Play();
			}
			Global.GOLD_PURCHAISING=300;
			GoogleIAB.init(key);
			GoogleIAB.purchaseProduct("gold300");
		}
		x=(Screen.width*39)/1179;
		y=(Screen.height*253)/664;
		w=(Screen.width*543)/1179;
		h=(Screen.height*112)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			if(Global.SFX==0){
				check.Play();
			}
			Global.GOLD_PURCHAISING=1000;
			GoogleIAB.init(key);
			GoogleIAB.purchaseProduct("gold1000");
		}
		x=(Screen.width*605)/1179;
		y=(Screen.height*253)/664;
		w=(Screen.width*543)/1179;
		h=(Screen.height*112)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			if(Global.SFX==0){
				check.Play();
			}
			Global.GOLD_PURCHAISING=2000;
			GoogleIAB.init(key);
			GoogleIAB.purchaseProduct("gold2000");
		}
		x=(Screen.width*39)/1179;
		y=(Screen.height*373)/664;
		w=(Screen.width*543)/1179;
		h=(Screen.height*112)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			if(Global.SFX==0){
				check.Play();
			}
			Global.GOLD_PURCHAISING=5000;
			GoogleIAB.init(key);
			GoogleIAB.purchaseProduct("gold5000");
		}
		x=(Screen.width*605)/1179;
		y=(Screen.height*373)/664;
		w=(Screen.width*543)/1179;
		h=(Screen.height*112)/664;
		if(GUI.Button(new Rect(x,y, w, h),""))
		{
			if(Global.SFX==0){
				check.Play();
			}
			Global.GOLD_PURCHAISING=100000;
			GoogleIAB.init(key);
			GoogleIAB.purchaseProduct("gold100000");
		}
		// Both of the last two buttons lead back to the menu.
		x=(Screen.width*975)/1179;
		y=(Screen.height*582)/664;
		x1=(Screen.width*204)/1179;
		y1=(Screen.height*82)/664;
		if(GUI.Button(new Rect(x,y, x1, y1),""))
		{		if(Global.SFX==0){
				check.Play();
			}
			Application.LoadLevel("menu");
		}
		x=(Screen.width*1053)/1179;
		y=(Screen.height*21)/664;
		x1=(Screen.width*93)/1179;
		y1=(Screen.height*94)/664;
		if(GUI.Button(new Rect(x,y, x1, y1),""))
		{	
			if(Global.SFX==0){
				check.Play();
			}
			Application.LoadLevel("menu");
		}
	}
	// Update is called once per frame
	void Update () {
		
		// The money label is resized to one twelfth of the screen height.
		GameObject.Find("money").GetComponent<GUIText>().fontSize=Screen.height/12;
		GameObject.Find("money").GetComponent<GUIText>().text=Global.MONEY+"$";
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel("menu");
		}
	}
	
}
