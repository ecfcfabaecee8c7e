//Jobs 1 to 3: the two maps and the loading screen, and the spawn rules they rest on
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class MissionTests {
	[Fact]
	public void AlienDogs_ObjectiveHoldsPlayUntilContinueThenSpawnsAnAlien() {
		Game.Start("AlienDogs", false, "missionRecord0=700");
		// The objective screen shows the saved record before play, while the stats stay hidden.
		Assert.Contains("Label (430, 250, 400, 300) 700", Game.Drawn);
		Assert.DoesNotContain("Health", Game.Drawn);
		Assert.True(Cursor.visible);
		// A full joystick drag before Continue must leave the player at its start x.
		Game.Do("touch 1 150 150", "wait 0.1", "touch 1 150 250", "wait 0.5", "lift 1");
		Assert.Equal(-4.78372f, Game.Player.transform.position.x, 3);

		Game.Continue();
		Assert.True(Game.Controller.controllerEnabled);
		Assert.True(Game.Stats.showStats);
		Assert.False(Cursor.visible);
		Assert.True(AdmobAd.Instance().bannerHidden);
		// Continue places exactly one spawn particle and no alien yet. The alien appears by 1.1 s,
		// within 0.5 units of that particle.
		Vector3 particle = Assert.Single(GameObject.FindGameObjectsWithTag("Spawn Particle")).transform.position;
		Assert.Empty(Game.Aliens);
		Game.Do("wait 1.1");
		GameObject alien = Assert.Single(Game.Aliens);
		Assert.InRange(Vector3.Distance(alien.transform.position, particle), 0f, 0.5f);
		Assert.Contains(GameObject.FindGameObjectsWithTag("Alien Respawn"), s => Above(s, GameObject.FindGameObjectWithTag("Spawn Particle")));
		Assert.Same(Game.Player.transform, alien.GetComponent<AI_Insect>().Enemy);
		// The first alien on AlienDogs runs at 5, the zero row of the speed table below.
		Assert.Equal(5f, alien.GetComponent<NavMeshAgent>().speed);
	}

	[Fact]
	public void ForestGuests_AliensAtThePrefabsSpeedShownOnTheRadar() {
		Game.Start("ForestGuests", true);
		Game.Continue();
		// The banner is not hidden in this run, which is ForestGuests with pc on.
		Assert.False(AdmobAd.Instance().bannerHidden);
		Game.Do("wait 1.1");
		GameObject alien = Assert.Single(Game.Aliens);
		// Speed 4 is this map's value for the first alien, where AlienDogs gives 5.
		Assert.Equal(4f, alien.GetComponent<NavMeshAgent>().speed);
		Assert.Same(Game.Player.transform, alien.GetComponent<AI_Alien>().Enemy);
		Assert.Contains(alien.transform, Game.Player.GetComponent<HUD>().aliens);
		Assert.Contains("alienDot", Game.Drawn);
	}

	[Fact]
	public void LoadingScreen_ShownWhileLoadingHiddenOnLoadShownOnLeave() {
		Example.Build("AlienDogs", false, Path.GetTempFileName());
		// Built without Game.Start, the test runs one frame before the level-loaded step so the
		// loading screen can be seen.
		Engine.Frame(Example.FrameTime);
		Assert.Contains("Loading...", Game.Drawn);
		Example.LevelLoaded();
		Assert.DoesNotContain("Loading...", Game.Drawn);
		Game.Continue();
		// 50 50 then 330 260 leaves the level for the main menu, and the loading screen comes
		// back.
		Game.Do("click 50 50", "click 330 260", "wait 0.1");
		Assert.Contains("Loading...", Game.Drawn);
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void SpawnSpots_TakenInTurnFromARandomStart() {
		Game.Start();
		Game.Continue();
		// Four more spawns plus the one from Continue make five particles. FindAll keeps
		// Engine.objects' creation order, so particles[i] is the i-th spawn.
		for (int i = 0; i < 4; i++) Game.Stats.mission.GetComponent<AlienDogs>().SpawnAlien();
		GameObject[] spots = GameObject.FindGameObjectsWithTag("Alien Respawn");
		GameObject[] particles = GameObject.FindGameObjectsWithTag("Spawn Particle");
		int first = System.Array.FindIndex(spots, s => Above(s, particles[0]));
		Assert.InRange(first, 0, 3);
		// Spots are taken in turn and wrap around: with first = 2 the particles sit over spots 2,
		// 3, 0, 1, 2.
		for (int i = 0; i < 5; i++) Assert.True(Above(spots[(first + i) % 4], particles[i]));
	}

	[Theory]
	[InlineData("AlienDogs")]
	[InlineData("ForestGuests")]
	public void SpawnSpots_TheLastCanBeTheStart(string map) {
		//one start in four takes it: 60 starts all miss it about once in 30 million
		bool last = false;
		for (int run = 0; run < 60 && !last; run++) {
			Game.Start(map);
			Game.Continue();
			last = Above(GameObject.FindGameObjectsWithTag("Alien Respawn")[3], GameObject.FindGameObjectWithTag("Spawn Particle"));
		}
		Assert.True(last);
	}

	static bool Above(GameObject spot, GameObject particle) {
		// The particle must sit 1 unit above its spot, within 0.01.
		return Vector3.Distance(spot.transform.position + new Vector3(0, 1, 0), particle.transform.position) < 0.01f;
	}

	[Theory]
	[InlineData(0, 5)]
	[InlineData(4, 6)]
	[InlineData(5, 7)]
	[InlineData(12, 8)]
	[InlineData(20, 9)]
	[InlineData(99, 10)]
	[InlineData(100, 15)]
	public void AlienSpeed_ByHowManyCameBefore(int before, float speed) {
		Game.Start();
		Game.Continue();
		// Sets how many aliens came before, so the spawn after the 1.1 s wait takes its speed from
		// that count: 0 gives 5, 12 gives 8, 100 gives 15.
		Game.Stats.mission.GetComponent<AlienDogs>().aliens = before;
		Game.Do("wait 1.1");
		Assert.Equal(speed, Assert.Single(Game.Aliens).GetComponent<NavMeshAgent>().speed);
	}
}
