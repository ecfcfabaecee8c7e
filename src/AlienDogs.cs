/*
 * Runs an alien dog mission level. Start spawns the player at a fixed pose, takes its Stats and
 * controller, freezes control and raises an objective window. OnGUI draws that window on each GUI
 * pass until Continue is pressed. Continue calls PlayerCursor(false), turns stats and control back
 * on and asks for the first dog. SpawnAlien takes spawn spots in rotating order from
 * FindAlienSpawn and plays a particle there. One second later CreateAlien places a dog aimed at
 * the player, with a speed that rises with the running count in aliens.
 */
using UnityEngine;
using System.Collections;

public class AlienDogs : MonoBehaviour {
	public GameObject loadingScreen;
	public Stats Stats;										//Stats script
	public MobileFPSController controller;					//Controller script
	public PlayerSettings playerSettings;					//Player Profile script
	/// <summary>
	/// True while the objective window is up; Start sets it and the Continue button clears it.
	/// </summary>
	private bool showObjective;
	
	public Texture bigWindow;
	public GUIStyle title;
	public GUIStyle info;
	public GUIStyle bigButton;
	
	public GameObject[] AlienRespawns;						//Spawn spots
	/// <summary>
	/// Index of the next spawn spot to use; FindAlienSpawn advances it and wraps it back to 0.
	/// </summary>
	private int lastSpawn;
	public Transform AlienPrefab;							
	/// <summary>
	/// Number of dogs created so far; CreateAlien reads it before incrementing to choose the speed
	/// tier.
	/// </summary>
	public int aliens;
	public Transform spawnParticle;
	public Transform playerPrefab;
	
	//Player
	public Transform playerObject;
	
	
	void Start () {
		//Player
		playerObject = (Transform)Instantiate(playerPrefab,new Vector3(-4.78372f,1,-41.88594f), Quaternion.Euler(0,90,0));
		Stats = playerObject.GetComponent<Stats>();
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
		// Stats and control stay off until the Continue button in OnGUI reverses these flags.
		showObjective = true;
		playerObject.GetComponent<AudioSource>().volume = playerSettings.audioVolume;
		playerSettings.PlayerCursor(true);
	}
	
	void OnGUI(){
		//Stop game and show gui
		if(showObjective){
			GUI.DrawTexture(new Rect(Screen.width/2-240,Screen.height/2-160,480,320),bigWindow);
			GUI.Label(new Rect(Screen.width/2-70,Screen.height/2-150,140,60),"OBJECTIVE:",title);
			GUI.Label(new Rect(Screen.width/2-212,Screen.height/2-90,400,300),"Kill as many Alien Dogs you can and save\nthis world! Every alien killed brings you\nXP points which can be used to unlock\nnew weapons and levels!",info);
			GUI.Label(new Rect(Screen.width/2-212,Screen.height/2+10,400,300),"XP Record on this map:\nGood luck!",info);
			GUI.color = Color.yellow;
			// Shows the stored record for the current mission index in yellow, then resets the
			// colour so later GUI calls are not tinted.
			GUI.Label(new Rect(Screen.width/2+30,Screen.height/2+10,400,300),playerSettings.missionRecord[playerSettings.currentMission].ToString(),info);
			GUI.color = Color.white;
			
			// GUI.Button returns true only on the pass that handles the click, so this block runs
			// once per press and spawns exactly one first dog.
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
		// Runs on every GUI pass, whether or not the window is shown.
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
		// Lifts the point one unit above the spawn marker; both the particle and the dog use this
		// raised point.
		spawn = new Vector3(spawn.x,spawn.y+1,spawn.z);
		Instantiate(spawnParticle,spawn,Quaternion.identity);
		StartCoroutine(CreateAlien(spawn));
	}
	
	IEnumerator CreateAlien(Vector3 spawn){
		// The dog appears one second after its spawn particle.
		yield return new WaitForSeconds(1);
		Transform Alien = (Transform)Instantiate(AlienPrefab,spawn,Quaternion.identity);
		//Set alien target
		Alien.GetComponent<AI_Insect>().Enemy = playerObject;
		//Set alien speed
		if(aliens == 0){
			Alien.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 5;
		}else if(aliens > 0 && aliens < 5){
			Alien.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 6;
		}else if(aliens >= 5 && aliens < 12){
			Alien.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 7;
		}else if(aliens >= 12 && aliens < 20){
			Alien.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 8;
		}else if(aliens >= 20 && aliens < 30){
			Alien.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 9;
		}else if(aliens >= 30 && aliens < 100){
			Alien.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 10;
		}else{
			Alien.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 15;
		}
		//count
		aliens++;
	}
	
	Vector3 FindAlienSpawn(){
		//Next Spawn
		Vector3 spawn = AlienRespawns[lastSpawn].transform.position;
		// Round robin: with three spots and a start of 2, successive calls return spots 2, 0, 1,
		// 2.
		lastSpawn ++;
		if(lastSpawn >= AlienRespawns.Length)lastSpawn = 0;
		return spawn;
	}
}
