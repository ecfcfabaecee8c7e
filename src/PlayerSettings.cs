using UnityEngine;

/// <summary>
/// The player profile, on the object tagged "Player Settings". It is loaded from PlayerPrefs when it
/// wakes and saved by UpdateSettings.
/// </summary>
public class PlayerSettings : MonoBehaviour {
	public bool PCVersion = false;
	public int controllerType = 1;						//1 floating joystick, 2 fixed
	public float lookSensitivity = 10f;
	public float audioVolume = 1f;
	public int availableXP = 0;
	public bool[] weaponUnlocked = new bool[2];			//P90, M249
	public int[] missionRecord = new int[2];			//XP record: 0 AlienDogs, 1 ForestGuests
	public int currentMission = 0;
	
	void Awake(){
		controllerType = PlayerPrefs.GetInt("controllerType", controllerType);
		lookSensitivity = PlayerPrefs.GetFloat("lookSensitivity", lookSensitivity);
		audioVolume = PlayerPrefs.GetFloat("audioVolume", audioVolume);
		availableXP = PlayerPrefs.GetInt("availableXP", availableXP);
		for(int i = 0; i < weaponUnlocked.Length; i++){
			weaponUnlocked[i] = PlayerPrefs.GetInt("weaponUnlocked" + i) == 1;
		}
		for(int i = 0; i < missionRecord.Length; i++){
			missionRecord[i] = PlayerPrefs.GetInt("missionRecord" + i);
		}
	}
	
	public void UpdateSettings(){
		PlayerPrefs.SetInt("controllerType", controllerType);
		PlayerPrefs.SetFloat("lookSensitivity", lookSensitivity);
		PlayerPrefs.SetFloat("audioVolume", audioVolume);
		PlayerPrefs.SetInt("availableXP", availableXP);
		for(int i = 0; i < weaponUnlocked.Length; i++){
			PlayerPrefs.SetInt("weaponUnlocked" + i, weaponUnlocked[i] ? 1 : 0);
		}
		for(int i = 0; i < missionRecord.Length; i++){
			PlayerPrefs.SetInt("missionRecord" + i, missionRecord[i]);
		}
		PlayerPrefs.Save();
	}
	
	public void PlayerCursor(bool show){
		Cursor.visible = show;
	}
}
