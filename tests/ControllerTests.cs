//Jobs 4 to 10: the player's controller, then the rules they rest on
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ControllerTests {
	/// <summary>
	/// Eight presses that must come in this order. They reuse spots from other tests: 120 50 opens
	/// the shop and 450 260 cancels the leave prompt.
	/// </summary>
	static readonly string[] Code = { "click 50 50", "click 450 260", "click 50 50", "click 450 260", "click 120 50", "click 290 190", "click 50 50", "click 450 260" };
	/// <summary>
	/// The player's offset from the spot it stands on before any move. MissionTests checks that
	/// spot by x, and a y of 0 here means the height did not change.
	/// </summary>
	static Vector3 Moved { get { return Game.Player.transform.position - new Vector3(-4.78372f, 1, -41.88594f); } }

	[Fact]
	public void Moving_FloatingJoystickMovesTheWayHeFacesWithFootsteps() {
		Game.Start();
		Game.Continue();
		// The first touch places the joystick and the second drags it 100 pixels from there. One
		// second of that must carry the player 4.5 to 6 units along x and none along z.
		Game.Do("touch 1 150 150", "wait 0.1", "touch 1 150 250", "wait 1");
		Assert.Contains("arrowU RGBA(1, 0, 0, 1)", Game.Drawn);
		Assert.InRange(Moved.x, 4.5f, 6f);
		Assert.Equal(0f, Moved.z, 2);
		Assert.Equal(1f, Game.Player.transform.position.y);
		Assert.True(Game.Sounds("footstep1") + Game.Sounds("footstep2") > 0);
	}

	[Fact]
	public void Joystick_DeadZoneSlowFactorEdgesAndFixedPosition() {
		Game.Start();
		Game.Continue();
		// A 5 pixel drag counts as inside the dead zone, so x must stay 0 to three decimals.
		Game.Do("touch 1 150 150", "wait 0.1", "touch 1 155 155", "wait 0.5");
		Assert.Equal(0f, Moved.x, 3);
		// A 30 pixel drag held for one second must give 2.3 to 2.7 units, about half of what the
		// 100 pixel drag in the first test gives.
		Game.Do("touch 1 150 180", "wait 1");
		Assert.InRange(Moved.x, 2.3f, 2.7f);
		// The expected rect for a touch at 10, 10 starts at x 0, so the stick is kept inside the
		// screen rather than centred on the touch.
		Game.Do("lift 1", "wait 0.1", "touch 2 10 10", "wait 0.1");
		Assert.Contains("Texture (0, 317, 96, 96) arrowL", Game.Drawn);
		// The new setting shows after the lift: the stick is then drawn at its own fixed rect at
		// half alpha.
		Game.Settings.controllerType = 2;
		Game.Do("lift 2", "wait 0.1");
		Assert.Contains("Texture (30, 287, 96, 96) arrowL RGBA(1, 1, 1, 0.5)", Game.Drawn);
		float x = Moved.x;
		Game.Do("touch 3 145 145", "wait 0.1", "touch 3 145 245", "wait 0.5");
		Assert.True(Moved.x > x + 2);
	}

	[Fact]
	public void Looking_TouchDragTurnsAndTiltsWithinTheLimit() {
		Game.Start();
		Game.Continue();
		// Half a second of this drag must leave the yaw at 140 degrees, rounded to whole degrees.
		Game.Do("touch 1 500 300 10 0", "wait 0.5");
		Assert.Equal(140f, Game.Player.transform.eulerAngles.y, 0);
		// Two seconds of upward drag would tilt far past the limit, so pitch must stop between 45
		// and 50.
		Game.Do("touch 1 500 300 0 -3", "wait 2");
		Assert.InRange(Game.Pitch(), 45f, 50f);
	}

	[Fact]
	public void PCVersion_KeysMoveMouseLooksPitchClampedRecoilKicks() {
		Game.Start("AlienDogs", true, "weaponUnlocked0=1");
		Game.Continue();
		Game.Do("axis Horizontal -1", "wait 0.5", "axis Horizontal 0");
		Assert.InRange(Moved.z, 3f, 4f);
		Game.Do("key b", "click 750 310", "wait 1", "fire 1", "wait 0.1", "fire 0");
		// One shot's recoil must tilt the camera up, which Pitch reports as negative degrees: -2
		// to -0.3 after 0.1 s.
		Assert.InRange(Game.Pitch(), -2f, -0.3f);
		// A Mouse Y of -100 for 0.1 s overshoots any limit, so the 50 asserted below is the clamp.
		Game.Do("axis Mouse X 3", "axis Mouse Y -100", "wait 0.1", "axis Mouse X 0", "axis Mouse Y 0");
		Assert.Equal(99f, Game.Player.transform.eulerAngles.y, 0);
		Assert.Equal(50f, Game.Pitch(), 1);
	}

	[Fact]
	public void Shooting_FireButtonShootsTheAlienInFront() {
		Game.Start();
		Game.Continue();
		Game.Do("wait 1.1");
		Game.Aim();
		AI_Insect alien = Game.Aliens[0].GetComponent<AI_Insect>();
		Game.Do("touch 1 700 80", "wait 0.1");
		Assert.Contains("Texture (652, 332, 128, 128) shootButton", GUI.drawn);
		// One shot takes the alien to 75 health and ammo from 30 to 29.
		Assert.Equal(75, alien.health);
		Assert.Equal(29, Game.Stats.ammo);
		Assert.Equal(1, Game.Sounds("shot"));
		WeaponInfo ak = Game.Controller.WeaponList[0];
		Assert.True(ak.muzzleFlash[0].isPlaying && ak.shells[0].isPlaying);
	}

	[Fact]
	public void FireGates_AKAtItsRateP90OneShotAPressM249AfterSpinUp() {
		Game.Start("AlienDogs", false, "weaponUnlocked0=1\nweaponUnlocked1=1");
		Game.Continue();
		Game.Do("touch 1 700 80", "wait 1", "lift 1", "wait 0.1");
		// One second of held fire with the AK must give 7 to 10 shot sounds.
		Assert.InRange(Game.Sounds("shot"), 7, 10);

		// 120 50 opens the shop and 500 190 buys the P90, which sits at index 2.
		Game.Do("click 120 50", "click 500 190", "wait 1", "touch 1 700 80", "wait 1", "lift 1", "wait 0.1");
		WeaponInfo p90 = Game.Controller.WeaponList[2];
		// Held a full second, the P90 fires once, so only flash 1 plays. The next press moves to
		// flash 0, so the flashes alternate shot by shot.
		Assert.True(p90.muzzleFlash[1].isPlaying && !p90.muzzleFlash[0].isPlaying);
		Game.Do("touch 1 700 80", "wait 0.1", "lift 1", "wait 0.1");
		Assert.True(p90.muzzleFlash[0].isPlaying && !p90.muzzleFlash[1].isPlaying);
		// The P90 holds 14 rounds after the swap, as in the shop test, and two presses leave 12.
		Assert.Equal(12, Game.Stats.ammo);

		// 290 300 picks the M249, which the short-of-XP test finds at index 1.
		Game.Do("click 120 50", "click 290 300", "wait 1");
		int shots = Game.Sounds("shot");
		Game.Do("touch 1 700 80", "wait 0.9");
		// 0.9 s of holding fires nothing while the gun spins up; by 1.4 s it has fired.
		Assert.Equal(shots, Game.Sounds("shot"));
		Game.Do("wait 0.5", "lift 1");
		Assert.True(Game.Sounds("shot") > shots);
		Assert.Equal(99999, Game.Stats.ammo);
	}

	[Fact]
	public void Reload_RKeyTouchButtonAndEmptyMagazineRefillAfterTheClip() {
		Game.Start("AlienDogs", false, "weaponUnlocked0=1");
		Game.Continue();
		// At 1.3 s the magazine reads 0 and by 1.6 s it holds 30, so the refill lands at the end
		// of the clip.
		Game.Do("key r", "wait 1.3");
		Assert.Equal(0, Game.Stats.ammo);
		Game.Do("wait 0.3");
		Assert.Equal(30, Game.Stats.ammo);
		Game.Do("touch 2 700 190", "wait 0.1", "lift 2", "wait 1.6");
		// Two reload sounds: one from the R key and one from the touch button at 700 190.
		Assert.Equal(2, Game.Sounds("reload"));
		Assert.Equal(30, Game.Stats.ammo);
		Game.Do("click 120 50", "click 500 190", "wait 1");
		// With one round left, a single shot empties the P90 and the reload that follows refills
		// it to 14.
		Game.Stats.ammo = 1;
		Game.Do("touch 1 700 80", "wait 0.1", "lift 1", "wait 1.6");
		Assert.Equal(14, Game.Stats.ammo);
	}

	[Fact]
	public void Shop_BuysP90SavesTheUnlockAndSwapsHalfWayThroughTheClip() {
		Game.Start("AlienDogs", false, "availableXP=600");
		Game.Continue();
		Game.Do("click 120 50");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("Available XP: 600", Game.Drawn);
		// The P90 costs 500 of the 600 XP. The swap lands between 0.7 and 0.8 s: until then ammo
		// is still the AK's 30, then the P90's 14.
		Game.Do("click 500 190", "wait 0.7");
		Assert.Equal(30, Game.Stats.ammo);
		Game.Do("wait 0.1");
		Assert.Equal(14, Game.Stats.ammo);
		Assert.True(Game.Controller.WeaponList[2].WeaponTransform[0].gameObject.activeSelf);
		Assert.False(Game.Controller.WeaponList[0].WeaponTransform[0].gameObject.activeSelf);
		// The P90's unlock is saved as weaponUnlocked0, though the weapon sits at WeaponList[2].
		string saved = File.ReadAllText(Game.prefs);
		Assert.Contains("availableXP=100", saved);
		Assert.Contains("weaponUnlocked0=1", saved);
	}

	[Fact]
	public void Shop_ShortOfXPStaysPausedAndUnlocksAreChargedOnce() {
		Game.Start("AlienDogs", false, "availableXP=2400");
		Game.Continue();
		// The M249 costs 2000, so 2400 leaves 400, which is short of the P90's 500.
		Game.Do("key b", "click 290 300", "wait 2");
		Assert.Equal(400, Game.Settings.availableXP);
		Game.Do("key b", "click 500 190");
		// The escaped \\n is a backslash and an n in the drawn text, not a line break.
		Assert.Contains("You don't have enough XP!\\nAvailable XP: 400", Game.Drawn);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Game.Settings.weaponUnlocked[0]);
		// Buying the M249 a second time costs nothing, so XP stays at 400 and it becomes the
		// current weapon.
		Game.Do("click 290 190", "wait 2", "key b", "click 290 300", "wait 2");
		Assert.Equal(400, Game.Settings.availableXP);
		Assert.Same(Game.Controller.WeaponList[1], Game.Controller.CurrentWeapon);
	}

	[Fact]
	public void Leave_EscapeAsksAndCancelResumes() {
		Game.Start();
		Game.Continue();
		Game.Do("key escape");
		Assert.Contains("Are you sure?", Game.Drawn);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Game.Controller.controllerEnabled);
		Game.Do("click 450 260", "wait 0.1");
		Assert.DoesNotContain("Are you sure?", Game.Drawn);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Game.Controller.controllerEnabled && Game.Stats.showStats);
		// Changing the controller type pauses time and turns the controller off; cancelling at 450
		// 260 brings both back and the level stays loaded.
		Assert.Equal("AlienDogs", Application.loadedLevelName);
	}

	[Fact]
	public void SecretCode_Adds3000XPAndSavesIt() {
		Game.Start();
		Game.Continue();
		Game.Do(Code);
		Assert.Equal(3000, Game.Settings.availableXP);
		Assert.Contains("availableXP=3000", File.ReadAllText(Game.prefs));
	}

	[Fact]
	public void SecretCode_APressOutOfTurnStartsOver() {
		Game.Start();
		Game.Continue();
		// Presses 1, 2 and then 5 to 8 skip 3 and 4, so no XP is given. Presses 7 and 8 match 1
		// and 2, so presses 3 to 8 after them complete the code.
		Game.Do(Code.Take(2).Concat(Code.Skip(4)).ToArray());
		Assert.Equal(0, Game.Settings.availableXP);
		Game.Do(Code.Skip(2).ToArray());
		Assert.Equal(3000, Game.Settings.availableXP);
	}
}
