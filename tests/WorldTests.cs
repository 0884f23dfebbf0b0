/*
 * Drives the two dive worlds, FishMove, CatchHand and PlayInterface through the example. A test
 * opens GameSpace3 or GameSpace4, places copies of templates where it needs them, then moves the
 * diver or waits a number of frames. Each move runs one frame, so a check made right after it sees
 * the world as that frame left it. Positions are read against the example's layout: tiles at 830,
 * ground2 at 830.1, diver at 900 and water_bottom at 1000.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameSpace3Tests : SceneTest {
	static Vector3 At(string name) => GameObject.Find(name).transform.position;

	static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

	[Fact]
	public void StartLaysTheTilesAroundPlaneAndFillsTheWindowWithDecor() {
		Open("GameSpace3");
		// Plane stays at the origin and the other tiles sit 300 apart around it: Plane2 at +x,
		// Plane3 at +x+z, Plane7 at -x-z and Plane9 at +x-z.
		Assert.Equal(new Vector3(300, 830, 0), At("Plane2"));
		Assert.Equal(new Vector3(300, 830, 300), At("Plane3"));
		Assert.Equal(new Vector3(-300, 830, -300), At("Plane7"));
		Assert.Equal(new Vector3(300, 830, -300), At("Plane9"));
		GameObject[] decor = Tagged("decor");
		Assert.NotEmpty(decor);
		Assert.All(decor, d => Assert.InRange(d.transform.position.x, -250, 270));
		// Decor sits on the floor at 830.11; with FishCnt unset, no fish are placed.
		Assert.All(decor, d => Assert.Equal(830.11f, d.transform.position.y));
		Assert.Empty(Tagged("Enemy"));
	}

	[Fact]
	public void SwimmingPastTheEdgeRecentresFillsCullsAndPicksTemplates() {
		Global.Graphics = 3;
		Global.FishCnt = 3;
		Open("GameSpace3");
		GameObject behind = Copy("rock", new Vector3(-200, 830.11f, 0), "decor");
		GameObject ahead = Copy("fish1", new Vector3(50, 900, 100), "Enemy");
		Run("move 90 0 0");
		// A move of 90 along x makes the world recentre. Everything shifts back by 90: the diver
		// returns to 0, ahead goes from 50 to about -40, Plane goes to -90, and behind, now at
		// -290, is culled.
		Assert.Equal(new Vector3(0, 900, 0), At("diver"));
		Assert.Null(GameObject.Find(behind.name));
		Assert.Equal(-40, ahead.transform.position.x, 0.5f);
		Assert.Equal(-90, At("Plane").x);
		Assert.Contains(Tagged("Enemy").Concat(Tagged("decor")), o => o.transform.position.x > 160);
		// Before the move, fish1 was the only enemy_par and fish2 and fish3 were enemy_rep;
		// afterwards one of the rep templates has become par.
		Assert.Equal(2, Tagged("enemy_par").Length);
		Assert.Single(Tagged("enemy_rep"));
	}

	[Theory]
	[InlineData("GameSpace3")]
	[InlineData("GameSpace4")]
	public void WithOneFishTemplateARecentreKeepsItAsTheTemplate(string scene) {
		Open(scene);
		Object.Destroy(GameObject.Find("fish2"));
		Object.Destroy(GameObject.Find("fish3"));
		// Destroy takes effect only at the end of a frame, so this frame must run before the
		// recentre sees a single template.
		Run("frames 1");
		Run("move 90 0 0");
		Assert.Equal("fish1", Assert.Single(Tagged("enemy_par")).name);
		Assert.Empty(Tagged("enemy_rep"));
	}

	[Fact]
	public void ATileUnderTheDiverBecomesTheCentre() {
		Open("GameSpace3");
		GameObject ahead = GameObject.Find("Plane4");
		Run("move 0 0 160");
		Assert.Equal("Plane", ahead.name);
		Vector3 centre = At("Plane");
		// The diver ends up at z 160, over Plane4 (centred at 300 and 300 wide), which is renamed
		// Plane. The shift of -160 brings it to z 140, and the other tiles are laid out again 300
		// from it.
		Assert.Equal(140, centre.z);
		Assert.Equal(centre + new Vector3(0, 0, 300), At("Plane4"));
		Assert.Equal(centre - new Vector3(0, 0, 300), At("Plane8"));
	}

	[Fact]
	public void DecorHidesNearWaterBottom() {
		Open("GameSpace3");
		// This puts the diver at y 998, 2 below water_bottom; the decor hides, and shows again
		// once he is back at 900.
		Run("move 0 98 0");
		Assert.All(Tagged("decor"), d => Assert.False(d.GetComponent<Renderer>().enabled));
		Run("move 0 -98 0");
		Assert.All(Tagged("decor"), d => Assert.True(d.GetComponent<Renderer>().enabled));
	}

	// A copy of a template, tagged as the world script tags the copies it places.
	internal static GameObject Copy(string template, Vector3 at, string tag) {
		GameObject copy = (GameObject)Object.Instantiate(GameObject.Find(template), at, Quaternion.identity);
		copy.tag = tag;
		return copy;
	}
}

public class GameSpace4Tests : SceneTest {
	[Theory]
	[InlineData(30f, 0, 2, 2)]
	[InlineData(30f, 100, 4, 2)]
	[InlineData(8f, 0, 6, 3)]
	[InlineData(8f, 100, 10, 3)]
	[InlineData(4f, 0, 20, 3)]
	[InlineData(0f, 0, 30, 4)]
	public void StartPicksDensitiesFromFpsAndGoldAndFillsTheWindow(float fps, int gold, int decor, int fish) {
		// Densities are picked when the scene opens. FPS 30 gives 2 decor and 2 fish, 8 gives 6
		// and 3, 4 gives 20 and 3, and unset FPS gives 30 and 4. GOLD 100 raises decor from 2 to 4
		// and from 6 to 10.
		Global.FPS = fps;
		Global.GOLD = gold;
		Open("GameSpace4");
		Assert.Equal(decor, Global.Graphics);
		Assert.Equal(fish, Global.FishCnt);
		Assert.InRange(GameObject.FindGameObjectsWithTag("decor").Length, 1, decor);
		Assert.InRange(GameObject.FindGameObjectsWithTag("Enemy").Length, 1, fish);
	}

	[Fact]
	public void NearTheEdgeItRecentresAndTheDelayedPassFillsTheNewStrip() {
		Open("GameSpace4");
		Run("frames 30");
		Run("move 60 0 0");
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("decor"), d => d.transform.position.x > 400);
		Assert.Equal(0, GameObject.Find("Plane").transform.position.x);
		Run("frames 24");
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("decor"), d => d.transform.position.x > 400);
		// Right after the recentre, Plane is back at 0 and nothing lies past x 400. The new strip
		// is filled between 25 and 28 frames later.
		Run("frames 4");
		Assert.Contains(GameObject.FindGameObjectsWithTag("decor"), d => d.transform.position.x > 400);
	}

	[Fact]
	public void ARecentreInTheFirstSecondIsFilledOnceTheSecondHasPassed() {
		Open("GameSpace4");
		Run("frames 10");
		Run("move 60 0 0");
		// A recentre made after only 10 frames still gets its strip filled within 50 frames.
		Run("frames 50");
		Assert.Contains(GameObject.FindGameObjectsWithTag("decor"), d => d.transform.position.x > 400);
	}

	[Fact]
	public void WaterAndGroundFollowTheDiverPastTheirDistances() {
		Open("GameSpace4");
		// At x 310, ground2 already follows the diver while water_top stays put; at 1020, both
		// water planes and ground2 follow.
		Run("move 310 0 0");
		Assert.Equal(310, GameObject.Find("ground2").transform.position.x);
		Assert.Equal(0, GameObject.Find("water_top").transform.position.x);
		Run("move 710 0 0");
		Assert.Equal(1020, GameObject.Find("water_top").transform.position.x);
		Assert.Equal(1020, GameObject.Find("water_bottom").transform.position.x);
		Assert.Equal(1020, GameObject.Find("ground2").transform.position.x);
	}
}

public class FishMoveTests : SceneTest {
	static GameObject Fish(Vector3 at) {
		GameObject fish = GameSpace3Tests.Copy("fish2", at, "Enemy");
		// fish2 is an enemy_rep with fishcost 3. A yaw of 90 points it along +x, so its swimming
		// shows in x.
		fish.transform.eulerAngles = new Vector3(0, 90, 0);
		return fish;
	}

	static Animation Clips(GameObject fish) => fish.transform.GetChild(0).GetComponent<Animation>();

	[Fact]
	public void FarFishWandersAtWalkSpeedAndNearFishFleesAtRunSpeed() {
		Open("GameSpace3");
		GameObject far = Fish(new Vector3(0, 900, 200));
		GameObject near = Fish(new Vector3(0, 900, 50));
		Run("frames 1");
		float farX = far.transform.position.x, nearX = near.transform.position.x;
		Run("frames 1");
		// Per frame, the fish 200 away moves 0.2 and plays swim, while the fish 50 away moves 1,
		// plays fastswim and has isMonsterRun set to 1.
		Assert.Equal(0.2f, far.transform.position.x - farX, 3);
		Assert.Equal(0, far.GetComponent<FishMove>().isMonsterRun);
		Assert.True(Clips(far).IsPlaying("swim"));
		Assert.Equal(1f, near.transform.position.x - nearX, 3);
		Assert.Equal(1, near.GetComponent<FishMove>().isMonsterRun);
		Assert.True(Clips(near).IsPlaying("fastswim"));
	}

	[Fact]
	public void FleeingFishCalmsOnlyBeyondFreeDist() {
		Open("GameSpace3");
		GameObject fish = Fish(new Vector3(0, 900, 50));
		Run("frames 2");
		fish.transform.position = new Vector3(0, 900, 140);
		Run("frames 1");
		// At 140 from the diver the fish keeps fleeing, and at 160 it calms, so the calm distance
		// lies between the two.
		Assert.Equal(1, fish.GetComponent<FishMove>().isMonsterRun);
		fish.transform.position = new Vector3(0, 900, 160);
		Run("frames 1");
		Assert.Equal(0, fish.GetComponent<FishMove>().isMonsterRun);
	}

	[Fact]
	public void KilledFishStopsAndGivesItsCost() {
		Open("GameSpace3");
		GameObject fish = Fish(new Vector3(0, 900, 50));
		Run("frames 2");
		Global.KilledEnemy = fish.name;
		Run("frames 1");
		Vector3 stopped = fish.transform.position;
		Run("frames 5");
		// Once named in KilledEnemy, the fish passes its fishcost of 3 to KilledEnemyCost and
		// stays where it stopped.
		Assert.Equal(3f, Global.KilledEnemyCost);
		Assert.Equal(stopped, fish.transform.position);
	}

	[Fact]
	public void FishJustAboveGroundIsLiftedAndFishOverATileIsNot() {
		Open("GameSpace3");
		GameObject overGround = Fish(new Vector3(0, 832, 0));
		GameObject overTile = Fish(new Vector3(0, 832, 120));
		Run("frames 2");
		// At z 0 the fish is over ground2, whose top is 830.1 + 0.1 = 830.2, and it is lifted 5
		// above that to 835.2. At z 120 it is past ground2's 50 half-width, over Plane alone, and
		// stays at 832.
		Assert.Equal(835.2f, overGround.transform.position.y, 3);
		Assert.Equal(832f, overTile.transform.position.y);
	}
}

public class HandAndInterfaceTests : SceneTest {
	class Listener : MonoBehaviour {
		public int resumed;
		void OnResumeGame() => resumed++;
	}

	[Fact]
	public void SphereFollowsTheDiverAndTheArrowAlignsByTheCylinder() {
		Open("GameSpace3");
		Run("move 10 -5 20");
		// Sphere follows the diver: 0 + 10, 900 - 5, 0 + 20.
		Assert.Equal(new Vector3(10, 895, 20), GameObject.Find("Sphere").transform.position);
		GameObject.Find("diver").transform.eulerAngles = new Vector3(0, 90, 0);
		GameObject cylinder = GameObject.Find("Cylinder");
		cylinder.transform.position = new Vector3(5, 900, 5);
		cylinder.transform.eulerAngles = new Vector3(10, 20, 30);
		GameObject.Find("Main Camera").SendMessage("AlignArrow", SendMessageOptions.RequireReceiver);
		Transform arrow = GameObject.Find("arrow").transform;
		// The arrow lies 0.63 past the cylinder along +x, the way the diver faces at yaw 90. It
		// keeps the cylinder's height, its z within two places, and its rotation.
		Assert.Equal(5.63f, arrow.position.x, 3);
		Assert.Equal(900f, arrow.position.y, 3);
		Assert.Equal(5f, arrow.position.z, 2);
		Assert.Equal(new Vector3(10, 20, 30), arrow.eulerAngles);
	}

	[Fact]
	public void ScaleFollowsTheScreenAndOnResumeReachesTheSceneObjects() {
		Open("GameSpace4");
		GameObject camera = GameObject.Find("Main Camera");
		// Scale is the screen width over 800: the example's width of 1179 gives about 1.474.
		Assert.Equal(1179 / 800.0, camera.GetComponent<PlayInterface>().scale);
		Listener listener = GameObject.Find("rock").AddComponent<Listener>();
		camera.SendMessage("OnResume", SendMessageOptions.RequireReceiver);
		// OnResume passes OnResumeGame on to the scene objects, so the Listener on rock counts
		// exactly one.
		Assert.Equal(1, listener.resumed);
	}
}
