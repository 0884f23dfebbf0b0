/*
 * Streams a wandering world around the object this script sits on, using a window of world
 * coordinates (x1..x2, z1..z2) inside which fish and decor are scattered from template objects.
 * Start picks spawn counts from frame rate, lays the nine ground tiles around the tile named
 * "Plane" and fills the first window. Each Update first renames tiles so "Plane" is the one
 * underneath, then, near the window edge, computes the strips newly entered, queues them through
 * InitiateObj, culls clones left behind and shifts the window. About half a second later Update
 * replays the two queued strips, which is when their clones actually appear.
 */
using UnityEngine;

public class GameSpace4 : MonoBehaviour {
	float x2; 
	/// <summary>
	/// Start mirrors x1 into x2, z1 and z2, so the window begins as -400..400 on both axes.
	/// </summary>
	float x1 = -400;
	/// <summary>
	/// x11 keeps that half-width of 400, so 2*x11 is the 800-unit window span used for culling and
	/// cell counts; x0 and z0 hold the position at the last recentre.
	/// </summary>
	float x0, z0, dx, dz, radius, x11, z1, z2, koef_empt, inty, TerrY, xp0, zp0, xxx1, zzz1, xxx2, zzz2;
	/// <summary>
	/// When startset is true, StandObject and StandObject2 divide the count and the chance
	/// denominator by this.
	/// </summary>
	int progr = 5;

	GameObject[] Monster;

	/// <summary>
	/// h and the centre come from "Plane", so GetPlane must rename the tile underneath before
	/// calling this.
	/// </summary>
	void Set(int num){
		h = GameObject.Find("Plane").transform.position.y;
		
		xp0 = GameObject.Find("Plane").transform.position.x;
		zp0 = GameObject.Find("Plane").transform.position.z;
		
		// The eight neighbours go counter-clockwise from +x, each one tile width away; any other
		// num leaves them and set untouched.
		if(num==1){
			GameObject.Find("Plane2").transform.position = new Vector3(xp0+width,h,zp0);
			GameObject.Find("Plane3").transform.position = new Vector3(xp0+width,h,zp0+width);
			GameObject.Find("Plane4").transform.position = new Vector3(xp0,h,zp0+width);
			GameObject.Find("Plane5").transform.position = new Vector3(xp0-width,h,zp0+width);
			GameObject.Find("Plane6").transform.position = new Vector3(xp0-width,h,zp0);
			GameObject.Find("Plane7").transform.position = new Vector3(xp0-width,h,zp0-width);
			GameObject.Find("Plane8").transform.position = new Vector3(xp0,h,zp0-width);
			GameObject.Find("Plane9").transform.position = new Vector3(xp0+width,h,zp0-width);
			
			set = num;
		}
	}

	bool startset = false;
	bool t1 = false;
	float h;


	void Start () {
		int gold;
		if(Global.GOLD > 0){
			gold = 1;
		} else {
			gold = 0;
		}

		s = Global.Graphics;
		k = Global.FishCnt;
		// The values just read are replaced, so s is 0 and the FPS thresholds below choose the
		// counts.
		s = 0;
		k = 2;

		// Later thresholds overwrite earlier ones: at FPS 4 the <10.01 branch gives 10 or 6, then
		// <5 gives s=20, k=3; at exactly 10 only the second branch applies.
		if(s == 0 || k < 2){
			if(Global.FPS > 10f){
				s = 4;
				if(gold == 0){ s = 2; }
				k = 2;
				Global.Graphics = s;
				Global.FishCnt = k;
			}
			if(Global.FPS < 10.01f){
				s = 10;
				if(gold == 0){ s = 6; }
				k = 3;
				Global.Graphics = s;
				Global.FishCnt = k;
			}
			if(Global.FPS < 5f){
				s = 20;
				k = 3;
				Global.Graphics = s;
				Global.FishCnt = k;
			}
			if(Global.FPS < 3f){
				s = 30;
				k = 4;
				Global.Graphics = s;
				Global.FishCnt = k;
			}
		}

		print(s + "  " + k);

		// x2 becomes 400 and x11 keeps it, giving a window of -400..400.
		x2 = -x1;
		GetHeight (transform.position.x, transform.position.z);
		Set(1);
		x11 = x2;
		z1 = x1;
		z2 = x2;
		InitiateObj(2);

	}

	int set = 0;
	float ltime = 0;
	/// <summary>
	/// Two queued strips to replay later; a zero x1 marks a slot as empty, and t3 saves the live
	/// window while a queued strip is spawned.
	/// </summary>
	float t1x1=0, t1x2, t1z1, t1z2, t1num;
	float t2x1=0, t2x2, t2z1, t2z2, t2num;
	float t3x1, t3x2, t3z1, t3z2, t3num;

	string curr_plane = "Plane";
	/// <summary>
	/// width is the tile size used by Set; step is the cell size for scattering, giving 800/20 = 40
	/// cells per window side.
	/// </summary>
	float width = 300;
	int step = 20;

	void Update () {
		
		GetPlane ();
		float x = transform.position.x;
		float z = transform.position.z;
		dx = x - x0;
		dz = z - z0;


		// With the first window -400..400 and w = 350, a recentre fires once x or z passes 50 or
		// -50.
		float w = width+50;

		// This second pass runs once more than 0.5 s has passed since a recentre made after the
		// first 0.1 s, and only once Time.time is past 1 s. It replays the regions that
		// InitiateObj queued in t1 and t2.
		if (Time.time - ltime > 0.5f && Time.time>1 && ltime>0.1f) { 
			InitiateObj (0); 
			InitiateObj (0); 
			ltime = 0; 
		}

		if (x>x2-w || z>z2-w || x<x1+w || z<z1+w){ 
			ltime = Time.time;
			// The x strip is the band just beyond the old edge in the direction of travel: moving
			// dx = 60 from -400..400 gives x 400..460, with z shifted by dz.
			xxx1 = x1; xxx2=x2;
			zzz1 = z1; zzz2=z2;
			if(dx > 0){
				x1 = x2;
				x2+=dx;
			}
			else{
				x2 = x1;
				x1+=dx;
			}
			
			z1 += dz;
			z2 += dz;
			
			// 2 selects StandObject2 (rows along z), 0 selects StandObject; which one is used
			// depends on the main direction of travel.
			if(Mathf.Abs(dz)>Mathf.Abs(dx) && dz<0){
				InitiateObj(2);
			} else {
				InitiateObj(0);
			}  
			
			Monster = GameObject.FindGameObjectsWithTag("Enemy");

			// Clones more than one window span behind the new edge are destroyed: with x2 = 460
			// that is any x below -340 when moving +x.
			for(int i=0;i<Monster.Length;i++){
				if(dx>0 && Monster[i].transform.position.x<x2-2*x11) { Destroy(Monster[i]); continue; } 
				if(dx<0 && Monster[i].transform.position.x>x1+2*x11) { Destroy(Monster[i]); }
			}
			
			Monster = GameObject.FindGameObjectsWithTag("decor");
			
			for(int i=0;i<Monster.Length;i++){
				if(dx>0 && Monster[i].transform.position.x<x2-2*x11) { Destroy(Monster[i]); continue; }
				if(dx<0 && Monster[i].transform.position.x>x1+2*x11) { Destroy(Monster[i]); }
			}
			
			// Undoes the earlier z shift on z1 only, and the z strip is then built from the
			// shifted z2; x is then widened to a full 800 span.
			z1 -= dz;
			
			if(dz>0){
				z1 = z2;
				z2+=dz;
			}else{
				z2 = z1;
				z1+=dz;
			}

			if(dx>0){
				x1 = x2-2*x11;
			}else{
				x2 = x1+2*x11;
			}

			if(Mathf.Abs(dz)<Mathf.Abs(dx)){
				InitiateObj(2);
			} else {
				InitiateObj(0);
			}
			
			
			Monster = GameObject.FindGameObjectsWithTag("Enemy");
			
			for(int i=0;i<Monster.Length;i++){
				if(dz>0 && Monster[i].transform.position.z<z2-2*x11) { Destroy(Monster[i]); continue; } 
				if(dz<0 && Monster[i].transform.position.z>z1+2*x11) { Destroy(Monster[i]); }
			}
			
			Monster = GameObject.FindGameObjectsWithTag("decor");

			for(int i=0;i<Monster.Length;i++){
				if(dz>0 && Monster[i].transform.position.z<z2-2*x11) { Destroy(Monster[i]); continue; }
				if(dz<0 && Monster[i].transform.position.z>z1+2*x11) { Destroy(Monster[i]); }
			}

			if(dz>0){
				z1 = z2-2*x11;
			}else{
				z2 = z1+2*x11;
			}
			
			// Water planes follow the object after 1000 units of horizontal distance, ground2
			// after 300, measured only at a recentre.
			if(Mathf.Sqrt((x-GameObject.Find("water_top").transform.position.x)*(x-GameObject.Find("water_top").transform.position.x)+(z-GameObject.Find("water_top").transform.position.z)*(z-GameObject.Find("water_top").transform.position.z))>1000){
				GameObject.Find("water_top").transform.position = new Vector3(x,GameObject.Find("water_top").transform.position.y,z);
				GameObject.Find("water_bottom").transform.position = new Vector3(x,GameObject.Find("water_bottom").transform.position.y,z);
				GameObject.Find("ground2").transform.position = new Vector3(x,GameObject.Find("ground2").transform.position.y,z);
			}
			
			if(Mathf.Sqrt((x-GameObject.Find("ground2").transform.position.x)*(x-GameObject.Find("ground2").transform.position.x)+(z-GameObject.Find("ground2").transform.position.z)*(z-GameObject.Find("ground2").transform.position.z))>300){
				GameObject.Find("ground2").transform.position = new Vector3(x,GameObject.Find("ground2").transform.position.y,z);
			}


			// All strip edits are discarded; the window simply moves by the distance travelled
			// since the last recentre.
			x1 = xxx1 + dx;
			x2 = xxx2 + dx;
			z1 = zzz1 + dz;
			z2 = zzz2 + dz;

			dx = 0; dz = 0;
			x0 = transform.position.x;
			z0 = transform.position.z;
			
			GameObject[] Mon2 = GameObject.FindGameObjectsWithTag("enemy_par");
			
			// Two random templates are marked as enemy_par, so each recentre spawns from a
			// different pair of fish types. This needs at least one enemy_rep object, or the
			// indexing fails on an empty array; with only one, that one is picked alone.
			for(int i=0;i<Mon2.Length;i++){ Mon2[i].tag = "enemy_rep"; } //replace 
			
			Mon2 = GameObject.FindGameObjectsWithTag("enemy_rep");
			Mon2[Random.Range(0,Mon2.Length)].tag = "enemy_par";

			Mon2 = GameObject.FindGameObjectsWithTag("enemy_rep");
			if(Mon2.Length>0){ Mon2[Random.Range(0,Mon2.Length)].tag = "enemy_par"; }

		}
		
		// Decor renderers are hidden while the diver is within 2.2 units below water_bottom or
		// above it, and shown otherwise.
		if(GameObject.Find("diver").transform.position.y > GameObject.Find("water_bottom").transform.position.y - 2.2f){ 
			Monster = GameObject.FindGameObjectsWithTag("decor");
			for(int i=0;i<Monster.Length;i++){ Monster[i].GetComponent<Renderer>().enabled = false; }
		}
		else {
			Monster = GameObject.FindGameObjectsWithTag("decor");
			for(int i=0;i<Monster.Length;i++){ Monster[i].GetComponent<Renderer>().enabled = true; }
		}
	}

	/// <summary>
	/// Walks the strip cell by cell, x outer and z inner; koef_empt is the cell count of a full
	/// window, (800/20)² = 1600, so each cell spawns with chance about (numline+1)/1600, capped at
	/// numline clones per template per call.
	/// </summary>
	void StandObject(int numline, GameObject obj, float minscale, float maxscale, float dxx){ 
		int count = 0; Quaternion rot = Quaternion.identity; GameObject newobj; 
		float scal;
		float koef_empt = 2*x11/dxx*2*x11/dxx;

		// With progr 5 and 1600 cells this gives numline/5 and a denominator of 315.
		if(startset){ numline /= progr; koef_empt = -progr + koef_empt/progr; }


		for(float xx=x1; xx<x2; xx+=dxx){ for(float zz=z1; zz<z2; zz+=dxx){
				if(count<numline && Random.Range(0, koef_empt)<(numline + 1) ) {
					rot.eulerAngles = new Vector3(obj.transform.eulerAngles.x, Random.Range(0,360), obj.transform.eulerAngles.z);

					// The in-cell offset of 10–90 % of a cell is flipped by the sign of dx or dz;
					// the guards keep Abs(d)/d from dividing by zero.
					if(dz == 0){
							 newobj = Instantiate(obj, new Vector3(xx+Random.Range(0.1f*dxx,dxx*0.9f),inty,zz+Random.Range(0.1f*dxx,dxx*0.9f)), rot) as GameObject;
						} else
						if(dx != 0){
							 newobj = Instantiate(obj, new Vector3(xx+Random.Range(0.1f*dxx,dxx*0.9f)*Mathf.Abs(dx)/dx,inty,zz+Random.Range(0.1f*dxx,dxx*0.9f)*Mathf.Abs(dz)/dz), rot) as GameObject;
						} else {
							 newobj = Instantiate(obj, new Vector3(xx+Random.Range(0.1f*dxx,dxx*0.9f),inty,zz+Random.Range(0.1f*dxx,dxx*0.9f)*Mathf.Abs(dz)/dz), rot) as GameObject;
						}
					scal = Random.Range(minscale, maxscale); 

					newobj.transform.localScale = newobj.transform.localScale * scal;
					
					// GetHeight sets TerrY to a fixed level; fish get a height 20 units above it
					// up to 70 % of the way to water_bottom, decor sits at TerrY.
					GetHeight(newobj.transform.position.x, newobj.transform.position.z);
						if(obj.tag == "enemy_par"){
							inty = Random.Range(TerrY+20, TerrY+20 + ( GameObject.Find("water_bottom").transform.position.y - TerrY)*0.7f);
						}
					else{inty = TerrY;}

					newobj.transform.position = new Vector3 (newobj.transform.position.x, inty, newobj.transform.position.z);
					// Destroy takes effect at frame end, so the renaming and retagging below still
					// run on a clone removed here.
					if(newobj.transform.position.y > GameObject.Find("water_bottom").transform.position.y - 10 || newobj.transform.position.y < TerrY){ Destroy(newobj); }


					newobj.name = obj.name + (int)newobj.transform.position.x + "" + (int)newobj.transform.position.z;
					// Clones inherit the template tag; retagging keeps them out of later template
					// searches and makes them visible to Update's culling and the decor hiding.
					if(newobj.tag == "dec_par"){
							newobj.tag = "decor";
						}
					if(newobj.tag == "enemy_par"){
							newobj.tag = "Enemy";
						}
					count++;
				}
			} 
		} 
		count = 0;
	}

	/// <summary>
	/// Casts straight down; on a plane1 tile other than "Plane" or ground2, the two tiles swap
	/// names through a temporary name so "Plane" follows the object, then Set relays the
	/// neighbours.
	/// </summary>
	void GetPlane () {
		float x = transform.position.x;
		float z = transform.position.z; 
		float y = transform.position.y;

		Ray ray = new Ray (new Vector3(x,y,z), Vector3.down);
		RaycastHit hit;

		if(Physics.Raycast(ray, out hit) && hit.collider.tag =="plane1" && "Plane"!=hit.collider.name && hit.collider.name != "ground2"){
			GameObject.Find("Plane").transform.name = "Plane_TEMP";
			curr_plane = hit.collider.name;
			GameObject.Find(hit.collider.name).transform.name = "Plane";
			GameObject.Find("Plane_TEMP").transform.name = curr_plane;
			curr_plane = "Plane";
			Set(1);
		}
	}

	/// <summary>
	/// Ignores its arguments; every height check uses the same TerrY.
	/// </summary>
	void GetHeight(float x, float z){
		TerrY = 830.11f;
	}

	/// <summary>
	/// Same scattering as StandObject but z outer, x inner, with its offset signs chosen by dx
	/// first.
	/// </summary>
	void StandObject2(int numline, GameObject obj, float minscale, float maxscale, float dxx){ 
		int count = 0; Quaternion rot = Quaternion.identity; GameObject newobj; 
		float scal;
		float koef_empt = 2*x11/dxx*2*x11/dxx;
		
		if(startset){ numline /= progr; koef_empt = -progr + koef_empt/progr; }


		// A strip no deeper than one cell in z is skipped.
		if(z2-z1>dxx){
			for(float zz=z1; zz<z2; zz+=dxx){ for(float xx=x1; xx<x2; xx+=dxx){
					if(count<numline && Random.Range(0, koef_empt)<(numline + 1) ) {
						rot.eulerAngles = new Vector3(obj.transform.eulerAngles.x, Random.Range(0,360), obj.transform.eulerAngles.z);

							if(dx == 0){
								newobj = Instantiate(obj, new Vector3(xx+Random.Range(0.1f*dxx,dxx*0.9f),inty,zz+Random.Range(0.1f*dxx,dxx*0.9f)), rot) as GameObject;
							} else
							if(dz != 0){
								newobj = Instantiate(obj, new Vector3(xx+Random.Range(0.1f*dxx,dxx*0.9f)*Mathf.Abs(dx)/dx,inty,zz+Random.Range(0.1f*dxx,dxx*0.9f)*Mathf.Abs(dz)/dz), rot) as GameObject;
							} else {
								newobj = Instantiate(obj, new Vector3(xx+Random.Range(0.1f*dxx,dxx*0.9f)*Mathf.Abs(dx)/dx,inty,zz+Random.Range(0.1f*dxx,dxx*0.9f)), rot) as GameObject;
							}
						scal = Random.Range(minscale, maxscale); 
						newobj.transform.localScale = newobj.transform.localScale * scal;

						GetHeight(newobj.transform.position.x, newobj.transform.position.z);
						if(obj.tag == "enemy_par"){
								inty = Random.Range(TerrY+20, TerrY+20 + ( GameObject.Find("water_bottom").transform.position.y - TerrY)*0.7f);
							}
						else{inty = TerrY;}

						newobj.transform.position = new Vector3 (newobj.transform.position.x, inty, newobj.transform.position.z);
						if(newobj.transform.position.y > GameObject.Find("water_bottom").transform.position.y - 10 || newobj.transform.position.y < TerrY){ Destroy(newobj); }

						newobj.name = obj.name + newobj.transform.position.x + "" + newobj.transform.position.z;
						if(newobj.tag == "dec_par"){
							newobj.tag = "decor";
						}
						if(newobj.tag == "enemy_par"){
							newobj.tag = "Enemy";
						}
						count++;
					}
				} 
			} 

		}
		count = 0;
	}

	/// <summary>
	/// Shifts every object with the given tag back by dx, dz; y is kept.
	/// </summary>
	void Normalize(string obj_name, float dx, float dz){
		Monster = GameObject.FindGameObjectsWithTag(obj_name);
		for(int i=0;i<Monster.Length;i++){
			Monster[i].transform.position -= new Vector3(dx,0,dz);
		}
	}

	/// <summary>
	/// Every call made after 0.1 s stores the current window in the first free slot, so a
	/// recentre's two calls fill t1 with the x strip and t2 with the z strip.
	/// </summary>
	void InitiateObj(int num){

				
		if(Time.time>0.1f){
			if(t1x1==0 && t2x1==0){
				t1x1 = x1; t1x2 = x2; t1z1 = z1; t1z2 = z2;
				t1num = num;
			}else if(t2x1==0){
				t2x1 = x1; t2x2 = x2; t2z1 = z1; t2z2 = z2;
				t2num = num;
			}

		}

		int Num = 0;
		// True in the recentre frame, where ltime was just set; Num stays 0 unless Time.time is
		// under 0.1, so after startup nothing spawns here and the strip waits for the replay.
		if (ltime == Time.time) { 
			GameObject[] Mon = GameObject.FindGameObjectsWithTag ("enemy_par");
			if(Time.time<0.1f){Num = Mon.Length;}
			for(int i=0;i<Num;i++){ 
				if(num == 2){
					StandObject2(k, Mon [i], 0.7f, 1.7f, step);
				} else { 
					StandObject(k, Mon [i], 0.7f, 1.7f, step); 
				}
			} 
			// The instantiation height is replaced after placement, so this only resets the
			// starting y for decor.
			inty = 0;
			
			GameObject[] Mon1 = GameObject.FindGameObjectsWithTag ("dec_par"); 
			if(Time.time<0.1f){Num = Mon1.Length;}
			for(int i=0;i<Num;i++){
				if(num == 2){
					StandObject2 (s, Mon1 [i], 1f, 2f, step); 
				} else {
					StandObject (s, Mon1 [i], 1f, 2f, step);
				}
			}
		} else {
			// Each replay spawns one queued strip, t1 before t2, then empties that slot; Update
			// calls it twice to spend both.
			if(t1x1!=0){
				t3x1 = x1; t3x2 = x2; t3z1 = z1; t3z2 = z2;
				x1 = t1x1; x2=t1x2; z1 = t1z1; z2 = t1z2;
				num = (int)t1num;
				t1x1 = 0;
			} else if(t2x1!=0){
				t3x1 = x1; t3x2 = x2; t3z1 = z1; t3z2 = z2;
				x1 = t2x1; x2=t2x2; z1 = t2z1; z2 = t2z2;
				num = (int)t2num;
				t2x1 = 0;
			}
			
			GameObject[] Mon = GameObject.FindGameObjectsWithTag ("enemy_par");
			for(int i=0;i<Mon.Length;i++){ 
				if(num == 2){
					StandObject2(k, Mon [i], 0.7f, 1.7f, step);
				} else { 
					StandObject(k, Mon [i], 0.7f, 1.7f, step); 
				}
			} 
			inty = 0;
			
			GameObject[] Mon1 = GameObject.FindGameObjectsWithTag ("dec_par"); 
			for(int i=0;i<Mon1.Length;i++){
				if(num == 2){
					StandObject2 (s, Mon1 [i], 1f, 2f, step); 
				} else {
					StandObject (s, Mon1 [i], 1f, 2f, step);
				}
			}

			// Puts back the live window so the replay leaves x1..z2 unchanged.
			if(t3x1!=0){ 
				x1 = t3x1; x2=t3x2; z1 = t3z1; z2 = t3z2;
				t3x1 = 0;
			}
		}
	}
	
	/// <summary>
	/// s is decor clones and k fish clones per template per call, set in Start from frame rate.
	/// </summary>
	int s = 2, k = 2;
}
