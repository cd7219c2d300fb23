/*
 * Tests for the Boss5 arena scripts, built on StageTest's Host, Make, MakePlayer and Touch
 * helpers. Rig builds each scene object or prefab and fills its scripts' public fields by
 * reflection, and Boss places the player and /Boss5 and starts one attack the way the core would.
 * The tests share the static DarkMoony_core.bossHP and isAttacking, and the Boss and core tests
 * set them before running. EndsAt takes an absolute Time.time, so each expected end is measured
 * from the start of the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
using Xunit;

public class Boss5Tests : StageTest
{
	/// <summary>
	/// One shared set of eight sprites. Rig hands the same array to every Sprite[] field, so a test
	/// can check that a sprite came from it.
	/// </summary>
	static readonly Sprite[] Art = Enumerable.Range(0, 8).Select(i => new Sprite("art" + i)).ToArray();

	/// <summary>An object of the Boss5 arena, in the scene at a position or else a prefab: blank sprite, sound and
	/// collider, the children Ball, Static and Name (sprite and light), and the given scripts with their sprites,
	/// sounds and children filled in and their other objects plain prefabs named as the fields.</summary>
	static GameObject Rig(string name, Vector3? at, params Type[] scripts)
	{
		// A null position makes a prefab that is not placed in the scene. Any position makes a
		// live object.
		GameObject g = at == null ? Host.Prefab(name) : new GameObject(name);
		g.AddComponent<SpriteRenderer>(); g.AddComponent<AudioSource>(); g.AddComponent<BoxCollider2D>();
		// Each child gets a SpriteRenderer and a Light2D, so the Ball light and the Name sprite
		// can be read back by the tests.
		foreach (string child in new[] { "Ball", "Static", "Name" })
			new GameObject(child, typeof(SpriteRenderer), typeof(Light2D)).transform.SetParent(g.transform);
		foreach (Type t in scripts)
		{
			Component c = g.AddComponent(t);
			// Only fields are filled, matched by their exact type. A GameObject field takes the
			// child of the same name if there is one, or else a new plain prefab named as the
			// field; that recursive Rig adds no scripts, so it ends at one level.
			foreach (FieldInfo f in t.GetFields())
				if (f.FieldType == typeof(Sprite[])) f.SetValue(c, Art);
				else if (f.FieldType == typeof(AudioSource)) f.SetValue(c, g.GetComponent<AudioSource>());
				else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, new AudioClip(f.Name));
				else if (f.FieldType == typeof(GameObject)) f.SetValue(c, g.transform.Find(f.Name)?.gameObject ?? Rig(f.Name, null));
		}
		// The position is set only after every script is attached, and prefabs stay at the origin.
		g.transform.position = at ?? Vector3.zero;
		return g;
	}

	/// <summary>The copies of a prefab at the root of the scene.</summary>
	static GameObject[] Clones(string prefab) => SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.name == prefab + "(Clone)").ToArray();

	/// <summary>The player at (0, 5) and /Boss5 at (9, 7.75) with the attack, started at hp as the core starts it.</summary>
	static MonoBehaviour Boss(Type attack, int hp = 350)
	{
		// Zero gravity keeps the player at y 5, so positions that depend on the player stay fixed.
		MakePlayer(0, 5).GetComponent<Rigidbody2D>().gravityScale = 0;
		MonoBehaviour atk = (MonoBehaviour)Rig("Boss5", new Vector3(9, 7.75f), attack).GetComponent(attack);
		DarkMoony_core.bossHP = hp;
		DarkMoony_core.isAttacking = true;
		// Execute is called through Invoke by name with no delay, as the core calls it. Fields
		// that a test sets right after Boss returns are therefore in place before Execute runs.
		atk.Invoke("Execute", 0);
		return atk;
	}

	/// <summary>The attack clears isAttacking at its end (within a frame).</summary>
	static void EndsAt(float end)
	{
		// The window is 0.04 s before end to 0.06 s after. For example, with end 2.9 the attack
		// must still run at 2.86 and be done by 2.96.
		Host.Run(end - 0.04f - Time.time);
		Assert.True(DarkMoony_core.isAttacking);
		Host.Run(0.1f);
		Assert.False(DarkMoony_core.isAttacking);
	}

	[Fact]
	public void CoreRunsItsAttacksInTurnUntilItsWeakPointTakesAllItsHP()
	{
		// The core is given two attacks, so the check that no attack repeats the previous one
		// means it has to alternate between them.
		GameObject boss = Rig("Boss5", new Vector3(9, 7.75f), typeof(_SubCore), typeof(DarkMoony_atk_PlasmaShoot), typeof(DarkMoony_atk_PlasmaFan), typeof(DarkMoony_core));
		DarkMoony_core core = boss.GetComponent<DarkMoony_core>();
		core.attackList = new MonoBehaviour[] { boss.GetComponent<DarkMoony_atk_PlasmaShoot>(), boss.GetComponent<DarkMoony_atk_PlasmaFan>() };
		// KilledBoss starts inactive, so the test can see the core switch it on.
		GameObject killed = core.KilledBoss = Make("KilledBoss", 0, 0, typeof(BoxCollider2D), typeof(TriggerEnds));
		killed.SetActive(false);
		Vector3 stood = boss.transform.position;
		GameObject nade = Make("Nade", 9, 7.75f, typeof(BoxCollider2D));
		nade.tag = "BurgerNade";
		List<int> runs = new List<int>();
		for (int i = 0; i < 2000; i++)
		{
			// From step 1000 the nade touches the boss on every step while the boss exists. boss
			// != null uses Unity's null check, which is false once the object is destroyed. The
			// last place it stood is kept for the KilledBoss check.
			if (i >= 1000 && boss != null) { stood = boss.transform.position; Touch(boss, nade); }
			if (i == 1200) Assert.True(DarkMoony_core.bossHP <= 0);
			int before = runs.Count;
			bool was = DarkMoony_core.isAttacking;
			Host.Step();
			// A run is counted on the step where isAttacking goes from false to true, and it
			// records the action the core picked.
			if (!was && DarkMoony_core.isAttacking) runs.Add(core.currentAction);
			// After step 1200 the boss is dead, so no new attack may start.
			if (i > 1200) Assert.Equal(before, runs.Count);
		}
		Assert.True(runs.Count >= 4);
		// Each run is zipped with the one before it, so two runs in a row with the same action
		// fail the test.
		Assert.All(runs.Skip(1).Zip(runs), p => Assert.NotEqual(p.First, p.Second));
		Assert.Null(GameObject.Find("/Boss5"));
		Assert.True(killed.activeSelf);
		Assert.Equal(stood, killed.transform.position);
		// Touching the revealed KilledBoss with a player loads the unlock scene on the next step.
		Touch(killed, MakePlayer());
		Host.Step();
		Assert.Equal("Scenes/UnlockScene", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// blastAt and end are absolute times. The blast is expected while the boss is above y 13.4, at
	/// the given height.
	/// </summary>
	[Theory]
	[InlineData(typeof(DarkMoony_atk_BigBang), 0.47f, 14f, 7.77f)]
	[InlineData(typeof(DarkMoony_atk_Explosion), 2.77f, 19.38f, 5.47f)]
	public void LeapingAttacksBlastAboveLandAndWalkToASide(Type attack, float blastAt, float blastY, float end)
	{
		GameObject boss = Boss(attack).gameObject;
		Host.Run(blastAt - 0.04f);
		Assert.Empty(Clones("BigBang"));
		// The window runs from 0.04 s before blastAt to 0.06 s after, so the blast must appear
		// inside it.
		Host.Run(0.1f);
		Assert.True(boss.transform.position.y > 13.4f);
		Assert.Equal(blastY, GameObject.Find("/BigBang(Clone)").transform.position.y, 2);
		EndsAt(end);
		Assert.Equal(9, Mathf.Abs(boss.transform.position.x), 2);
		Assert.Equal(7.75f, boss.transform.position.y, 2);
		// The boss lands 9 units from the centre on either side at its start height, and faces
		// right only when it is on the left.
		Assert.Equal(boss.transform.position.x < 0, boss.GetComponent<SpriteRenderer>().flipX);
	}

	[Fact]
	public void CloneHidesTheBossBehindSixDecoysThatEachShootThenComesBack()
	{
		DarkMoony_atk_Clone atk = (DarkMoony_atk_Clone)Boss(typeof(DarkMoony_atk_Clone));
		// Rig already filled _SubCore with a plain prefab of that name. This one carries the
		// _SubCore script, so the decoys' damageable flag can be read.
		atk._SubCore = Rig("_SubCore", null, typeof(_SubCore));
		Host.Run(1.4f);
		// By 1.4 s the boss has been moved out of the arena to (99, 99), with six decoys in its
		// place.
		Assert.Equal(new Vector3(99, 99, 0), atk.transform.position);
		GameObject[] clones = Clones("_SubCore");
		Assert.Equal(6, clones.Length);
		// The decoys cannot be damaged and have no Name child, which is what sets them apart from
		// the boss.
		Assert.All(clones, c => Assert.True(!c.GetComponent<_SubCore>().damageable && c.transform.Find("Name") == null));
		EndsAt(10.36f);
		// By the end each of the six decoys has fired one projectile, every decoy is gone, 14
		// teleport effects have been spawned, and the boss is back at x ±9.
		Assert.Equal(6, Clones("ProjectilePrefab").Length);
		Assert.Empty(Clones("_SubCore"));
		Assert.Equal(14, Clones("TeleportPrefab").Length);
		Assert.Equal(9, Mathf.Abs(atk.transform.position.x), 2);
	}

	[Theory]
	[InlineData(151, 2)]
	[InlineData(150, 3)]
	public void PlasmaFanSpawnsAFanThenMoreProjectilesBelow151HP(int hp, int projectiles)
	{
		Boss(typeof(DarkMoony_atk_PlasmaFan), hp);
		Host.Run(0.54f);
		Assert.Equal(new Vector3(9, 7.75f, 0), GameObject.Find("/_Fan(Clone)").transform.position);
		EndsAt(8.1f);
		Assert.Equal(projectiles, Clones("_Projectile").Length);
	}

	[Fact]
	public void PlasmaPullDrawsThePlayerToTheGrowingBallThenWalksToASide()
	{
		MonoBehaviour atk = Boss(typeof(DarkMoony_atk_PlasmaPull));
		GameObject player = Config.Character;
		// The player starts at x 5, so any pull shows as a smaller x.
		player.transform.position = new Vector3(5, 5, 0);
		Host.Run(2.5f);
		Assert.Equal(7f, GameObject.Find("/plasma(Clone)").transform.position.y, 2);
		Assert.True(player.transform.position.x < 5);
		// The pad rumbles at half strength during the pull. Host.Run adds time, so the next check
		// falls at about 11 s, after the ball is gone and the rumble has stopped.
		Assert.Equal(0.5f, GamePad.LeftMotor);
		Host.Run(8.5f);
		Assert.Empty(Clones("plasma"));
		Assert.Equal(0f, GamePad.LeftMotor);
		EndsAt(12.4f);
		Assert.Equal(9, Mathf.Abs(atk.transform.position.x), 2);
	}

	[Theory]
	[InlineData(350, 1, 2.9f)]
	[InlineData(275, 2, 4.7f)]
	[InlineData(200, 3, 6.5f)]
	public void PlasmaShootFiresOneMoreVolleyAt275And200HP(int hp, int volleys, float end)
	{
		Boss(typeof(DarkMoony_atk_PlasmaShoot), hp);
		EndsAt(end);
		Assert.Equal(volleys, Clones("PlasmaBall").Length);
	}

	[Theory]
	[InlineData(9f, -600f)]
	[InlineData(-9f, 600f)]
	public void PlasmaFanPrefabPushesAwayFromBoss5ThenGoes(float bossX, float force)
	{
		// A bare /Boss5 with no scripts is enough here. It only gives the fan a side to read.
		Rig("Boss5", new Vector3(bossX, 7.75f));
		GameObject fan = Rig("Fan", new Vector3(bossX, 7.75f), typeof(_PlasmaFan));
		_PlasmaFan pf = fan.GetComponent<_PlasmaFan>();
		foreach (string side in new[] { "PushTopLeft", "PushTopRight" })
		{
			// The two push areas are added inactive and set by reflection, so the test can see the
			// fan turn on exactly one of them.
			GameObject push = new GameObject(side, typeof(AreaEffector2D));
			push.SetActive(false);
			push.transform.SetParent(fan.transform);
			typeof(_PlasmaFan).GetField(side).SetValue(pf, push);
		}
		Host.Run(0.8f);
		// With the boss on the right (x 9) the left push turns on at -600 and the sprite flips.
		// With the boss on the left the right push turns on at +600.
		Assert.Equal(bossX > 0, pf.PushTopLeft.activeSelf);
		Assert.Equal(bossX < 0, pf.PushTopRight.activeSelf);
		Assert.Equal(force, (bossX > 0 ? pf.PushTopLeft : pf.PushTopRight).GetComponent<AreaEffector2D>().forceMagnitude);
		Assert.Equal(bossX > 0, fan.GetComponent<SpriteRenderer>().flipX);
		// By 6.2 s the fan has moved out to x 99, and by 9.2 s it has been destroyed.
		Host.Run(5.4f);
		Assert.Equal(99, fan.transform.position.x);
		Host.Run(3f);
		Assert.True(fan == null);
	}

	[Theory]
	[InlineData(typeof(_PlasmaShoot), -9f, 12)]
	[InlineData(typeof(_PlasmaShootSideForced), 9f, 6)]
	public void PlasmaShotsSweepFromTheLeftDroppingFireThenGo(Type shot, float bossX, int fires)
	{
		Rig("Boss5", new Vector3(bossX, 7.75f));
		GameObject g = Rig("Shot", new Vector3(0, 12), shot);
		Transform ball = g.transform.Find("Ball");
		Host.Run(1.1f);
		// At 1.1 s the Ball child is at (-8, 7). At 2.0 s the pad rumbles at 0.3. At 2.8 s the
		// ball is at x 13 with its light out and the rumble stopped. By 4.0 s the shot is
		// destroyed.
		Assert.Equal(new Vector3(-8, 7, 0), ball.position);
		Host.Run(0.9f);
		Assert.Equal(0.3f, GamePad.LeftMotor);
		Host.Run(0.8f);
		Assert.Equal(13, ball.position.x, 2);
		Assert.Equal(fires, Clones("Fire").Length);
		Assert.True(ball.GetComponent<Light2D>().intensity <= 0);
		Assert.Equal(0f, GamePad.LeftMotor);
		Host.Run(1.2f);
		Assert.True(g == null);
	}

	[Fact]
	public void PlasmaShootFireStandsHoldsSinksAndGoes()
	{
		GameObject fire = Rig("Fire", new Vector3(0, 8), typeof(_PlasmaShootFire));
		// The fire drops from y 8 to 6.7 by 1.2 s and holds there, sinks to between 5 and 6.6 by
		// 1.5 s, and is gone by 1.7 s.
		Host.Run(1.2f);
		Assert.Equal(6.7f, fire.transform.position.y, 2);
		Host.Run(0.3f);
		Assert.InRange(fire.transform.position.y, 5f, 6.6f);
		Host.Run(0.2f);
		Assert.True(fire == null);
	}

	[Fact]
	public void ProjectileFliesAtThePlayerDropsFireOnTheFloorAndGoes()
	{
		MakePlayer(0, 5);
		GameObject p = Rig("Projectile", new Vector3(9, 7.75f), typeof(_Projectile));
		Host.Step();
		// After one step the projectile has moved 0.4 units along the line from (9, 7.75) toward
		// the player at (0, 5), which is the normalized direction (-9, -2.75).
		Assert.True(Vector3.Distance(new Vector3(9, 7.75f, 0) + new Vector3(-9, -2.75f, 0).normalized * 0.4f, p.transform.position) < 0.001f);
		Host.Run(0.2f);
		Assert.True(p == null);
		// Within 0.2 s the projectile is destroyed and one Fire copy sits at y 8, between the
		// player's x and the start x.
		Transform fire = GameObject.Find("/Fire(Clone)").transform;
		Assert.Equal(8, fire.position.y);
		Assert.InRange(fire.position.x, 0f, 9f);
	}

	[Fact]
	public void ProjectilezIsPulledTowardPlasmaCenterOnlyWhileAttacking()
	{
		// isAttacking is static and shared by every test, so it is cleared here before the check
		// that nothing moves while it is false.
		DarkMoony_core.isAttacking = false;
		GameObject z = Rig("Projectilez", new Vector3(4, 0), typeof(_Projectilez));
		_Projectilez pz = z.GetComponent<_Projectilez>();
		pz.plasmaCenter = Make("PlasmaShoot", 0, 0).transform;
		pz.rb = z.AddComponent<Rigidbody2D>();
		pz.rb.gravityScale = 0;
		Host.Run(0.5f);
		Assert.Equal(4, z.transform.position.x);
		DarkMoony_core.isAttacking = true;
		Host.Run(0.5f);
		// With isAttacking true, the object moves from x 4 toward the plasma centre at the origin.
		Assert.True(z.transform.position.x < 4);
	}

	[Fact]
	public void DarkMoonyHoldsLeftOfTheCameraTrailsThePlayerDropsTheFloorsAndFiresItsLaser()
	{
		GameObject player = MakePlayer(0, 3);
		player.GetComponent<Rigidbody2D>().gravityScale = 0;
		// The camera is placed under the player's parent at x 20, and after one step DarkMoony
		// sits at x 11, 9 units to its left.
		Make("Main Camera", 20, 0).transform.SetParent(player.transform.parent);
		GameObject dm = Rig("DarkMoony", Vector3.zero, typeof(DarkMoony));
		DarkMoony d = dm.GetComponent<DarkMoony>();
		d.chargeCircle = new GameObject("Circle", typeof(SpriteRenderer));
		d.chargeCircle.transform.SetParent(dm.transform);
		d.floors = new[] { Make("Floor", 5, -2), Make("Floor", 10, -2) };
		d.laser = Rig("Laser", null, typeof(_Laser));
		Host.Step();
		Assert.Equal(11, dm.transform.position.x);
		Host.Run(2f);
		// By 2 s both floors have dropped 15 units from y -2 to -17, and DarkMoony has come to
		// about the player's height of 3.
		Assert.All(d.floors, f => Assert.Equal(-17, f.transform.position.y, 2));
		Assert.InRange(dm.transform.position.y, 2.5f, 3f);
		// Charging starts by about 4.06 s with one sound played. Shooting starts by 5.06 s, with
		// the laser at (1, -0.3) from DarkMoony. The laser's sprite and collider are off by 5.86
		// s, and the laser is destroyed by 6.66 s.
		Host.Run(2.06f);
		Assert.True(d.isCharging);
		Assert.Equal(1, d.sfx.playCount);
		Host.Run(1f);
		Assert.True(d.isShooting);
		GameObject laser = GameObject.Find("/Laser(Clone)");
		Assert.Equal(dm.transform.position + new Vector3(1, -0.3f, 0), laser.transform.position);
		Host.Run(0.8f);
		Assert.False(laser.GetComponent<SpriteRenderer>().enabled || laser.GetComponent<BoxCollider2D>().enabled);
		Host.Run(0.8f);
		Assert.True(laser == null);
	}

	[Fact]
	public void StopChasingSendsDarkMoonyAwayOnce()
	{
		GameObject player = MakePlayer();
		GameObject dm = Rig("DarkMoony", Vector3.zero, typeof(DarkMoony));
		// A plain Circle child and an empty floors array are given so the script has objects to
		// find and nothing to drop.
		new GameObject("Circle").transform.SetParent(dm.transform);
		dm.GetComponent<DarkMoony>().floors = new GameObject[0];
		GameObject stop = Make("StopChasing", 0, 0, typeof(BoxCollider2D), typeof(StopChasing));
		Host.Step();
		Touch(stop, player);
		Host.Run(3.02f);
		Assert.False(dm.GetComponent<DarkMoony>().bossIsAlive);
		Assert.Null(GameObject.Find("/DarkMoony/Circle"));
		// About 3 s after the touch, the boss is marked dead, its Circle child is gone and it has
		// been sent to (320, 85).
		Assert.Equal(new Vector3(320, 85, 0), dm.transform.position);
		dm.transform.position = Vector3.zero;
		// The position is reset and the trigger touched again. Staying at the origin shows that
		// the second touch does nothing.
		Touch(stop, player);
		Host.Run(1f);
		Assert.Equal(Vector3.zero, dm.transform.position);
	}
}
