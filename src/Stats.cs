using UnityEngine;

/// <summary>
/// The player's stats: health, ammo and the XP won on this map. The mission sets mission and
/// showStats. At no health the player is dead and can go back to the main menu.
/// </summary>
public class Stats : MonoBehaviour {
	public Transform mission;							//Mission object of this map
	public bool showStats = true;
	public int health = 100;
	public int ammo;
	public int defammo;
	public int XP;										//XP won on this map
	
	MobileFPSController controller;
	
	void Start(){
		controller = GetComponent<MobileFPSController>();
	}
	
	void OnGUI(){
		if(showStats){
			GUI.Label(new Rect(Screen.width-160,15,150,30),"Health: " + health);
			GUI.Label(new Rect(Screen.width-160,45,150,30),"Ammo: " + ammo + "/" + defammo);
			GUI.Label(new Rect(Screen.width-160,75,150,30),"XP: " + XP);
		}
		if(controller.isDead){
			GUI.Label(new Rect(Screen.width/2-70,Screen.height/2-60,140,60),"You are dead!");
			if(GUI.Button(new Rect(Screen.width/2-64,Screen.height/2,128,38),"Main Menu")){
				controller.loadingScreen.GetComponent<loading>().eLoading = true;
				Application.LoadLevel("Main Menu");
			}
		}
	}
	
	//XP for a kill: also added to the XP to spend, and the map's record raised
	public void AddXP(int xp){
		PlayerSettings playerSettings = controller.PlayerSettings;
		XP += xp;
		playerSettings.availableXP += xp;
		if(XP > playerSettings.missionRecord[playerSettings.currentMission]){
			playerSettings.missionRecord[playerSettings.currentMission] = XP;
		}
		playerSettings.UpdateSettings();
	}
	
	public void Damage(int damage){
		if(controller.isDead) return;
		health -= damage;
		if(health <= 0){
			health = 0;
			controller.isDead = true;
			controller.controllerEnabled = false;
			controller.PlayerSettings.PlayerCursor(true);
		}
	}
}
