//Jobs 11 to 14: stats, the kill loop, the aliens' attack and the player profile
using System.IO;
using UnityEngine;
using Xunit;

public class KillLoopTests {
	[Fact]
	public void Stats_HealthAmmoAndXPShownDuringPlay() {
		Game.Start();
		// The stats stay hidden until Continue.
		Assert.DoesNotContain("Health", Game.Drawn);
		Game.Continue();
		Assert.Contains("Label (640, 15, 150, 30) Health: 100", GUI.drawn);
		Assert.Contains("Label (640, 45, 150, 30) Ammo: 30/30", GUI.drawn);
		Assert.Contains("Label (640, 75, 150, 30) XP: 0", GUI.drawn);
	}

	[Theory]
	[InlineData("AlienDogs", 0)]
	[InlineData("ForestGuests", 1)]
	public void KillingAnAlien_GivesXPRaisesTheSavedRecordAndBringsTheNext(string map, int mission) {
		Game.Start(map);
		Game.Continue();
		Game.Do("wait 1.1");
		Game.Aim();
		GameObject first = Game.Aliens[0];
		// Half a second of fire kills the aimed alien. After 1.1 s the next one has spawned, so
		// one alien remains and it is not the first.
		Game.Do("touch 1 700 80", "wait 0.5", "lift 1", "wait 1.1");
		Assert.Contains("XP: 100", Game.Drawn);
		Assert.Equal(100, Game.Settings.availableXP);
		Assert.NotSame(first, Assert.Single(Game.Aliens));
		// Records are saved by mission index, 0 for AlienDogs and 1 for ForestGuests, as the
		// InlineData pairs them.
		Assert.Contains("missionRecord" + mission + "=100", File.ReadAllText(Game.prefs));

		Example.Build(map, false, Game.prefs);
		Example.LevelLoaded();
		Assert.Contains("Label (430, 250, 400, 300) 100", Game.Drawn);
	}

	[Fact]
	public void Record_KeptWhenThisRunWonLess() {
		Game.Start("AlienDogs", false, "missionRecord0=500");
		Game.Continue();
		// This run's 100 stays below the saved 500, so the record is left alone while the 100
		// still adds to available XP.
		Game.Stats.AddXP(100);
		Assert.Equal(500, Game.Settings.missionRecord[0]);
		Assert.Equal(100, Game.Settings.availableXP);
	}

	[Fact]
	public void AliensAttack_KillThePlayerWhoCanGoBackToTheMainMenu() {
		Game.Start();
		Game.Continue();
		// 25 s with no input is enough for the aliens to kill the player.
		Game.Do("wait 25");
		Assert.Equal(0, Game.Stats.health);
		Assert.True(Game.Controller.isDead);
		Assert.False(Game.Controller.controllerEnabled);
		Assert.Null(Game.Controller.WeaponAnim.GetComponent<Animation>().playing);
		Assert.Contains("You are dead!", Game.Drawn);
		// 400 250 is the death screen's button that loads the main menu.
		Game.Do("click 400 250", "wait 0.1");
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.Contains("Loading...", Game.Drawn);
	}

	[Fact]
	public void Profile_SettingsUnlocksAndXPLoadedAtStart() {
		Game.Start("AlienDogs", false, "controllerType=2\naudioVolume=0.5\nweaponUnlocked0=1\navailableXP=42");
		// The volume is checked before Continue, so the profile is read at Start.
		Assert.Equal(0.5f, Game.Player.GetComponent<AudioSource>().volume);
		Game.Continue();
		Assert.Contains("arrowL RGBA(1, 1, 1, 0.5)", Game.Drawn);
		Game.Do("click 120 50");
		Assert.Contains("[P90]", Game.Drawn);
		Assert.Contains("Available XP: 42", Game.Drawn);
	}
}
