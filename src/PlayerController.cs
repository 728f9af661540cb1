/*
 * Drives one grid-walking character, either the player or an NPC enemy or boss, through an integer
 * state machine run each frame. Start spawns a separate render mesh and records the starting cell.
 * Update then publishes the current cell into the shared pcTable, handles damage flashing and HUD
 * values, and in state 1 picks a neighbouring square through retrieveNewPosition and glides toward
 * it in movement. Damage arrives through hurt, either from trigger contacts or by SendMessage, and
 * leads to state 2 (dying). State 4 is an NPC attack wind-up, and states 5 and 6 show the win
 * menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {

	//---------Variables---------
	//---------Attributes---------
	public float speed = 2f;
	/// <summary>
	/// Lowered by one for each accepted hit in hurt; at zero or below the character enters state 2.
	/// For the player, Start overwrites it from Settings.startingHealth, and lifeUp caps it at 5.
	/// </summary>
	public int hp = 3;
	public int flareSize = 1;
	public int kegTotal = 1;
	public float agroDistance = 3;
	public bool godMode = false;

	public ArrayList path = new ArrayList();

	/// <summary>
	/// True only on frames where the position exactly equals desiredSquare; slowParent stops
	/// copying the position to the mesh while it is true.
	/// </summary>
	public bool destination = false;

	/// <summary>
	/// Each token adds 0.2 to movement speed; speedUp caps the count at 3, so the most it adds is
	/// 0.6.
	/// </summary>
	public int speedTokens = 0;

	//---------Stats Variables---------
	public float generalSpeed = 0;
	/// <summary>
	/// 0 moves to 1 on the next frame; 1 is normal play; 2 is dying; 3 means the lose menu is
	/// shown; 4 is the NPC attack wind-up; 5 is the win delay; 6 means the win menu is shown; 7 is
	/// the cooldown after an attack.
	/// </summary>
	public int state = 0;

	public bool invincible = false;
	/// <summary>
	/// placeKeg increments this and refuses new kegs once it reaches kegTotal; checkKegOnBack hides
	/// the back keg at that point.
	/// </summary>
	public int kegDelta = 0;

	public bool moving = false;
	public bool NPC = false;

	public int characterID = 0;
	public int characterSpotID = 0;

	public int meshNPCID = 0;

	public bool nearPlayer = false;

	//---------Invincibility---------
	//time for invincibility after intial hit
	float invincibleDelay = 3.0f;
	float invincibleDelta = 0;
	//how fast should the blinking be
	float flashDelay = 0.1f;
	float flashDelta = 0;
	
	//two integers to compare for blink state
	int flashState=0;
	int previousFlashState=0;
	
	//---------State Workflow times---------
	float delta = 0.0f;
	/// <summary>
	/// Seconds waited in states 2, 5 and 7 before the next state.
	/// </summary>
	float delay = 2.0f;

	//---------Render Object---------
	public Transform renderObject;
	
	//---------KegOnBack---------
	//initialize Keg on Back
	Transform kegOnBack;
	//---------Positioning---------
	//starting position for grid position
	public Vector2 startSquare = Vector2.zero;
	//current position on grid
	Vector2 currentSquare = Vector2.zero;
	//desired position on grid for movement
	public Vector3 desiredSquare = Vector3.zero;
	//current look direction
	Vector3 desiredLookDirection = Vector3.zero;

	/// <summary>
	/// Set for a boss heading straight at a player in line with it. In movement it adds 0.25 to
	/// speed, and a strike that lands in state 4 clears it.
	/// </summary>
	public bool charge = false;
	//---------Start---------

	UIController uic;

	/// <summary>
	/// Shared by all instances. The key is characterSpotID as a string; the value is an ArrayList
	/// of the current 2D cell and the transform. The entry is rewritten each frame and removed once
	/// the death delay ends.
	/// </summary>
	public static Hashtable pcTable = new Hashtable();
	
	public bool passThroughWalls = false;

	Transform parent;

	public Transform aura;

	/// <summary>
	/// While this is false, no character picks a new square; a step already under way still
	/// finishes.
	/// </summary>
	public static bool movementIsEnabled = true;
	public static int characterStaticSpotID = 0;

	AnimationControl animationControl;
	public string[] animationList;

	public Transform bombType;
	public bool placeKegAuto = false;

	float bossPlaceKegDelta = 0;
	/// <summary>
	/// With placeKegAuto on, a keg may be placed at most once every 2 seconds, and only while
	/// nearPlayer is true.
	/// </summary>
	float bossPlaceKegDelay = 2;

	/// <summary>
	/// Decremented only for the player, and only when Settings.kegLimit is on; at 3 or less the HUD
	/// icon pulses.
	/// </summary>
	public int kegLimit = 10;

	public int keys = 0;

	AudioSource audioSource;

	public bool fly = false;
	
	/// <summary>
	/// Replaces the clip on the single source, so a new sound cuts off the one already playing.
	/// </summary>
	public void playSFX(AudioClip audio){
		audioSource.clip = audio;
		audioSource.Play();
	}

	void Start () {

		// The counter is incremented before it is read, so IDs start at 1 and each instance
		// created in the run gets its own.
		characterStaticSpotID++;
		characterSpotID = characterStaticSpotID;
		
		startSquare = Settings.snapToGrid3D(transform.position, Settings.gridSize);

		audioSource = GetComponent<AudioSource>();
		
		
		if(!audioSource){
			audioSource = gameObject.AddComponent<AudioSource>();
		}

		animationControl = gameObject.AddComponent<AnimationControl>();
		animationControl.animationList = animationList;
		
		// The player takes its character and starting stats from Settings and registers itself as
		// playerOne, which NPCs later read for distance and cell checks.
		if(!NPC){
			gameObject.AddComponent<GatherAroundCircle>();

			characterID = Settings.currentCharacter;
			uic = Settings.uic;
			Settings.playerOne = transform;
			
			renderObject = Settings.spawn(Settings.characters[characterID]);


			// checkKegOnBack toggles the keg object found at this bone path in the spawned mesh.
			kegOnBack = renderObject.FindChild("Dwarf-Armature/Hips/Spine/Chest/Keg");
			hp = Settings.startingHealth;
			
			flareSize = Settings.startingFlare;
			kegTotal = Settings.startingKegs;

			speedTokens = Settings.startingSpeed;
		}else if(transform.tag == "Boss"){
			renderObject = Settings.spawn(Settings.bossCharacters[meshNPCID]);
		}else{
			renderObject = Settings.spawn(Settings.enemyCharacters[meshNPCID]);
		}

		// checkAura dereferences this every frame, so each spawned mesh needs an Aura child.
		aura = renderObject.FindChild("Aura");

		// The mesh sits outside this object's hierarchy, so slowParent copies position and
		// rotation across each frame.
		renderObject.parent = Settings.initializedMap.characterMeshes;
		renderObject.position = transform.position;
		renderObject.rotation = transform.rotation;
		
		desiredSquare = Settings.snapToGrid3D(transform.position, Settings.gridSize);
		desiredLookDirection = transform.forward;
		
		// Only the logical rotation is reset; the mesh keeps its spawn rotation, and
		// desiredLookDirection still holds the original facing that movement restores.
		transform.rotation = Quaternion.Euler(Vector3.zero);

		GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// Uses straight-line world distance. With agroDistance 3, a player three cells away in a line
	/// counts as near, and so does one two cells along and two across, about 2.83 away.
	/// </summary>
	void agroToPlayer(){
		if(Vector3.Distance(Settings.playerOne.position, transform.position) <= agroDistance){
			nearPlayer = true;
		}else{
			nearPlayer = false;
		}
	}

	//---------Update---------

	void Update () {
		// retrieveNewPosition compares this 2D cell with the player's cell to choose a chase
		// direction.
		currentSquare = Settings.snapToGrid(transform.position, Settings.gridSize);

		pcTable[characterSpotID.ToString()] = new ArrayList(){currentSquare, this.transform};

		checkGodMode();
		checkAura();
		checkKegLimit();

		// This is an exact vector comparison, so destination is true only after MoveTowards has
		// landed precisely on the square.
		if(transform.position != desiredSquare){
			destination = false;
		}else{
			destination = true;
		}

		CheckInvincibility();
		slowParent();
		
		if(!NPC && Settings.uic != null){
			Settings.uic.hP = hp;
			Settings.uic.speed = speedTokens;
			Settings.uic.kegs = kegTotal;
			Settings.uic.fire = flareSize;

			checkEnemiesAlive();
			checkKegOnBack();
		}
		
		// State 0 lasts a single frame, so after the state-7 cooldown the character resumes play
		// on the next frame.
		if(state == 0){
			state = 1;
		}else if(state == 1){

			bossPlaceKeg();
			//---------Update Square---------

			if(Vector3.Distance(transform.position, desiredSquare) <= 0.1f && movementIsEnabled){
				retrieveNewPosition();
			}

			if(!NPC){

				checkButtons();
			}else{
				agroToPlayer();
				attackAnimation();
			}

			movement();

			
		}else if(state == 2){
			//Change to Game Scene
			delta += Time.deltaTime;
			
			// After the 2-second delay, an NPC removes its table entry and destroys both its
			// objects. The player instead sees the end menu without the next-level and complete
			// buttons, has its controls hidden, and switches to track 4.
			if(delta >= delay){

				pcTable.Remove(characterSpotID.ToString());


				if(NPC){
					Destroy(gameObject);
					Destroy(renderObject.gameObject);
				}else{
					delta = 0;
					state = 3;
					Settings.initializedMap.endMenu.gameObject.SetActive(true);
					
					Settings.initializedMap.endMenu.FindChild("Next Level").gameObject.SetActive(false);
					Settings.initializedMap.endMenu.FindChild("Complete").gameObject.SetActive(false);
					
					Settings.initializedMap.controller.gameObject.SetActive(false);
					Settings.initializedMap.uiController.gameObject.SetActive(false);
				
					Settings.musicTrans.GetComponent<PlayMusic>().ChangeSong(4);
				}
			}
		}else if(state == 4){
			delta += Time.deltaTime;

			// generalSpeed is written in movement. With speed 2, no tokens and no charge, it is 2,
			// so the strike resolves 1.4 seconds into the attack. If the character never moved,
			// generalSpeed is 0 and the threshold is negative, so the strike resolves on the first
			// frame.
			if(delta >= generalSpeed - 0.6f){
				// The player is hurt only if still within 1.5 units when the strike resolves.
				if(Vector3.Distance(transform.position, Settings.playerOne.position) <= 1.5f){
					charge = false;
					Settings.playerOne.SendMessage("hurt");
					playSFX(Settings.strikeSFX[Random.Range(0, Settings.strikeSFX.Length)]);
				}

				delta = 0;

				state = 7;
			}

		}else if(state == 5){
			delta += Time.deltaTime;
			
			// The win path waits the same delay, then shows the end menu without its leave, retry
			// and character-select buttons, and switches to track 9.
			if(delta >= delay){
				delta = 0;
				state = 6;
				Settings.initializedMap.endMenu.gameObject.SetActive(true);
				
				Settings.initializedMap.endMenu.FindChild("Leave Area").gameObject.SetActive(false);
				Settings.initializedMap.endMenu.FindChild("Try Again").gameObject.SetActive(false);
				Settings.initializedMap.endMenu.FindChild("CharacterSelect").gameObject.SetActive(false);
				Settings.initializedMap.controller.gameObject.SetActive(false);
				Settings.initializedMap.uiController.gameObject.SetActive(false);

				Settings.musicTrans.GetComponent<PlayMusic>().ChangeSong(9);
			}
		}else if(state == 6){
		}else if(state == 7){
			delta += Time.deltaTime;

			if(delta >= delay){
				delta = 0;
				state = 0;
			}
		}
	}

	/// <summary>
	/// The aura is visible whenever Settings reports the character's own position as not empty.
	/// </summary>
	void checkAura(){
		if(!Settings.checkIfSpaceEmpty(transform.position)){
			aura.gameObject.SetActive(true);
		}else{
			aura.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// This only ever sets the flags; turning godMode off does not clear passThroughWalls.
	/// </summary>
	void checkGodMode(){
		if(godMode){
			passThroughWalls = true;
			invincible = true;
		}
	}

	void attackAnimation(){
		// The attack starts only when the NPC and the player round to the same grid cell; the
		// state check means print runs once for each entry into state 4.
		if(NPC && Vector2.Distance(Settings.snapToGrid(transform.position, Settings.gridSize), Settings.snapToGrid(Settings.playerOne.position, Settings.gridSize)) == 0){
			if(state != 4){
				state = 4;

			print("Attack");
			}
		}
	}

	/// <summary>
	/// Called from trigger contacts and by SendMessage from other characters. An accepted hit
	/// grants invincibility, which blocks further hits while it lasts. A character already dying
	/// ignores every hit.
	/// </summary>
	void hurt(){
		if(!invincible && state != 2){
			invincible = true;
			hp -= 1;

			// Only the Player tag plays the dying animation and leads to the lose menu. Any other
			// tag scores 100 points and lowers Settings.enemies, which checkEnemiesAlive watches
			// for zero.
			if(hp <= 0 && transform.tag == "Player"){
				animationControl.PlayAnim("Dying", 1f);			

				state = 2;
				invincible = false;

				playSFX(Settings.dieSFX[Random.Range(0, Settings.dieSFX.Length)]);
			}else if(hp <= 0){
				Settings.addScorePoints(100);
				Settings.enemies--;

				animationControl.state = 2;

				state = 2;
				invincible = false;

				playSFX(Settings.dieSFX[Random.Range(0, Settings.dieSFX.Length)]);
			}else{
				playSFX(Settings.hurtSFX[Random.Range(0, Settings.hurtSFX.Length)]);
			}
		}
	}

	void checkEnemiesAlive(){
		// Runs every frame before the state machine, so with no enemies left the state is forced
		// to 5 each frame until the win menu shows in state 6.
		if(Settings.enemies == 0){
			if(state != 6){
				state = 5;
			}
		}else if(TimeLimit.delta >= TimeLimit.timeLimit){
			Settings.initializedMap.controller.gameObject.SetActive(false);
			Settings.initializedMap.uiController.gameObject.SetActive(false);
			Settings.initializedMap.buyTime.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Each pickup raises its stat by one and clamps it; for example, flareSize 3 plus a token
	/// stays 3.
	/// </summary>
	void flareUp(){
		flareSize += 1;
		if(flareSize > 3){
			flareSize = 3;
		}
	}

	/// <summary>
	/// Health caps at 5, while flare, speed and keg stats cap at 3.
	/// </summary>
	void lifeUp(){
		hp += 1;
		if(hp > 5){
			hp = 5;
		}
	}

	void speedUp(){
		speedTokens += 1;
		if(speedTokens > 3){
			speedTokens = 3;
		}
	}

	void kegUp(){
		kegTotal += 1;
		if(kegTotal > 3){
			kegTotal = 3;
		}
	}
	
	/// <summary>
	/// This runs every physics step while colliders overlap, so fire would hit on every step;
	/// hurt's invincibility limits that to one hit per 3 seconds. Fire and boss contact count only
	/// when both objects round to the same 3D grid cell.
	/// </summary>
	void OnTriggerStay(Collider obj){

		if(obj.tag == "Fire" && Settings.snapToGrid3D(obj.transform.position, Settings.gridSize) == Settings.snapToGrid3D(transform.position, Settings.gridSize)){
			hurt();
		}else if(obj.tag == "Boss" && Settings.snapToGrid3D(obj.transform.position, Settings.gridSize) == Settings.snapToGrid3D(transform.position, Settings.gridSize) && !NPC){
			hurt();
		}

		
		// Each pickup is retagged Untagged at once, so the next overlap step does not collect it
		// again.
		if(!NPC){
			if(obj.tag == "FlareToken"){
				flareUp();
				
				playSFX(Settings.sounds[4]);
				
				obj.tag = "Untagged";
				
			}else if(obj.tag == "LifeToken"){ 
				lifeUp();
				
				playSFX(Settings.sounds[5]);
				
				obj.tag = "Untagged";
				
			}else if(obj.tag == "SpeedToken"){
				speedUp();

				playSFX(Settings.sounds[7]);

				obj.tag = "Untagged";

			}else if(obj.tag == "KegToken"){
				kegUp();

				playSFX(Settings.sounds[6]);

				obj.tag = "Untagged";

			}else if(obj.tag == "Key"){
				keys++;

				Settings.spawn(Settings.prefabSounds[5]);
				obj.tag = "Untagged";
			}else if(obj.tag == "Player"){
				obj.SendMessage("hurt");
			}else if(obj.tag == "Gem"){
				// GetInt returns 0 for a missing key, so the first gem stores 10.
				PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") + 10);
				obj.tag = "Untagged";
				Settings.spawn(Settings.prefabSounds[5]);
			}
		}
	}

	/// <summary>
	/// A value of 1 means pressed. A places a keg only while Settings reports the current square
	/// empty; B tries a kick.
	/// </summary>
	void checkButtons(){
		if(Settings.controller != null){

		if(Settings.controller.A == 1 && Settings.checkIfSpaceEmpty(transform.position)){
			placeKeg ();
		}

		if(Settings.controller.B == 1){
			kickKeg();
		}
		}
	}

	/// <summary>
	/// Scans every child of tempDir using 2D cells. A keg in the faced cell, or in the character's
	/// own cell, has its square unblocked and is sent moving in the facing direction.
	/// </summary>
	void kickKeg(){

		Vector3 targetPos = transform.position + desiredLookDirection;

		foreach (Transform t in Settings.initializedMap.tempDir){
			if(t.tag == "Keg" && Settings.snapToGrid(targetPos, Settings.gridSize) == Settings.snapToGrid(t.position, Settings.gridSize)){

				Settings.unblockSquare(targetPos);
				print ("kick!");
				Settings.spawn(Settings.prefabSounds[4]);

				ExplosionFire exp = t.GetComponent<ExplosionFire>();
				exp.kicked = true;
				exp.kickDirection = desiredLookDirection;
			}else if(t.tag == "Keg" && Settings.snapToGrid(transform.position, Settings.gridSize) == Settings.snapToGrid(t.position, Settings.gridSize)){
				Settings.unblockSquare(transform.position);
				print ("kick!");
				Settings.spawn(Settings.prefabSounds[4]);
				
				ExplosionFire exp = t.GetComponent<ExplosionFire>();
				exp.kicked = true;
				exp.kickDirection = desiredLookDirection;
			}
		}
	}

	void checkKegLimit(){

		if(transform.tag == "Player"){
			// The remaining count is written into the Text on the second child of the KegLimit
			// icon.
			Settings.initializedMap.KegLimit.GetChild(1).GetComponent<Text>().text = kegLimit.ToString();
		}

		if(kegLimit <= 3){
			Settings.initializedMap.KegLimit.GetComponent<Animation>()["IconScale"].wrapMode = WrapMode.Loop;
			Settings.initializedMap.KegLimit.GetComponent<Animation>().Play("IconScale");
		}
	}
	
	void placeKeg(){
		// Both limits must allow the keg: kegDelta below kegTotal limits kegs out at once, and
		// kegLimit limits the total. With kegTotal 1 and one keg already placed, a second is
		// refused.
		if(kegDelta < kegTotal && kegLimit > 0){

			if(Settings.kegLimit && transform.tag == "Player"){
				kegLimit--;
			}


			kegDelta++;
			spawnItem(bombType, Settings.initializedMap.tempDir, transform, true);
		}
	}
	//---------Methods---------
	//---------Retrieve New Position/Rotation---------

	void retrieveNewPosition(){
		// Neighbours are snapped before use: +z is up, -z down, -x left and +x right, matching the
		// facing vectors set below.
		Vector3 newUp = Settings.snapToGrid3D(transform.position + (new Vector3(0, 0, 1)), Settings.gridSize);
		Vector3 newDown = Settings.snapToGrid3D(transform.position + (new Vector3(0, 0, -1)), Settings.gridSize);
		Vector3 newLeft = Settings.snapToGrid3D(transform.position + (new Vector3(-1, 0, 0)), Settings.gridSize);
		Vector3 newRight = Settings.snapToGrid3D(transform.position + (new Vector3(1, 0, 0)), Settings.gridSize);

		bool charging = false;

		if(NPC){
			// -1 means no direction chosen yet. Random.Range(0, 5) yields 0 to 4, and 4 matches no
			// branch below, so that roll stands still.
			int direction = -1;

			if(nearPlayer){
				// The normalized offset equals a unit axis vector only when the player is straight
				// up, down, left or right. On a diagonal no test matches, and a random direction
				// follows.
				Vector2 normal = (Settings.snapToGrid(Settings.playerOne.transform.position, 1) - currentSquare).normalized;

				charge = false;

				if(normal == new Vector2(0, 1)){
					direction = 0;
					charging = true;
					if(transform.tag == "Boss"){
						charge = true;
					}
				}else if(normal == new Vector2(0, -1)){
					direction = 1;
					charging = true;
					if(transform.tag == "Boss"){
						charge = true;
					}
				}else if(normal == new Vector2(-1, 0)){
					direction = 2;
					charging = true;
					if(transform.tag == "Boss"){
						charge = true;
					}
				}else if(normal == new Vector2(1, 0)){
					direction = 3;
					charging = true;
					if(transform.tag == "Boss"){
						charge = true;
					}
				}

				if(direction == -1){
					direction = Random.Range(0, 5);
				}
			}else{
				charge = false;

				direction = Random.Range(0, 5);
			}

			// Only the first branch whose square is free and whose index matches can run. A random
			// walk takes the step 5% of the time per check; a charge always takes it.
			if(playerCheckSpaceAvailability(newUp) && direction == 0){
				if(Random.Range(0f, 1f) <= 0.05f || charging){
					desiredSquare = newUp;
					desiredLookDirection = new Vector3(0, 0, 1);
				}
			}else if(playerCheckSpaceAvailability(newDown) && direction == 1){
				if(Random.Range(0f, 1f) <= 0.05f || charging){
					desiredSquare = newDown;
					desiredLookDirection = new Vector3(0, 0, -1);
				}
			}else if(playerCheckSpaceAvailability(newLeft) && direction == 2){
				if(Random.Range(0f, 1f) <= 0.05f || charging){
					desiredSquare = newLeft;
					desiredLookDirection = new Vector3(-1, 0, 0);
				}
			}else if(playerCheckSpaceAvailability(newRight) && direction == 3){
				if(Random.Range(0f, 1f) <= 0.05f || charging){
					desiredSquare = newRight;
					desiredLookDirection = new Vector3(1, 0, 0);
				}
			}
		}else if(Settings.controller != null && Input.touchCount > 0){
			if(UIJoystick.text != "NA"){
				// Once UIJoystick.delay reaches 0.15 the character steps if the square is free;
				// otherwise it only turns to face that way.
				if(UIJoystick.text == "TopLeft" && playerCheckSpaceAvailability(newUp) && UIJoystick.delay >= 0.15f){
					desiredSquare = newUp;
					desiredLookDirection = new Vector3(0, 0, 1);
				}else if(UIJoystick.text == "TopLeft"){
					desiredLookDirection = new Vector3(0, 0, 1);
				}
				if(UIJoystick.text == "BottomRight" && playerCheckSpaceAvailability(newDown) && UIJoystick.delay >= 0.15f){
					desiredSquare = newDown;
					desiredLookDirection = new Vector3(0, 0, -1);
				}else if(UIJoystick.text == "BottomRight"){
					desiredLookDirection = new Vector3(0, 0, -1);
				}
				
				if(UIJoystick.text == "BottomLeft" && playerCheckSpaceAvailability(newLeft) && UIJoystick.delay >= 0.15f){
					desiredSquare = newLeft;
					desiredLookDirection = new Vector3(-1, 0, 0);
				}else if(UIJoystick.text == "BottomLeft"){
					desiredLookDirection = new Vector3(-1, 0, 0);
				}
				
				if(UIJoystick.text == "TopRight" && playerCheckSpaceAvailability(newRight) && UIJoystick.delay >= 0.15f){
					desiredSquare = newRight;
					desiredLookDirection = new Vector3(1, 0, 0);
				}else if(UIJoystick.text == "TopRight"){
					desiredLookDirection = new Vector3(1, 0, 0);
				}
			}
		}
	}
	//---------Movement---------
	
	void movement(){
		// Speed is base speed, plus 0.25 when charging, plus 0.2 per token; speed 2 with 3 tokens
		// gives 2.6 units per second. MoveTowards does not overshoot, so the exact equality test
		// in Update eventually holds.
		float chargeSpeed = 0;

		if(charge){
			chargeSpeed = 0.25f;
		}

		if(transform.position != desiredSquare){
			moving = true;

			generalSpeed = chargeSpeed + speed + (speedTokens * 0.2f);

			transform.position = Vector3.MoveTowards(transform.position, desiredSquare, Time.deltaTime*generalSpeed);
			
		}else{
			moving = false;
		}
		
		if(desiredLookDirection != Vector3.zero){
			transform.rotation = Quaternion.LookRotation(desiredLookDirection);
		}
	}
	//---------Check Flash---------
	
	void checkFlash(){
		//if invincible
		if(invincible){
			// Every 0.1 seconds flashState flips and the mesh is shown or hidden. When not
			// invincible, the mesh is forced visible.
			flashDelta += Time.deltaTime;

			if(flashDelta >= flashDelay){
			flashDelta = 0;

				if(flashState == 0){
					flashState = 1;
				}else{
					flashState = 0;
				}
				
				if(previousFlashState != flashState){
					previousFlashState = flashState;
					
					if(flashState == 0){
						renderObject.gameObject.SetActive(true);
					}else{
						renderObject.gameObject.SetActive(false);
					}
				}
			}

		}else{
			flashState = 0;
			flashDelta = 0;
			renderObject.gameObject.SetActive(true);
		}
	}
	//---------Slow Parent---------
	
	void slowParent(){
		// The mesh follows the logical position while moving, or always when flying. Its rotation
		// eases toward the logical rotation by ten times the frame time.
		if(fly){
			renderObject.position = transform.position;
		}else if(!destination){
			renderObject.position = transform.position;
		}

			renderObject.rotation = Quaternion.Lerp(renderObject.rotation, transform.rotation, Time.deltaTime * 10);
	}
	//---------Check Invincibility---------
	
	void CheckInvincibility(){
		// Invincibility lasts invincibleDelay, 3 seconds. The checkFlash call after clearing the
		// flag makes the mesh visible again.
		if(invincible){
			
			//while the sprite is blink
			//delay until the first hit to allow time to run away
			
			checkFlash();
			invincibleDelta += Time.deltaTime;

			if(invincibleDelta >= invincibleDelay){
				invincibleDelta = 0;

				invincible = false;
				
				checkFlash();
			}

		}
	}

	//---------Boss Place Keg---------

	void bossPlaceKeg(){
		// The timer keeps growing while the player is away, so a boss places a keg as soon as the
		// player comes near, and then every 2 seconds.
		if(placeKegAuto){
			bossPlaceKegDelta += Time.deltaTime;

			if(bossPlaceKegDelta >= bossPlaceKegDelay  && nearPlayer){
				bossPlaceKegDelta = 0;
				placeKeg ();
			}
		}
	}

	//---------Player Check Space---------
	
	bool playerCheckSpaceAvailability(Vector3 pos){
		// A cell listed in Settings.blocks by its snapped string counts as open only when
		// passThroughWalls is on; any other cell is decided by checkIfSpaceEmpty.
		bool blockFound = false;
		bool vacancy = false;
		
		if(Settings.blocks.Contains(Settings.snapToGrid(pos, Settings.gridSize).ToString())){
			blockFound = true;
		}
		
		if(passThroughWalls){
			if(blockFound){
				vacancy = true;
			}else{
				vacancy = Settings.checkIfSpaceEmpty(pos);
			}
		}else{
			vacancy = Settings.checkIfSpaceEmpty(pos);
		}

		return vacancy;
	}
	//---------Spawn Item---------
	
	void spawnItem(Transform obj, Transform parent, Transform inheriter, bool randomRot){
		// The new object goes on the inheriter's grid cell, two units higher when flying. A keg is
		// then given its owner, fire length and boss flag.
		Transform t;
		t = spawn(obj);
		t.parent = parent;

		if(fly){
			t.position = Settings.snapToGrid3D(inheriter.position + new Vector3(0, 2, 0), Settings.gridSize);
		}else{
			t.position = Settings.snapToGrid3D(inheriter.position, Settings.gridSize);
		}

		if(randomRot){
			t.rotation = Quaternion.Euler(new Vector3(270, 0, Random.Range(0f,360f)));
		}else{
			t.rotation = inheriter.rotation;
		}
		
		if(t.tag == "Keg"){
			t.GetComponent<ExplosionFire>().pc = GetComponent<PlayerController>();
			// flareSize is copied when the keg spawns, so later flare pickups do not change kegs
			// already placed.
			t.GetComponent<ExplosionFire>().fireLength = flareSize;

			if(Settings.currentMap == 0){
				Settings.lastKeg = t.GetComponent<ExplosionFire>();
			}

			if(placeKegAuto){
				t.GetComponent<ExplosionFire>().bossKeg = true;
			}

			Settings.spawn(Settings.prefabSounds[6]);
		}
	}

	void checkKegOnBack(){
		// Called only for the player, from the HUD branch of Update.
		if(kegTotal <= kegDelta){
			kegOnBack.gameObject.SetActive(false);
		}else{
			kegOnBack.gameObject.SetActive(true);
		}
	}

	Transform spawn(Transform prefab){
		return Instantiate(prefab) as Transform;
	}
}
