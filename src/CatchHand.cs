/*
 * Each frame, moves the object named "Sphere" to the diver's position. AlignArrow puts an "arrow"
 * object on a small ring around "Cylinder", placed by the diver's heading and lowered by the
 * camera's pitch.
 */
using UnityEngine;

public class CatchHand : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	void Update () {
		// Both objects are found by name every frame, so renaming either object in the scene
		// causes a null reference here.
		GameObject.Find("Sphere").transform.position=GameObject.Find("diver").transform.position;
	}
	
	void OnCollisionEnter (Collision collision) {
	
	}
	
	//Rotate the arrow 
	void AlignArrow ()
	{
		
		double Radius = 0.63;
		double x;
		double z;
		double h;
		float PM;
		GameObject self = GameObject.Find ("arrow");
		GameObject diver = GameObject.Find ("diver");
		GameObject target = GameObject.Find ("Cylinder");
		GameObject eye = GameObject.Find ("Main Camera");
		// 0.0175 is close to pi/180 and turns degrees into radians; at a yaw of 90 the offset is
		// about x 0.63, z 0.
		PM = 0.0175f * diver.transform.eulerAngles.y;		
		x = Mathf.Sin (PM) * Radius;
		z = Mathf.Cos (PM) * Radius;
		
		PM = 0.0175f * eye.transform.eulerAngles.x;		
		h = Mathf.Sin (PM) * 0.6f;
		
		self.transform.eulerAngles = new Vector3 (target.transform.eulerAngles.x, target.transform.eulerAngles.y, target.transform.eulerAngles.z);
		
		self.transform.position = new Vector3 (target.transform.position.x + (float)x, target.transform.position.y - (float)h, target.transform.position.z + (float)z);
		
	}
  
}
