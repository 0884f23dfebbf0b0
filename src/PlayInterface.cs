/*
 * Holds a screen-width scale factor relative to an 800-pixel baseline and helpers that resize and
 * position GUITexture icons. AlignIco must run before IcoHookPos, because it stores the scaled
 * size in the w and h fields that IcoHookPos reads.
 */
using UnityEngine;
public class PlayInterface : MonoBehaviour {
	private float x;
	private float y;
	private float w;
	private float h;	
	private float x1;
	private float y1;
	public double scale;
	int defaultS = 800;//defining default scale

	// Use this for initialization
	void Start () {
		// With an 800-pixel baseline, a 1600-pixel-wide screen gives a scale of 2.0.
		scale = (double)Screen.width/defaultS;
	
		SoundIsPlaying();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {
	}

	private void AlignIco(string IcoName){
		w = GameObject.Find(IcoName).GetComponent<GUITexture>().pixelInset.width;
		h = GameObject.Find(IcoName).GetComponent<GUITexture>().pixelInset.height;
		
		w = (float)(scale *w);
		h = (float)(scale *h);
	
		GameObject.Find(IcoName).GetComponent<GUITexture>().pixelInset = new Rect(GameObject.Find(IcoName).GetComponent<GUITexture>().pixelInset.x,GameObject.Find(IcoName).GetComponent<GUITexture>().pixelInset.y,w,h);
	}

	private void IcoHookPos(string IcoName){
		// For an icon 100 pixels wide on an 800-pixel screen, x becomes 0.75.
		GameObject.Find(IcoName).GetComponent<GUITexture>().transform.position = new Vector3(
			(float)( 1d - (2d * w / Screen.width)),
			(float)( 1d - (double)h / Screen.height),
			GameObject.Find(IcoName).GetComponent<GUITexture>().transform.position.z
			);
	}
	
	private bool SoundIsPlaying(){
		return false;
	}

	void OnResume() { 
		Object[] objects = FindObjectsOfType (typeof(GameObject)); 
		foreach (GameObject o in objects) { 
			// DontRequireReceiver lets objects without an OnResumeGame handler ignore the message.
			o.SendMessage ("OnResumeGame", SendMessageOptions.DontRequireReceiver); 
		}
	}
}
