using UnityEngine;

/// <summary>
/// One weapon of the player's WeaponList: its models, effects, fire rate and damage.
/// </summary>
[System.Serializable]
public class WeaponInfo {
	public Transform[] WeaponTransform;					//0 the model; M249: 1 the barrel; P90: 1 and 2 its two guns
	public ParticleSystem[] muzzleFlash;
	public ParticleSystem[] shells;
	public float fireRate;								//Seconds between shots
	public int weaponDamage;
}
