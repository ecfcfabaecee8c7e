/*
 * Runs an alien mission level whose aliens are also tracked on the player's HUD. Start spawns the
 * player at a fixed pose, collects its Stats, HUD and controller, freezes control and shows the
 * objective window. The Continue button in OnGUI reverses that freeze and requests the first
 * alien. Each SpawnAlien call takes the next spawn spot in rotation and plays a particle there.
 * CreateAlien then waits one second, instantiates an alien, registers it with the HUD and points
 * it at the player.
 */
using UnityEngine;
using System.Collections;

public class ForestGuests : MonoBehaviour {
	public GameObject loadingScreen;
	public Stats Stats;										//Stats script
	public MobileFPSController controller;					//Controller script
	public PlayerSettings playerSettings;					//Player Profile script
	/// <summary>
	/// Taken from the spawned player in Start; CreateAlien passes each new alien to it.
	/// </summary>
	public HUD playerHUD;									//HUD script
	private bool showObjective;
	
	public Texture bigWindow;
	public GUIStyle title;
	public GUIStyle info;
	public GUIStyle bigButton;
	
	public GameObject[] AlienRespawns;						//Spawn spots
	private int lastSpawn;
	public Transform AlienPrefab;							
	public int aliens;
	public Transform spawnParticle;
	public Transform playerPrefab;
	
	//Player
	public Transform playerObject;
	
	void Start () {
		//Player
		playerObject = (Transform)Instantiate(playerPrefab,new Vector3(23.61064f,1,-18.27119f), Quaternion.Euler(0,314.4055f,0));
		Stats = playerObject.GetComponent<Stats>();
		playerHUD = playerObject.GetComponent<HUD>();
		controller = playerObject.GetComponent<MobileFPSController>();
		//Player profile
		
		playerSettings = GameObject.FindGameObjectWithTag("Player Settings").GetComponent<PlayerSettings>();
		
		// Gives Stats a reference back to this mission's transform.
		Stats.mission = transform;
		//How many spawn spots
		AlienRespawns = GameObject.FindGameObjectsWithTag("Alien Respawn");
		//Start from random spawn
		lastSpawn = Random.Range(0,AlienRespawns.Length);
		//How many aliens
		aliens = 0;
		
		//hide stats
		Stats.showStats = false;
		//disable controller
		controller.controllerEnabled = false;
		// Stats and control stay off until Continue clears this flag and turns them back on.
		showObjective = true;
		playerObject.GetComponent<AudioSource>().volume = playerSettings.audioVolume;
		playerSettings.PlayerCursor(true);
	}
	
	void Update(){
		
	}
	
	void OnGUI(){
		//Stop game and show gui
		if(showObjective){
			GUI.DrawTexture(new Rect(Screen.width/2-240,Screen.height/2-160,480,320),bigWindow);
			GUI.Label(new Rect(Screen.width/2-70,Screen.height/2-150,140,60),"OBJECTIVE:",title);
			GUI.Label(new Rect(Screen.width/2-212,Screen.height/2-90,400,300),"Kill as many Aliens you can and save\nthis world! Every alien killed brings you\nXP points which can be used to unlock\nnew weapons and levels!",info);
			GUI.Label(new Rect(Screen.width/2-212,Screen.height/2+10,400,300),"XP Record on this map:\nGood luck!",info);
			GUI.color = Color.yellow;
			// Record for the current mission index, drawn in yellow; the colour is reset
			// afterwards so later GUI calls are not tinted.
			GUI.Label(new Rect(Screen.width/2+30,Screen.height/2+10,400,300),playerSettings.missionRecord[playerSettings.currentMission].ToString(),info);
			GUI.color = Color.white;
			
			// True only on the GUI pass that handles the click, so the first alien is requested
			// once per press.
			if(GUI.Button(new Rect(Screen.width/2-128,Screen.height/2+70,256,76),"Continue",bigButton)){
				playerSettings.PlayerCursor(false);
				showObjective = false;
				Stats.showStats = true;
				controller.controllerEnabled = true;
				SpawnAlien();
				//Hide banner
				if(Screen.width <= 800){AdmobAd.Instance().HideBannerAd();}
			}
		}
		// Runs on every GUI pass, even after the window is closed.
		GUI.skin.label.fontSize = 14;
	}
	
	void OnLevelWasLoaded(int level)
    {
		loadingScreen = GameObject.FindGameObjectWithTag("Loading Screen");
		// Clears the eLoading flag on the loading component tagged in the newly loaded scene.
		loadingScreen.GetComponent<loading>().eLoading = false;
    }
	
	public void SpawnAlien(){
		Vector3 spawn = FindAlienSpawn();
		// The particle and the alien both use this point, one unit above the spawn marker.
		spawn = new Vector3(spawn.x,spawn.y+1,spawn.z);
		Instantiate(spawnParticle,spawn,Quaternion.identity);
		StartCoroutine(CreateAlien(spawn));
	}
	
	IEnumerator CreateAlien(Vector3 spawn){
		yield return new WaitForSeconds(1);
		// Aliens here all use their prefab's own speed; aliens only counts them.
		Transform Alien = (Transform)Instantiate(AlienPrefab,spawn,Quaternion.identity);
		//Show alien on HUD
		playerHUD.AddAlien(Alien);
		//Set alien target
		Alien.GetComponent<AI_Alien>().Enemy = playerObject;
		//count
		aliens++;
	}
	
	Vector3 FindAlienSpawn(){
		//Next Spawn
		Vector3 spawn = AlienRespawns[lastSpawn].transform.position;
		lastSpawn ++;
		// Wraps the index so spots repeat in order, for example 1, 2, 0, 1 with three spots and a
		// start of 1.
		if(lastSpawn >= AlienRespawns.Length)lastSpawn = 0;
		return spawn;
	}
}
