/*
 * Runs a first-person player from touch or PC input: each frame Update reads the joystick, look,
 * shoot and reload input, moves the CharacterController, fires raycast shots and drives reload,
 * weapon-swap and recoil timing, while OnGUI draws the HUD, the pause prompt and the weapon shop.
 * The two share per-frame flags (shooting, horizontal, vertical, walking) that Update resets at
 * the start of each frame, and timestamps (lastShoot, reloadTime, cwTime) compared against
 * Time.time. Weapons are told apart only by identity against WeaponList[0], [1] and [2], so the
 * list must hold at least three entries in that order. Opening and closing the pause and shop
 * windows also advances a press-sequence counter that can add XP to PlayerSettings.
 */
using UnityEngine;
using System.Collections.Generic;

public class MobileFPSController : MonoBehaviour {
	/// <summary>
	/// Progress through the press sequence tracked by CheckCode; 0 means no partial match.
	/// </summary>
	private int codeStep;
	/// <summary>
	/// Side length in pixels of each arrow texture; with middleSize it sets the joystick radius (96
	/// + 38/2 = 115 px) used for placement, scaling and speed.
	/// </summary>
	public float arrowSize = 96f;
	public float middleSize = 38f;
	/// <summary>
	/// Gates all gameplay input and the HUD; it is cleared while the pause or shop window is open
	/// and set again when either closes.
	/// </summary>
	public bool controllerEnabled = false;
	public bool isDead = false;
	
	//STATS
	public PlayerSettings PlayerSettings;
	public Stats Stats;
	public GameObject loadingScreen;
	
	//MOVEMENT and LOOK
	public Transform playerCamera;
	/// <summary>
	/// Copied from PlayerSettings once in Start, so later changes to the setting are not seen by
	/// this component.
	/// </summary>
	float lookSensitivity;
	public CharacterController CharCont;
	public Texture2D arrowL;
	public Texture2D arrowU;
	/// <summary>
	/// Only x and y are used: the joystick centre in GUI coordinates, where y grows downward from
	/// the top of the screen.
	/// </summary>
	Rect joystickRect;
	/// <summary>
	/// Touch ids are set to -1 to mean no finger owns that role.
	/// </summary>
	int joystickFinger;
	float fingerDist;
	Vector3 moveDirection = Vector3.zero;
	float maxSpeed = 7.0f;
	float horizontal;
	float vertical;
	int rotationFinger;
	bool rotating = false;
	bool rotateActive = false;
	bool showJoystick = false;
	bool joystickActive = false;
	
	//WEAPONS
	public List<WeaponInfo> WeaponList = new List<WeaponInfo>();
	public WeaponInfo CurrentWeapon;
	public Texture crosshair;
	public Texture shootButton;
	public AudioClip shotSound;
	/// <summary>
	/// Per-barrel recoil amounts indexed like lastWeapon; each shot adds to one entry and
	/// recoiling() counts it down by elapsed time.
	/// </summary>
	float[] recoil = new float[2];
	float maxRecoil_x = -15f;
	float maxRecoil_y = 15f;
	float recoilSpeed = 1.5f;
	bool shooting = false;
	int shootingFinger;
	float lastShoot = 0f;
	Vector3 ang = Vector3.zero;
	/// <summary>
	/// Slot index (0 or 1) of the muzzle flash, shell emitter and recoil entry last fired; the
	/// twin-barrel weapon alternates it on each shot.
	/// </summary>
	Vector3 ang0;
	float targetX = 0f;
	
	//MINIGUN
	public bool playing=false;
	int lastWeapon;
	/// <summary>
	/// Set after each twin-barrel shot and cleared only on a frame without shooting, so that weapon
	/// fires once per press.
	/// </summary>
	bool shootAgain = false;
	float MaxSpinRate = 1500f;
	float SpinUpTime = 1f;
	/// <summary>
	/// Ramps between 0 and SpinUpTime while the minigun trigger is held or released; it gates
	/// minigun fire and sets barrel spin speed.
	/// </summary>
	float SpinUpTimer = 0f;
	float theta=0f;
	
	//ANIMATIONS
	public Transform WeaponAnim;
	bool idle = true;
	bool walking = false;
	bool reloading = false;
	float reloadTime = 0f;
	/// <summary>
	/// Last clip started by the walk/idle helpers (1 run, 0 idle); -1 forces the next helper call
	/// to cross-fade again.
	/// </summary>
	int animation;
	
	//SOUNDS
	public AudioClip reloadSound;
	public AudioClip footstep1;
	public AudioClip footstep2;
	float stepRate = 0.7f;
	float lastStep = 0f;
	
	//GUI
	public Texture2D shopTex;
	public GUIStyle topButton;
	public GUIStyle weapItem;
	public GUIStyle title;
	bool showWeaponSelect = false;
	bool showWSError = false;
	public Texture2D BigWindow;
	public Texture2D[] weapTex;
	/// <summary>
	/// Time.time when a weapon swap animation started; 0 means no swap is in progress.
	/// </summary>
	float cwTime = 0f;
	bool wpchanged = false;
	bool showLeave=false;
	public Texture2D mainMenuTex;
	public Texture2D smallWindow;
	public GUIStyle smallButtons;
	public Texture2D reloadTex;
	
	
	/// <summary>
	/// Finds the loading screen and player settings by tag, so both tagged objects must exist in
	/// the scene; then equips WeaponList[0], which also sets its starting ammo.
	/// </summary>
	void Start () {
		codeStep = 0;
		loadingScreen = GameObject.FindGameObjectWithTag("Loading Screen");
		this.PlayerSettings = GameObject.FindGameObjectWithTag("Player Settings").GetComponent<PlayerSettings>();
		lookSensitivity = this.PlayerSettings.lookSensitivity;
		CharCont = GetComponent<CharacterController>();
		showWeaponSelect = false;
		showWSError = false;
		CurrentWeapon = null;
		ChangePlayerWeapon(WeaponList[0]);
	}
	
	/// <summary>
	/// Accumulated PC pitch in degrees, kept within ±50 and applied as a negated local x angle on
	/// the camera.
	/// </summary>
	float PCrotationY;
	
	
	/// <summary>
	/// Draws the HUD only while the controller is enabled, then the leave prompt and weapon shop,
	/// which both appear while gameplay is paused with Time.timeScale at 0.
	/// </summary>
	void OnGUI () {
		

		
		// Called on every GUI event, so a dead player's weapon animation is stopped repeatedly.
		if (isDead)
		{
			WeaponAnim.GetComponent<Animation>().Stop();
		}
		
		if (controllerEnabled) {
			//CONTROL TOUCHES
			
			
			if (!PlayerSettings.PCVersion)
			{
				//SHOP BUTTON
				topButton.normal.background = shopTex;
				// Shop button: pausing time and toggling the shop; because controllerEnabled goes
				// false the button disappears until the shop closes.
				if (GUI.Button(new Rect(92, 15, 72, 72), " ", topButton)) {
					Time.timeScale = 0f;
					CheckCode(3);
					if (showWeaponSelect) 
					{
						showWeaponSelect = false;
					}
					else
					{
						showWeaponSelect = true;
					}
					showWSError = false;
					controllerEnabled = false;
					Stats.showStats = false;
				}
				
				//MAIN MENU BUTTON
				topButton.normal.background = mainMenuTex;
				// Main menu button pauses and opens the leave confirmation; input stays disabled
				// until Cancel or Leave.
				if (GUI.Button(new Rect(15, 15, 72, 72), " ", topButton)) {
	
					Time.timeScale = 0f;
					CheckCode(1);
					controllerEnabled = false;
					Stats.showStats = false;
					showLeave = true;
				}
			}
			
			if (PlayerSettings.PCVersion)
			{
				GUI.Label(new Rect(10, 10, 200, 100), "Keys:\nR - Reload\nB - Buy\nESC - Pause");
			}
			
			//PLAYER CROSSHAIR
			//centro cruz estado por defecto
			GUI.DrawTexture(new Rect(Screen.width/2-16,Screen.height/2-16,16,16),crosshair);
			
			//derecha superior
			GUI.DrawTexture(new Rect(Screen.width/2+16,Screen.height/2-16,-16,16),crosshair);
			
			//izquierda inferior
			GUI.DrawTexture(new Rect(Screen.width/2-16,Screen.height/2+16,16,-16),crosshair);
			
			//derecha inferior
			GUI.DrawTexture(new Rect(Screen.width/2+16,Screen.height/2+16,-16,-16),crosshair);
			
			// Touch HUD rectangles here use GUI coordinates (top-left origin), while the matching
			// hit tests in Update use touch coordinates (bottom-left origin) mirrored to cover the
			// same area.
			if (!PlayerSettings.PCVersion)
			{
				//RELOAD BUTTON
				if (CurrentWeapon == WeaponList[0] || CurrentWeapon == WeaponList[2]) {
					// Reload button is shown only for WeaponList[0] and [2]; the minigun never
					// reloads.
					GUI.DrawTexture (new Rect (Screen.width -128 -20 + 64 - 36, Screen.height - 128 - 72 - 30, 72, 72), reloadTex);
				}
				
				
				
				
				//buttons
				if (shooting) {
					// The fire button is drawn fully opaque while a finger is on it and half
					// transparent otherwise.
					GUI.color = new Color (1f, 1f, 1f, 1f);
				} else {
					GUI.color = new Color (1f, 1f, 1f, 0.5f);
				}
				
				GUI.DrawTexture (new Rect (Screen.width -128 -20, Screen.height -128 -20, 128, 128), shootButton);
				// Arrows are drawn around joystickRect; with the fixed layout (type 2) they are
				// always visible but half transparent until a finger takes control.
				if (showJoystick || PlayerSettings.controllerType == 2)
				{
					// r = 96 + 19 = 115 with default sizes, placing the fixed joystick centre at
					// 145 px from the left and bottom edges.
					float r = arrowSize + middleSize/2f;
					Color joysColor = Color.white;
					if (PlayerSettings.controllerType == 2)
					{
						joystickRect = new Rect(r + 30f, Screen.height - r - 30.0f,0f,0f);
						if (!showJoystick)
						{
							joysColor = new Color(1f, 1f, 1f, 0.5f);
						}
					}
					
					// From here r is the half gap between opposite arrows, so each arrow sits
					// arrowSize + 19 px from the centre.
					r = middleSize/2f;
					//left
					if (horizontal < -0.1) {
						GUI.color = Color.red;
					} else {
						GUI.color = joysColor;
					}
					// Each arrow turns red once its axis passes the 0.1 dead zone in its
					// direction.
					GUI.DrawTexture (new Rect (joystickRect.x - arrowSize - r, joystickRect.y - arrowSize / 2, arrowSize, arrowSize), arrowL);
					
					//right
					if (horizontal > 0.1) {
						GUI.color = Color.red;
					} else {
						GUI.color = joysColor;
					}
					// A negative width mirrors the left arrow to make the right one; the down
					// arrow below uses a negative height the same way.
					GUI.DrawTexture (new Rect (joystickRect.x + arrowSize + r, joystickRect.y - arrowSize / 2, -arrowSize, arrowSize), arrowL);
					
					//up
					if (vertical > 0.1) {
						GUI.color = Color.red;
					} else {
						GUI.color = joysColor;
					}
					GUI.DrawTexture (new Rect (joystickRect.x - arrowSize / 2, joystickRect.y - arrowSize - r, arrowSize, arrowSize), arrowU);
					
					//down
					if (vertical < -0.1) {
						GUI.color = Color.red;
					} else {
						GUI.color = joysColor;
					}
					GUI.DrawTexture (new Rect (joystickRect.x - arrowSize / 2, joystickRect.y + arrowSize + r, arrowSize, -arrowSize), arrowU);
				}
			}	
			
			GUI.color = new Color (1f, 1f, 1f, 1f);
		}
		
		//DRAW LEAVE CONFIRMATION WINDOW
		if (showLeave)
		{
			// Leave prompt: a 280x120 window centred on screen with two 128-wide buttons side by
			// side.
			GUI.DrawTexture (new Rect (Screen.width / 2 - 280/2, Screen.height / 2 - 60, 280, 120), smallWindow);
			title.fontSize = 32;
			
			//window context
			GUI.Label (new Rect (Screen.width / 2 - 70, Screen.height / 2 -60, 140, 60), "Are you sure?", title);
			
			if (GUI.Button(new Rect(Screen.width/2 - 280/2 + 10, Screen.height / 2 + 5, 128, 38), "Leave", smallButtons))
			{
				// Leaving restores time scale before loading, since the menu scene would otherwise
				// start paused.
				PlayerSettings.PlayerCursor(true);
				
				Time.timeScale = 1f;
				// Signals the loading screen component before switching to the scene named Main
				// Menu.
				loadingScreen.GetComponent<loading>().eLoading = true;
				Application.LoadLevel("Main Menu");
			}
			
			if (GUI.Button(
				new Rect(Screen.width / 2 - 280/2 + 10 + 128 + 5, Screen.height / 2 + 5, 128, 38), 
			    "Cancel", smallButtons))
			{
				PlayerSettings.PlayerCursor(false);
				
				Time.timeScale = 1f;
				// Cancel counts as key 2 for CheckCode, after the menu opened counted as key 1.
				CheckCode(2);
				controllerEnabled = true;
				Stats.showStats = true;
				showLeave = false;
			}
		}
		
		
		
		//DRAW WEAPON SELECTOR
		if (showWeaponSelect) {
			// Shop window: a 480x320 panel with four item buttons in a 2x2 grid.
			GUI.DrawTexture (new Rect (Screen.width / 2 - 240, Screen.height / 2 -160, 480, 320), BigWindow);
			title.fontSize = 32;
			//window context
			GUI.Label (new Rect (Screen.width / 2 - 70, Screen.height / 2 -160, 140, 60), "Weapon Shop:", title);
			
			//buy texture
			weapItem.normal.background = weapTex[0];
			// First item selects WeaponList[0], which has no cost or unlock flag.
			if (GUI.Button(new Rect (Screen.width / 2 -240+30, Screen.height / 2 - 120 + 20, 200, 100), " ", weapItem)) {
				PlayerSettings.PlayerCursor(false);
				Time.timeScale = 1f;
				// Choosing this item counts as key 4 for CheckCode; the other items do not call
				// it.
				CheckCode(4);
				// Picking the weapon already held just closes the shop; the return also skips the
				// rest of this GUI pass.
				if (CurrentWeapon == WeaponList[0])
				{
					showWeaponSelect = false;
					showWSError = false;
					controllerEnabled = true;
					Stats.showStats = true;
					return;
				}
				// CurrentWeapon switches now, but the model swap and ammo refill wait for the
				// halfway point of the swap animation in Update.
				CurrentWeapon = WeaponList[0];
				showWeaponSelect = false;
				showWSError = false;
				controllerEnabled = true;
				Stats.showStats = true;
				ChangeWeaponAnimation();
			}
			
			//P90 BUY
			if (PlayerSettings.weaponUnlocked[0])
			{
				// The unlock flag picks between the locked and unlocked artwork for this item.
				weapItem.normal.background = weapTex[2];
			}
			else
			{
				weapItem.normal.background = weapTex[1];
			}
			
			if 
				(GUI.Button(
				new Rect (Screen.width / 2 -240+250, Screen.height / 2 - 120 + 20, 200, 100), " ", weapItem)) {
				PlayerSettings.PlayerCursor(false);
				
				Time.timeScale = 1f;
				
				// Reselecting the held weapon closes the shop without charging XP.
				if (CurrentWeapon == WeaponList[2])
				{
					showWeaponSelect = false;
					showWSError = false;
					controllerEnabled = true;
					Stats.showStats = true;
					return;
				}
				// Buying needs 500 XP when locked; e.g. 450 XP gives -50 < 0, shows the error and
				// keeps the game paused with the cursor shown.
				if (PlayerSettings.availableXP - 500 < 0 && !PlayerSettings.weaponUnlocked[0]) {
					showWSError = true;
					PlayerSettings.PlayerCursor(true);
					Time.timeScale = 0f;
				}
				else
				{
					// XP is charged only on the first purchase; the unlock is then saved through
					// UpdateSettings and later picks cost nothing.
					if (!PlayerSettings.weaponUnlocked[0])
					{
						PlayerSettings.weaponUnlocked[0] = true;
						PlayerSettings.availableXP -= 500;
						PlayerSettings.UpdateSettings();
					}
					CurrentWeapon = WeaponList[2];
					showWeaponSelect = false;
					showWSError = false;
					controllerEnabled = true;
					Stats.showStats = true;
					ChangeWeaponAnimation();
				}
			}
			
			//M249 BUY
			if (PlayerSettings.weaponUnlocked[1])
			{
				weapItem.normal.background = weapTex[4];
			}
			else
			{
				weapItem.normal.background = weapTex[3];
			}
			if (
				GUI.Button(
				new Rect (Screen.width / 2 -240+30, Screen.height / 2 + 10, 200, 100), 
				" ", weapItem)) {
				PlayerSettings.PlayerCursor(false);
				Time.timeScale = 1f;
				if (CurrentWeapon == WeaponList[1])
				{
					showWeaponSelect = false;
					showWSError = false;
					controllerEnabled = true;
					Stats.showStats = true;
					return;
				}
				// Same purchase rule as the previous item with a 2000 XP price and unlock flag
				// index 1 for WeaponList[1].
				if (PlayerSettings.availableXP - 2000 < 0 && !PlayerSettings.weaponUnlocked[1]) {
					showWSError = true;
					PlayerSettings.PlayerCursor(true);
					Time.timeScale = 0f;
				}
				else
				{
					if (!PlayerSettings.weaponUnlocked[1])
					{
						PlayerSettings.weaponUnlocked[1] = true;
						PlayerSettings.availableXP -= 2000;
						PlayerSettings.UpdateSettings();
					}
					CurrentWeapon = WeaponList[1];
					showWeaponSelect = false;
					showWSError = false;
					controllerEnabled = true;
					Stats.showStats = true;
					ChangeWeaponAnimation();
				}
			}

			//M4A1 BUY
			
			weapItem.normal.background = weapTex[5];

			GUI.Button(
				new Rect (Screen.width / 2 -240+250, Screen.height / 2 + 10, 200, 100), 
				" ", weapItem);
			
			// Sets the font size for the XP line; the error text replaces the plain XP text in red
			// after a failed purchase.
			title.fontSize = 18;
			if (showWSError)
			{
				GUI.color = Color.red;
				GUI.Label(new Rect(Screen.width / 2 - 212, Screen.height /2 - 20, 400, 300),"You don't have enough XP!\nAvailable XP: " + PlayerSettings.availableXP, title);
			}
			else
			{
				GUI.Label(new Rect(Screen.width / 2 - 212, Screen.height /2 - 20, 400, 300),"Available XP: " + PlayerSettings.availableXP, title);
			}
			GUI.color = Color.white;

		}
	}
	
	void Update () {
		
		//RESET VALUES
		idle = true;
		// Per-frame input state is cleared first, so each value below reflects only the touches
		// and keys seen in this frame.
		walking = false;
		shooting = false;
		
		horizontal = 0f;
		vertical = 0f;
		
		joystickActive = false;
		rotateActive = false;
		
		//CONTROLLING FPS
		if (controllerEnabled) {
			
			//TOUCH SCREEN INPUT
			if (!PlayerSettings.PCVersion)
			{
				//user is touching the screen
				if (Input.touchCount > 0) {
					//joystick rect
					Rect jr = new Rect(0f,0f,Screen.width/2 - arrowSize * 2f, Screen.height-Screen.height/3);
					// Touch area for taking the joystick: layout 1 is the left side of the screen
					// minus two arrow widths and its top third; layout 2 is only the fixed pad's
					// box.
					if (PlayerSettings.controllerType == 1)
					{
						jr = new Rect(0f,0f,Screen.width/2 - arrowSize * 2f, Screen.height-Screen.height/3);
					}
					else if (PlayerSettings.controllerType == 2)
					{
						jr = new Rect(30f,30f,arrowSize * 2 + middleSize, arrowSize * 2 + middleSize);
					}
					//shoot rect
					Rect cr = new Rect (Screen.width -128 -20, 20, 128, 128);

					//evaluate touches
					foreach (Touch t in Input.touches) {

						//check if touch on the left
						if (jr.Contains (t.position) && t.fingerId != rotationFinger) {
							//look for a finger on the screen so we can start controlling the character
							if (!showJoystick) {
								// The first touch in the joystick area creates the joystick; later
								// frames keep it until that finger lifts or leaves the area.
								float r = arrowSize + middleSize/2;
								showJoystick = true;
								
								if (PlayerSettings.controllerType == 1)
								{
									// Layout 1 centres the joystick under the finger, pushed in to
									// at least r from the left and bottom edges; e.g. a touch at
									// (40, 300) becomes centre x 115, touch y 300.
									if (t.position.x < r && t.position.y >= r) {
										//left
										joystickRect = new Rect (r, Screen.height - (t.position.y), 0, 0);
									} else if (t.position.x >= r && t.position.y <= r) {
										//down
										joystickRect = new Rect (t.position.x, Screen.height - r, 0, 0);
									} else if (t.position.x < r && t.position.y < r) {
										//corner
										joystickRect = new Rect (r, Screen.height - r, 0, 0);
									} else if (t.position.x >= r && t.position.y >= r) {
										// Touch y is flipped with Screen.height - y to store the
										// centre in GUI coordinates.
										joystickRect = new Rect (t.position.x, Screen.height - (t.position.y), 0, 0);
									}
								}
								else if (PlayerSettings.controllerType == 2)
								{
									// Layout 2 always uses the fixed centre, matching where OnGUI
									// draws it.
									joystickRect = new Rect(r + 30.0f, Screen.height - r - 30.0f,0,0);
								}
								
								//save finger id
								joystickFinger = t.fingerId;
							}
							
						//look for shooting 
						//check if touch on the right
						} else if (cr.Contains (t.position) && t.fingerId != joystickFinger && t.fingerId != rotationFinger) {
							// A touch on the fire button that isn't already steering or looking
							// holds fire only for this frame.
							shooting = true;
							shootingFinger = t.fingerId;
						}
						
						//look for first person look
						if (t.fingerId != joystickFinger && t.fingerId != shootingFinger && t.phase == TouchPhase.Moved) {
							//rotate around y
							transform.Rotate (new Vector3 (0f, t.deltaPosition.x, 0f) * Time.deltaTime * lookSensitivity);

							//rotate up down but check for valid rotation
							if (playerCamera.eulerAngles.x - t.deltaPosition.y < 50 || playerCamera.eulerAngles.x - t.deltaPosition.y > 310) {
								// Pitch is applied only if the result stays under 50 or above 310
								// degrees, i.e. within 50 degrees above or below level.
								playerCamera.Rotate (new Vector3 (-t.deltaPosition.y, 0, 0) * lookSensitivity * Time.deltaTime);
							}
							
							// The first moving free finger becomes the look finger, which later
							// keeps the joystick and fire buttons from claiming it.
							if (!rotating)
							{
								rotationFinger = t.fingerId;
								rotating = true;
							}							
						}
						
						//CHECK RELOAD
						if (CurrentWeapon == WeaponList[0] || CurrentWeapon == WeaponList[2]) {
							// Reload hit area in touch coordinates; setting ammo to 0 makes the
							// reload logic below start a reload.
							if (new Rect (Screen.width -128 -20 + 64 - 36, 158, 72, 72).Contains (t.position) && t.fingerId != rotationFinger) {
								Stats.ammo = 0;
							}
						}
						
						//valid rotation finger, ignore joystick area
						if (rotating && t.fingerId == rotationFinger)
						{
							// Marks the look finger as still present; otherwise it is released
							// after the loop.
							rotateActive = true;
						}

						//check if we are controlling the character
						if (showJoystick && t.fingerId == joystickFinger) {
							joystickActive = true;

							//#######################################
							//calculate how much the finger moved
							horizontal = -1+((t.position.x - (joystickRect.x - arrowSize - middleSize/2))*2) / 230;
							if (horizontal > 1)
							{
								horizontal = 1;
							}
							else if (horizontal < -1)
							{
								horizontal = -1;
							}
							
							// Same mapping for y, with the stored GUI y flipped back to touch
							// coordinates; e.g. 115 px above centre gives 1.
							vertical = -1+((t.position.y - (Screen.height - joystickRect.y - arrowSize - middleSize/2))*2 )/ 230;
							if (vertical > 1)
							{
								vertical = 1;
							}
							else if (vertical < -1)
							{
								vertical = -1;
							}

							#region deadzone
							// Values inside ±0.1 are zeroed so small drift near the centre doesn't
							// move the player.
							if (horizontal > -0.1f && horizontal < 0.1f)
							{
								horizontal = 0f;
							}
							if (vertical > -0.1f && vertical < 0.1f)
							{
								vertical = 0f;
							}
							#endregion

							// Finger distance from the joystick centre in touch coordinates; it
							// later sets movement speed.
							fingerDist = Vector2.Distance(new Vector2(joystickRect.x, Screen.height - joystickRect.y), t.position);
							
							//clamp rounded values
							#region rounded values
							if (horizontal >= 0.1 && horizontal <= 0.6f && fingerDist < arrowSize/2f)
							{
								// Within 48 px of the centre, any axis past the dead zone snaps to
								// ±0.6, so slight pushes still move at the minimum speed.
								horizontal = 0.6f;
							}
							if (horizontal <= -0.1 && horizontal >= -0.6f && fingerDist < arrowSize/2f)
							{
								horizontal = -0.6f;
							}
							if (vertical >= 0.1 && vertical <= 0.6f && fingerDist < arrowSize/2f)
							{
								vertical = 0.6f;
							}
							if (vertical <= -0.1 && vertical >= -0.6f && fingerDist < arrowSize/2f)
							{
								vertical = -0.6f;
							}	
							#endregion
							
							// Marks this frame as walking, which the movement block below requires
							// on touch devices.
							StartWalkAnimation();
						}
					}
					//cancel touch input if joystick is not active
					if (!joystickActive) {
						// No touch held the joystick this frame, so it is hidden and freed for the
						// next touch.
						showJoystick = false;
						joystickFinger = -1;
					}
					
					if (!rotateActive)
					{
						rotating = false;
						rotationFinger = -1;
					}
				} else {
					if (showJoystick) {
						showJoystick = false;
						joystickFinger = -1;
					}
					if (rotating) {
						rotating = false;
						rotationFinger = -1;
					}
				}
			}

			else if (PlayerSettings.PCVersion)
			{
				// PC input: Fire1 sets shooting for this frame and the mouse turns the body and
				// pitches the camera.
				if (Input.GetButton("Fire1"))
				{
					shooting = true;
				}
				//rotate around y
				transform.Rotate(0, Input.GetAxis ("Mouse X") * (lookSensitivity/10), 0);
				
				// Mouse axes are scaled by a tenth of the look sensitivity.
				PCrotationY += Input.GetAxis ("Mouse Y") * (lookSensitivity/10);
				
				// While recoil on the last fired slot is positive, pitch climbs by that amount
				// plus 0.3 each frame, kicking the view upward.
				if (recoil[lastWeapon] > 0)
				{
					PCrotationY += recoil[lastWeapon] + 0.3f;
				}
				
				PCrotationY = Mathf.Clamp(PCrotationY, -50, 50);
				
				//rotate up down but check for valid rotation
				playerCamera.transform.localEulerAngles = new Vector3(-PCrotationY, playerCamera.transform.localEulerAngles.y, 0);
				if (!rotating)
				{
					rotating = true;
				}	
			}
			
			// Escape and B mirror the main menu and shop buttons, including their CheckCode keys.
			if (Input.GetKeyDown("escape")) {
				PlayerSettings.PlayerCursor(true);
				Time.timeScale = 0f;
				CheckCode(1);
				controllerEnabled = false;
				Stats.showStats = false;
				showLeave = true;
			}
			
			if (Input.GetKeyDown("b"))
			{
				PlayerSettings.PlayerCursor(true);
				Time.timeScale = 0f;
				CheckCode(3);
				if (showWeaponSelect) 
				{
					showWeaponSelect = false;
				}
				else
				{
					showWeaponSelect = true;
				}
				showWSError = false;
				controllerEnabled = false;
				Stats.showStats = false;
			}
			//RELOAD
			if (Input.GetKeyDown("r"))
			{
				// Manual reload only applies to WeaponList[0] and [2]; zeroing ammo starts the
				// reload below.
				if (CurrentWeapon == WeaponList[0] || CurrentWeapon == WeaponList[2]) 
				{
					Stats.ammo = 0;
				}
			}

		}
		
		// reset finger shooting id
		shootingFinger = -1;

		// Touch input moves only on frames that called StartWalkAnimation; on PC this block runs
		// every frame and reads the keyboard axes itself.
		if (walking || PlayerSettings.PCVersion) {
			//CONTROL CHARACTER
			if (controllerEnabled) {
				// Speed factor from 0 to 1; 0 means stand still and stop the run clip.
				float factor = 0f;
				if (!PlayerSettings.PCVersion)
				{
					//clamp max finger distance
					if (fingerDist > arrowSize + middleSize/2)
					{
						// Distance is capped at the 115 px radius, so factor = distance/115
						// reaches at most 1; e.g. 92 px gives 0.8.
						fingerDist = arrowSize + middleSize/2;
					}
					
					factor = fingerDist / (arrowSize + middleSize/2);
					
					if (factor < 0.6f)
					{
						factor = 0.6f;
					}

					// A diagonal push whose axes sum above 1 drops to the minimum 0.6 factor.
					if (Mathf.Abs(horizontal) + Mathf.Abs(vertical) > 1)
					{
						factor = 0.6f;
					}
				}
				else if (PlayerSettings.PCVersion)
				{
					// PC movement is always full speed while any movement axis is non-zero.
					horizontal = Input.GetAxis("Horizontal");
					vertical = Input.GetAxis("Vertical");
					if (horizontal != 0 || vertical != 0){
						factor = 1.0f;
						StartWalkAnimation();
					}
				}

				if (horizontal == 0 && vertical == 0)
				{
					factor = 0f;
				}
				
				// Run clip speed follows the factor (0.9 to 1.3) and is frozen at 0 when standing.
				if (factor > 0) {
					WeaponAnim.GetComponent<Animation>()["WeaponRun"].speed = 0.3f + factor;
				}
				else
				{
					WeaponAnim.GetComponent<Animation>()["WeaponRun"].speed = 0f;
				}

				if (factor > 0) {
					// Local input is turned into world space and scaled to at most 7 units per
					// second.
					moveDirection = new Vector3(horizontal, 0, vertical);
					moveDirection = transform.TransformDirection(moveDirection);
					moveDirection *= maxSpeed*factor;
					
					CharCont.Move (moveDirection * Time.deltaTime);

					// Height is forced to 1 after each move, which keeps the player on a flat
					// plane regardless of the CharacterController's result.
					transform.position = new Vector3(transform.position.x,1f,transform.position.z);

					// Faster movement gives quicker steps: factor 1 plays a step every 0.4 s,
					// factor 0.6 every 0.8 s.
					stepRate = 1.4f - factor;
					//STEP SOUNDS
					if (Time.time - lastStep > stepRate) {
						lastStep = Time.time;
						// Integer Random.Range excludes the upper bound, so 0-4 picks footstep1
						// and 5-8 picks footstep2.
						int rand = Random.Range (0, 9);
						if (rand < 5) {
							GetComponent<AudioSource>().PlayOneShot (footstep1);
						}
						if (rand > 4) {
							GetComponent<AudioSource>().PlayOneShot (footstep2);
						}

					}
				}
			} else
				StartIdleAnimation ();
		} else
			StartIdleAnimation ();

		//CONTROL SHOOTING
		if (shooting) {

			//MINIGUN SPIN UP

			if (CurrentWeapon == WeaponList[1]) {
			
				// The minigun spins up over SpinUpTime seconds while fire is held and starts its
				// muzzle and shell effects once fully spun.
				SpinUpTimer = Mathf.Clamp (SpinUpTimer + Time.deltaTime, 0f, SpinUpTime);

				if (SpinUpTimer >= SpinUpTime && !playing)
				{
					
					if (playing) {
						CurrentWeapon.muzzleFlash[0].Stop ();
						CurrentWeapon.shells[0].Stop ();
					}
					playing = true;
					CurrentWeapon.muzzleFlash [0].Play ();
					CurrentWeapon.shells [0].Play ();

				}
			}
			
			// Fire rule: WeaponList[0] fires whenever fireRate has passed; WeaponList[2] also
			// needs shootAgain clear, giving one shot per press; WeaponList[1] also needs a full
			// spin-up.
			if (Time.time - lastShoot > CurrentWeapon.fireRate &&
				((CurrentWeapon == WeaponList[0] || CurrentWeapon == WeaponList[2] && !shootAgain) 
				||
				CurrentWeapon == WeaponList[1] && Time.time - lastShoot > CurrentWeapon.fireRate && SpinUpTimer >= SpinUpTime)) {
				//weapon fire
				
				if (Stats.ammo > 0) {
					// Only non-minigun weapons use ammo and restart their effects per shot; the
					// minigun keeps its effects running while spun up.
					if (CurrentWeapon != WeaponList[1]) {
						Stats.ammo -= 1;
					
						//stops last weapon
						if (playing) {
							//stops the AK-47 fire
							if (CurrentWeapon == WeaponList[0]) {
								CurrentWeapon.muzzleFlash[0].Stop();
								CurrentWeapon.shells[0].Stop();
							}
							//stops last p90 fire
							else if (CurrentWeapon == WeaponList[2]) {
								CurrentWeapon.muzzleFlash[lastWeapon].Stop();
								CurrentWeapon.shells[lastWeapon].Stop();
							}
						}
						
						//starts the right weapon fire
						if (CurrentWeapon == WeaponList[0]) {
							CurrentWeapon.muzzleFlash[0].Play ();
							CurrentWeapon.shells[0].Play ();
							lastWeapon = 0;
							recoil[0] += 0.03f;
						} 
						else if (CurrentWeapon == WeaponList[2]) {
							//p90 animation logic
							if (lastWeapon == 0)
							{
								// The twin-barrel weapon alternates slots 0 and 1, so consecutive
								// shots use opposite barrels' effects and recoil entries.
								lastWeapon = 1;
							}
							else
							{
								lastWeapon = 0;
							}
							CurrentWeapon.muzzleFlash[lastWeapon].Play();
							CurrentWeapon.shells[lastWeapon].Play();
							shootAgain = true;
							recoil[lastWeapon] += 0.07f;
						}
						playing = true;
					}
					
					// Sound, timestamp and raycast run for every shot with ammo, including minigun
					// shots.
					GetComponent<AudioSource>().PlayOneShot(shotSound);
					lastShoot = Time.time;
					// Minigun shots add to slot 0 recoil the same way WeaponList[0] does.
					if (CurrentWeapon == WeaponList[1])
					{
						lastWeapon = 0;
						recoil[0] += 0.03f;
					}
					//RAYCAST
					RaycastHit hit;
					// Hitscan: an unlimited-range ray from the camera along its forward direction,
					// with damage applied by the hit object's tag.
					if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward , out hit, Mathf.Infinity)) {
						//HIT and DAMAGE
						
						if (hit.transform.tag == "Alien_Insect") {
							hit.transform.GetComponent<AI_Insect>().DamageAI(hit.point, CurrentWeapon.weaponDamage);
						}
						if (hit.transform.tag == "AlienHumanoid") {
							hit.transform.GetComponent<AI_Alien>().DamageAI(hit.point, CurrentWeapon.weaponDamage);
						}
						
					}

				}
			}
		} else {
			// Releasing fire re-arms the single-shot weapon and lets the minigun spin down and
			// stop its effects.
			shootAgain = false;
			//MINIGUN
			if (CurrentWeapon == WeaponList[1]) {
				SpinUpTimer = Mathf.Clamp (SpinUpTimer - Time.deltaTime, 0f, SpinUpTime);

				if (playing) {
					playing = false;
					CurrentWeapon.muzzleFlash [0].Stop ();
					CurrentWeapon.shells [0].Stop ();
				}
			}
		}
		
		//reload
		if (Stats.ammo <= 0) {
			// At zero ammo a reload starts once, then after the Reload clip's length the magazine
			// refills to 30 or 14; the minigun keeps 99999 and never reaches this.
			StartReloadingAnimation ();
			reloading = true;
			// reloadTime is set only when StartReloadingAnimation first runs, so this measures
			// from the start of the reload.
			if (Time.time - reloadTime >= WeaponAnim.GetComponent<Animation> () ["Reload"].length) {
				if (CurrentWeapon == WeaponList[0])
				{
					Stats.ammo = 30;
				}
				if (CurrentWeapon == WeaponList [2])
				{
					Stats.ammo = 14;
				}
				reloading = false;
				// Resetting the clip marker lets the next walk or idle call replay its animation
				// after the reload.
				animation = -1;
			}
		}

		//CHANGE WEAPON
		if (cwTime > 0) {
			
			//change weapon when animation is on the half way point
			if (wpchanged == false && Time.time - cwTime >= WeaponAnim.GetComponent<Animation>()["Reload"].length/2) {
				// The model and ammo switch halfway through the swap animation, when the weapon is
				// out of view; wpchanged keeps it to once per swap.
				wpchanged = true;
				ChangePlayerWeapon(CurrentWeapon);
			}
			
			// After the full clip length the swap ends, re-enabling walk and idle animations.
			if (Time.time - cwTime >= WeaponAnim.GetComponent<Animation> () ["Reload"].length) {
				cwTime = 0f;
				animation = -1;
				wpchanged = false;
			}
		}

		// Recoil runs every frame, both to kick weapons after shots and to ease them back to rest.
		recoiling ();
		//ROTATE MINIGUN
		if (CurrentWeapon == WeaponList [1]) {
			// Spin per frame scales with spin-up progress; fully spun the barrel turns 1500
			// degrees per second.
			theta = (SpinUpTimer / SpinUpTime) * MaxSpinRate * Time.deltaTime;
			
			CurrentWeapon.WeaponTransform [1].transform.Rotate (0, 0, theta);
		}
	}

	/// <summary>
	/// Eases the current weapon's model toward a kicked pose while its recoil entry is positive and
	/// back toward a fixed rest pose once it reaches zero; returning uses twice the rate.
	/// </summary>
	void recoiling () {
		if (recoil[0]  > 0)
		{
			Quaternion maxRecoil = Quaternion.identity;
			
			// Slerp and Lerp with deltaTime × recoilSpeed move a fraction of the remaining gap
			// each frame, so the pose approaches the target smoothly rather than snapping.
			if (CurrentWeapon == WeaponList[0])
			{
				maxRecoil = Quaternion.Euler (maxRecoil_x, maxRecoil_y,0);
				
				// Dampen towards the target rotation
				CurrentWeapon.WeaponTransform [0].transform.localRotation = Quaternion.Slerp (CurrentWeapon.WeaponTransform [0].transform.localRotation, maxRecoil, Time.deltaTime * recoilSpeed);
				CurrentWeapon.WeaponTransform [0].transform.localPosition = Vector3.Lerp (CurrentWeapon.WeaponTransform [0].transform.localPosition, new Vector3(0f,0,-0.3f), Time.deltaTime * recoilSpeed);
			}
			// The minigun's slot 0 recoil is counted down here and again below, so it decays twice
			// as fast as the other weapons'.
			if (CurrentWeapon == WeaponList[1])
			{
				maxRecoil = Quaternion.Euler (maxRecoil_x, 180f + maxRecoil_y,0);
				
				// Dampen towards the target rotation
				CurrentWeapon.WeaponTransform [0].transform.localRotation = Quaternion.Slerp (CurrentWeapon.WeaponTransform [0].transform.localRotation, maxRecoil, Time.deltaTime * recoilSpeed);
				CurrentWeapon.WeaponTransform [0].transform.localPosition = Vector3.Lerp (CurrentWeapon.WeaponTransform [0].transform.localPosition, new Vector3(0f,0,-0.1f), Time.deltaTime * recoilSpeed);
				
				recoil[0] -= Time.deltaTime;
			
			}
			
			// Slot 0 of the twin-barrel weapon drives its WeaponTransform[1]; slot 1 below drives
			// WeaponTransform[2].
			if (CurrentWeapon == WeaponList[2])
			{
				maxRecoil = Quaternion.Euler (40, 180f + maxRecoil_y,0);
				
				// Dampen towards the target rotation
				CurrentWeapon.WeaponTransform [1].transform.localRotation = Quaternion.Slerp (CurrentWeapon.WeaponTransform [1].transform.localRotation, maxRecoil, Time.deltaTime * recoilSpeed);
				CurrentWeapon.WeaponTransform [1].transform.localPosition = Vector3.Lerp (CurrentWeapon.WeaponTransform [1].transform.localPosition, new Vector3(0f,0,-0.8f), Time.deltaTime * recoilSpeed);
			}
			recoil[0] -= Time.deltaTime;
		}
		
		else
		{
			// Clamping to zero keeps the next shot's added recoil from being cancelled by a
			// negative leftover.
			recoil[0] = 0;
			
			if (CurrentWeapon == WeaponList[0])
			{
				CurrentWeapon.WeaponTransform[0].transform.localRotation = Quaternion.Slerp(CurrentWeapon.WeaponTransform[0].transform.localRotation, Quaternion.identity, Time.deltaTime * recoilSpeed*2);
				CurrentWeapon.WeaponTransform[0].transform.localPosition = Vector3.Lerp(CurrentWeapon.WeaponTransform[0].transform.localPosition, new Vector3(0.1682898f,0.009640217f,0.09183347f),Time.deltaTime * recoilSpeed*2);
			}
			else if (CurrentWeapon == WeaponList[1])
			{
				CurrentWeapon.WeaponTransform [0].transform.localRotation = Quaternion.Slerp (CurrentWeapon.WeaponTransform [0].transform.localRotation, Quaternion.Euler(0,180,0), Time.deltaTime * recoilSpeed*2);
				CurrentWeapon.WeaponTransform [0].transform.localPosition = Vector3.Lerp (CurrentWeapon.WeaponTransform [0].transform.localPosition, new Vector3(0.396633f,-0.9697183f,1.361603f),Time.deltaTime * recoilSpeed*2);
			}
			else if (CurrentWeapon == WeaponList[2])
			{
				CurrentWeapon.WeaponTransform[1].transform.localRotation = Quaternion.Slerp(CurrentWeapon.WeaponTransform[1].transform.localRotation, Quaternion.Euler(0,180,0), Time.deltaTime * recoilSpeed*2);
				CurrentWeapon.WeaponTransform[1].transform.localPosition = Vector3.Lerp(CurrentWeapon.WeaponTransform[1].transform.localPosition, new Vector3(-0.2999991f,-0.456609f,1.035102f),Time.deltaTime * recoilSpeed*2);
			}
			
		}
		
		//DOUBLE WEAPON 1 RECOIL
		if (recoil[1]  > 0)
		{
			// Only the twin-barrel weapon uses slot 1; for the others this block just counts the
			// value down.
			Quaternion maxRecoil = Quaternion.identity;
			
			if (CurrentWeapon == WeaponList[2])
			{
				maxRecoil = Quaternion.Euler (40, 180f + maxRecoil_y,0);
				
				// Dampen towards the target rotation
				CurrentWeapon.WeaponTransform [2].transform.localRotation = Quaternion.Slerp (CurrentWeapon.WeaponTransform [2].transform.localRotation, maxRecoil, Time.deltaTime * recoilSpeed);
				CurrentWeapon.WeaponTransform [2].transform.localPosition = Vector3.Lerp (CurrentWeapon.WeaponTransform [2].transform.localPosition, new Vector3(0f,0,-0.8f), Time.deltaTime * recoilSpeed);
			}
			recoil[1] -= Time.deltaTime;
		}
		
		else
		{
			recoil[1] = 0;

			if (CurrentWeapon == WeaponList[2])
			{
				CurrentWeapon.WeaponTransform [2].transform.localRotation = Quaternion.Slerp (CurrentWeapon.WeaponTransform [2].transform.localRotation, Quaternion.Euler(0,180,0), Time.deltaTime * recoilSpeed*2);
				CurrentWeapon.WeaponTransform [2].transform.localPosition = Vector3.Lerp (CurrentWeapon.WeaponTransform [2].transform.localPosition, new Vector3(0.2999991f,-0.456609f,1.035102f),Time.deltaTime * recoilSpeed*2);
			}
			
		}
	}



	/// <summary>
	/// Shows only the chosen weapon's model by hiding WeaponTransform[0] of all three list entries,
	/// then sets ammo and magazine size for it.
	/// </summary>
	void ChangePlayerWeapon (WeaponInfo weapon) {
		//deactivate other weapons
		WeaponList[0].WeaponTransform[0].gameObject.SetActive(false);
		WeaponList[1].WeaponTransform[0].gameObject.SetActive(false);
		WeaponList[2].WeaponTransform[0].gameObject.SetActive(false);

		CurrentWeapon = weapon;
		
		CurrentWeapon.WeaponTransform[0].gameObject.SetActive(true);
		
		//update player stats
		if (weapon == WeaponList[0])
		{
			// defammo is set for the two magazine weapons; the minigun only gets a large ammo
			// count, which it never spends.
			Stats.ammo = 30;
			Stats.defammo = 30;
		}
		if (weapon == WeaponList[1])
		{
			Stats.ammo = 99999;
		}
		if (weapon == WeaponList[2])
		{
			Stats.ammo = 14;
			Stats.defammo = 14;
		}
	}

	//ANIMATIONS

	void StartWalkAnimation () {
		// Walk and idle calls are ignored during a weapon swap and after death so they don't
		// override those clips.
		if (cwTime > 0)
		{
			return;
		}

		if (isDead) {
			return;
		}
		if (idle) {
			idle = false;
		}
		if (!walking) {
			walking = true;
		}
		// The walking flag is still set while reloading, so movement continues even though the run
		// clip is not started.
		if (reloading) {
			return;
		}
		// Cross-fades only on a change of clip, so calling it every frame doesn't restart the
		// animation.
		if (animation != 1) {
			WeaponAnim.GetComponent<Animation>().CrossFade("WeaponRun", 10.4f);

			animation = 1;

		}
	}
	
	/// <summary>
	/// Mirror of StartWalkAnimation for the idle clip, with the same swap, death and reload guards.
	/// </summary>
	void StartIdleAnimation () {
		if (cwTime > 0)
		{
			return;
		}

		if (isDead) {
			return;
		}
		
		if (walking) {
			walking = false;
		}
		if (!idle) {
			idle = true;
		}
		if (reloading) {
			return;
		}
		if (animation != 0) {
			WeaponAnim.GetComponent<Animation>().CrossFade("WeaponIdle", 10.4f);

			animation = 0;
		}
	}

	void StartReloadingAnimation () {
		// The reloading flag, set by the caller right after this, makes the sound and clip start
		// only on the first frame of a reload.
		if (!reloading) {
			GetComponent<AudioSource>().PlayOneShot(reloadSound);
			reloadTime = Time.time;
			WeaponAnim.GetComponent<Animation>().CrossFade("Reload", 0.4f);

		}
	}

	/// <summary>
	/// Starts a swap; Update finishes it by timing against the Reload clip's length from cwTime.
	/// </summary>
	void ChangeWeaponAnimation () {
		cwTime = Time.time;
		WeaponAnim.GetComponent<Animation>().CrossFade("Reload", 0.4f);

	}

	/// <summary>
	/// A state machine over UI actions: key 1 opens the pause prompt, 2 cancels it, 3 opens or
	/// closes the shop, 4 picks the first shop item; any out-of-order key resets progress to 0.
	/// </summary>
	void CheckCode(int key)
	{
		// The full order is 1, 2, 1, 2, 3, 4, 1, 2, taking codeStep 0→1→2→3→4→5→6→7 and finally
		// back to 0.
		if (key == 1)
		{
			if (codeStep == 0)
			{
				codeStep = 1;
			}
			else if (codeStep == 2)
			{
				codeStep = 3;
			}
			else if (codeStep == 6)
			{
				codeStep = 7;
			}
			else
			{
				codeStep = 0;
			}
		}
		
		if (key == 2)
		{
			if (codeStep == 1)
			{
				codeStep = 2;
			}
			else if (codeStep == 3)
			{
				codeStep = 4;
			}
			else if (codeStep == 7)
			{
				// Completing the sequence adds 3000 XP and saves it through UpdateSettings.
				codeStep = 0;
				PlayerSettings.availableXP += 3000;
				PlayerSettings.UpdateSettings();
			}
			else
			{
				codeStep = 0;
			}
		}
		if (key == 3)
		{
			if (codeStep == 4)
			{
				codeStep = 5;
			}
			else
			{
				codeStep = 0;
			}
		}
		if (key == 4)
		{
			if(codeStep == 5)
			{
				codeStep = 6;
			}
			else
			{
				codeStep = 0;
			}
		}
	}
}
