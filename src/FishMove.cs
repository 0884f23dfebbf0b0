/*
 * Drives the fish tagged "Enemy". On each physics step a fish keeps a swim animation playing.
 * While the diver is far, it wanders in alternating turn and move windows. Once the diver is
 * within AlertDist it flees forward at run speed, and it calms down again past FreeDist. Distance
 * is measured only on the horizontal plane, movement goes through the CharacterController, and a
 * throttled downward raycast lifts fish out of shallow ground. A kill is signalled when
 * Global.KilledEnemy equals this object's name, which stops the run and reports fishcost back
 * through Global.KilledEnemyCost.
 */
using UnityEngine;

public class FishMove : MonoBehaviour {
	/// <summary>
	/// The gap between AlertDist and FreeDist (100 to 151 by default) keeps a fleeing fish fleeing
	/// until it is clearly away, so it does not flip state at a single boundary.
	/// </summary>
	public int AlertDist = 100;
	public int FreeDist =151;
	private float FishSpeed = 0.2f;

	private float deltatime;
	private float turnTime;
	private float startmovetime;
	private float startturntime;
	private float sign;
	private GameObject diver;
	private Vector3 LastPosition;
	public int isTurning=0;
	public int isMonsterRun=0;
	private int rot;
	private double radius;
	public float walkspeed=0.2f;
	private float TerrY;
	private float deeptime;
	public float runspeed=1f;
	public float fishcost=1;
	private bool CollisionExit=false;
	private bool isKilled=false;
	private bool playernear=false;
	private bool isRunA=false;
	void Start () {
		diver = GameObject.Find ("diver");
		CalcRadius ();
		// Random.Range with int arguments returns 1 to 4, so deltatime is 1.4, 0.9, about 0.73 or
		// 0.65 seconds.
		deltatime = 0.4f + 1f / Random.Range (1, 5);
		startmovetime = deltatime * 2f + Time.time;	
		LastPosition= transform.position;
	}
	void GetHeight(float x, float y, float z)
	{
		// TerrY changes only when the ray hits something. A hit on anything other than "ground2"
		// gives 10000, and a complete miss leaves the previous value.
		Ray r = new Ray(new Vector3(x, y, z), Vector3.down);
		RaycastHit hit= new RaycastHit();
		if ( Physics.Raycast(r, out hit) ) 
		{
			if (hit.collider!=null && hit.collider.name=="ground2")
			{
				TerrY = hit.point.y;

			}
			else 
			{
				TerrY = 10000f;
			}
		}
	}
	void FixedUpdate () {
		
		
		if (this.tag == "Enemy") {
			if(!this.transform.GetChild(0).GetComponent<Animation>().isPlaying){
				this.transform.GetChild(0).GetComponent<Animation>().Play("swim");
			}

			deltatime = 0.4f + 1f / Random.Range (1, 5);
			diver = GameObject.Find ("diver");
			LastPosition=transform.position;
			
			if(Global.KilledEnemy==this.name){
				isKilled=true;
				Global.KilledEnemyCost=fishcost;
				isMonsterRun=0;
			}
			if(!isKilled){
				IsPlayerNear();
			}
			
			if(isTurning>0){
			if(isTurning==1){
			this.transform.localEulerAngles=new Vector3(0, this.transform.localEulerAngles.y+2, 0);
			}
			else{
				this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y - 2, 0);
			}
			
			if(turnTime<Time.time){
					MonsterRun();

				isTurning=0;
				
				isMonsterRun=1;
				}
			}
			// The ground check is throttled to every 2 seconds, or every 10 while Global.FPS is
			// below 10.
			if(Time.time>deeptime){
				GetHeight(this.transform.position.x, this.transform.position.y, this.transform.position.z);
				if(this.transform.position.y<TerrY+5f){
					// The fish is lifted to 5 above the ground only where that ground lies at
					// least 20 below water_bottom.
					if(TerrY+20f<GameObject.Find("water_bottom").transform.position.y){
						this.transform.position=new Vector3(this.transform.position.x,TerrY+5f,this.transform.position.z);
					}
				}
				if(Global.FPS<10){
					deeptime=Time.time+10f;
				}
				else{
					deeptime=Time.time+2f;
				}
			}
			
			if(isMonsterRun==1){
				MonsterRun ();
			}
		}
	}
	void DeepFind(){
		float r=20f;
		float i;
		float x;
		float z;
		float rot=0;
		float min=1000;
		// Samples 12 points, one every 30 degrees on a 20-unit circle, and faces the lowest ground
		// still below water_bottom; if no point qualifies, the heading becomes 0.
		for(i=0;i<360;i=i+30){
			x=Mathf.Sin(0.0175f * i) * r + this.transform.position.x;
			z=Mathf.Cos(0.0175f * i) * r + this.transform.position.z;
			GetHeight(x, this.transform.position.y, z);
			if(min>TerrY){
				if(TerrY<GameObject.Find ("water_bottom").transform.position.y){
				min=TerrY;
				rot=i;
				}
			}
		}
		this.transform.eulerAngles = new Vector3(0, rot, 0);
	}
	void IsPlayerNear(){
		CalcRadius ();
		if (radius > AlertDist && isMonsterRun == 0) {

						// While the move window is open the fish walks. When the turn window
						// expires, a new one of deltatime length starts with a random direction.
						if (startmovetime > Time.time) {
								FishSpeed = walkspeed;
								MonsterRun ();
						} else if (startturntime < Time.time) {
				startturntime = deltatime + Time.time;
				// The int overload returns -1 or 0, and these are mapped to -1 or 1 so the fish
				// always turns.
				sign = Random.Range (-1, 1);
				if(sign<0){
					sign=-1;
				}
				else{
					sign=1;
				}
						}
						if (startturntime > Time.time) {
				this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y+sign*2, 0);
								MonsterRun ();
						} else if (startmovetime < Time.time) {
								// After a turn, the next move window opens 4*deltatime from now.
								startmovetime = deltatime * 4 + Time.time;
						}
				}
				
				if (radius < AlertDist && isMonsterRun == 0) {

						isMonsterRun = 1;
						FishSpeed = runspeed;
						MonsterRun ();
				// isRunA makes the fast animation start only once per fish. It plays whichever of
				// the listed clips the model has and falls back to "swim" if none exists.
				if(!isRunA){
					int i=0;
					foreach(AnimationState state in this.transform.GetChild(0).GetComponent<Animation>()){
						if(state.name=="fastswim"){
							this.transform.GetChild(0).GetComponent<Animation>().Play(state.name);
							i=1;
						}
						if(state.name=="ifastswim"){
							this.transform.GetChild(0).GetComponent<Animation>().Play(state.name);
							i=1;
						}
						if(state.name=="fastwim"){
							this.transform.GetChild(0).GetComponent<Animation>().Play(state.name);
							i=1;
						}
					}
					if(i==0){
						this.transform.GetChild(0).GetComponent<Animation>().Play("swim");
					}
					isRunA=true;
				}
						playernear = true;
				
				}

				if (radius > FreeDist && isMonsterRun == 1) {

						isMonsterRun = 0;
						playernear = false;
				}
		
	}

	void MonsterRun () {
		Vector3 direction =Vector3.zero;
		CharacterController ch = GetComponent<CharacterController>();
		direction = transform.TransformDirection (Vector3.forward);
		// The distance moved is FishSpeed per call and is not scaled by time, so speed follows the
		// fixed timestep rate.
		ch.Move (direction * FishSpeed);

	}
	void MonsterDown () {
		Vector3 direction =Vector3.zero;
		CharacterController ch = GetComponent<CharacterController>();
		direction = transform.TransformDirection (Vector3.down);
		
		ch.Move (direction * FishSpeed);
		
	}
	void MonsterBack () {
		Vector3 direction =Vector3.zero;
		CharacterController ch = GetComponent<CharacterController>();
		direction = transform.TransformDirection (Vector3.back);
		
		ch.Move (direction * FishSpeed);
		
	}	
	void CalcRadius ()
	{
		
		float r1 = transform.position.x;
		float r2 = diver.transform.position.x;
		float r3 = transform.position.z;
		float r4 = diver.transform.position.z;
		
		// For example, a fish at x 3, z 4 with the diver at x 0, z 0 gives a radius of 5; height
		// is ignored.
		radius = Mathf.Sqrt ((r1 - r2) * (r1 - r2) + (r3 - r4) * (r3 - r4));
		
	}
	
}
