// Does Unity's part for one level: builds the scene that Unity's scene file and inspector would
// hold, from the game's real classes with blank placeholder assets, plays its frames, gives the
// input and calls OnTriggerStay where a collider meets a character.
using System;
using System.Collections;
using System.Collections.Generic;
using EVDARIA;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Level {
	/// <summary>
	/// Seconds per simulated frame; play rounds a duration to whole frames of this length, so 0.2 s
	/// gives 10 frames.
	/// </summary>
	public const float frameTime = 0.02f;

	public PlayerController player;
	public PlayerController enemy;
	public PlayerController boss;
	public Map map;
	public Controller controller;
	public BossDoor door;
	public BossControl bossControl;
	public CameraAnimation cinematicCamera;
	public PauseMenu pauseMenu;
	public PurchaseWindowControl buyTime;
	public PurchaseWorldDialogue purchaseWorld;
	public ShopControl shop;
	public PlayMusic music;

	/// <summary>
	/// Inactive root over every prefab, so the frame loop never runs their behaviours; Instantiate
	/// clones them with no parent, so the clones do run.
	/// </summary>
	GameObject assets;
	/// <summary>
	/// Colliders that play tests for contact: the characters' and those made by put. Destroyed ones
	/// stay listed and are skipped by the truthiness check in play.
	/// </summary>
	List<Collider> colliders = new List<Collider>();
	/// <summary>
	/// UIJoystick compares the touch with its own position, which is set to this point; touch
	/// places fingers 50 pixels off it.
	/// </summary>
	Vector3 joystickCenter = new Vector3(100, 100, 0);

	/// <summary>
	/// Resets the static fields the game keeps across levels before building, since statics outlive
	/// any earlier Level in the same process; NewScene also empties PlayerPrefs, clears touches and
	/// reseeds Random with 1, so runs repeat exactly.
	/// </summary>
	public Level() {
		Engine.NewScene();
		Settings.blocks.Clear();
		Settings.score = 0;
		Settings.currentMap = 0;
		Settings.currentCharacter = 0;
		Settings.kegLimit = false;
		Settings.lastKeg = null;
		PlayerController.pcTable.Clear();
		PlayerController.characterStaticSpotID = 0;
		PlayerController.movementIsEnabled = true;
		TimeLimit.delta = 0;
		TimeLimit.timeLimit = 300;
		UIJoystick.text = "NA";
		UIJoystick.delay = 0;
		MessageBox.answer = 0;
		FadeScreen.fadeIn = false;
		CinematicControl.state = 0;

		// Assets: prefabs live under an inactive root, so only their clones run.
		assets = make("Assets", null);
		assets.SetActive(false);
		Settings.music = clips(10);
		Settings.sounds = clips(8);
		Settings.strikeSFX = clips(1);
		Settings.dieSFX = clips(1);
		Settings.hurtSFX = clips(1);
		Settings.prefabSounds = new Transform[8];
		for (int i = 0; i < 8; i++) {
			Settings.prefabSounds[i] = make("Sound" + i, assets.transform, typeof(AudioSource)).transform;
		}
		Transform dwarf = mesh("Dwarf", typeof(Animator));
		Transform bone = dwarf;
		// Each bone is made the child of the one before, giving
		// Dwarf/Dwarf-Armature/Hips/Spine/Chest/Keg.
		foreach (string boneName in new[] { "Dwarf-Armature", "Hips", "Spine", "Chest", "Keg" }) {
			bone = make(boneName, bone).transform;
		}
		Settings.characters = new[] { dwarf };
		Settings.enemyCharacters = new[] { mesh("Goblin", typeof(Animation)) };
		Settings.bossCharacters = new[] { mesh("Snake", typeof(Animation)) };
		Settings.messageBox = make("MessageBox", assets.transform, typeof(RectTransform), typeof(MessageBox)).transform;
		Settings.cameraAnimations = new TextAsset[25];
		// Only slots 0 and 24 get recordings, of 8 and 10 seconds; the other 23 stay null.
		Settings.cameraAnimations[0] = recording(8);
		Settings.cameraAnimations[24] = recording(10);
		Transform kegPrefab = make("Keg", assets.transform, typeof(ExplosionFire)).transform;
		kegPrefab.tag = "Keg";

		// Cameras: the cinematic one waits, inactive, for the boss door.
		Settings.mainCamera = make("Main Camera", null).transform;
		// The object starts inactive, so its behaviours get neither Start nor Update until
		// something activates it.
		GameObject cinematic = make("Cinematic Camera", null, typeof(CameraAnimation), typeof(CinematicBars), typeof(FadeScreen));
		cinematic.GetComponent<CinematicBars>().enabled = false;
		cinematic.GetComponent<FadeScreen>().enabled = false;
		cinematic.SetActive(false);
		Settings.cinematicCamera = cinematic.transform;
		cinematicCamera = cinematic.GetComponent<CameraAnimation>();
		music = make("Music", null, typeof(PlayMusic)).GetComponent<PlayMusic>();

		// The GUI: HUD, controls and menus.
		Transform gui = make("GUI", null).transform;
		Settings.gui = gui;
		GameObject hud = make("HUD", gui, typeof(UIController), typeof(TimeLimit));
		GameObject pad = make("Controller", gui, typeof(Controller));
		controller = pad.GetComponent<Controller>();
		controller.buttonA = make("A", pad.transform, typeof(Button), typeof(ButtonController)).GetComponent<ButtonController>();
		controller.buttonB = make("B", pad.transform, typeof(Button), typeof(ButtonController)).GetComponent<ButtonController>();
		make("Joystick", pad.transform, typeof(UIJoystick)).transform.position = joystickCenter;
		GameObject endMenu = make("EndMenu", gui);
		foreach (string buttonName in new[] { "Next Level", "Complete", "Leave Area", "Try Again", "CharacterSelect" }) {
			make(buttonName, endMenu.transform, typeof(Button));
		}
		endMenu.SetActive(false);
		GameObject kegLimit = make("KegLimit", gui, typeof(Animation));
		make("Icon", kegLimit.transform, typeof(Image));
		make("Count", kegLimit.transform, typeof(Text));
		// These panels start inactive and stay out of the frame loop until shown.
		shop = hidden("Shop", gui, typeof(ShopControl)).GetComponent<ShopControl>();
		buyTime = hidden("BuyTime", gui, typeof(PurchaseWindowControl)).GetComponent<PurchaseWindowControl>();
		purchaseWorld = hidden("PurchaseWorld", gui, typeof(PurchaseWorldDialogue)).GetComponent<PurchaseWorldDialogue>();
		pauseMenu = hidden("PauseMenu", gui, typeof(PauseMenu)).GetComponent<PauseMenu>();
		foreach (string buttonName in new[] { "Leave Area", "Change Character", "Quit", "Restart", "Resume" }) {
			make(buttonName, pauseMenu.transform, typeof(Button));
		}
		pauseMenu.pauseMenu = pauseMenu.transform;
		pauseMenu.uiController = hud.transform;
		pauseMenu.controller = pad.transform;
		GameObject meter = make("BossMeter", gui);
		// The boss meter's bar is handed to BossControl as its health bar below.
		Transform bar = make("Bar", meter.transform, typeof(Image)).transform;

		// The map.
		map = make("Map", null, typeof(Map)).GetComponent<Map>();
		map.characterMeshes = make("Characters", map.transform).transform;
		map.tempDir = make("Temp", map.transform).transform;
		// BossControl sits on bossDir, and the boss is made as its child.
		map.bossDir = make("BossDir", map.transform, typeof(BossControl)).transform;
		map.shop = shop.transform;
		map.controller = pad.transform;
		map.uiController = hud.transform;
		map.endMenu = endMenu.transform;
		map.buyTime = buyTime.transform;
		map.KegLimit = kegLimit.transform;
		bossControl = map.bossDir.GetComponent<BossControl>();
		bossControl.healthBar = bar;
		// Game scripts reach the map, HUD and controller through these Settings fields.
		Settings.initializedMap = map;
		Settings.uic = hud.GetComponent<UIController>();
		Settings.controller = controller;

		// Walls: one beside the player, a pen around the enemy, a corridor from the boss to the door.
		foreach (Vector3 wall in new[] { new Vector3(-1, 0, 0),
				new Vector3(5, 0, 6), new Vector3(7, 0, 6), new Vector3(6, 0, 5), new Vector3(6, 0, 7),
				new Vector3(-1, 0, -4), new Vector3(1, 0, -4), new Vector3(0, 0, -5), new Vector3(-1, 0, -3), new Vector3(1, 0, -3) }) {
			// blockSquare stores the snapped (x, z) square as a string key, so (6,0,5) blocks the
			// square (6, 5). The enemy's start (6,6) is walled on all four sides; the boss at
			// (0,-4) is open only toward (0,-3).
			Settings.blockSquare(wall);
		}

		// The characters.
		player = character("Player", "Player", Vector3.zero, null);
		player.bombType = kegPrefab;
		enemy = character("Enemy", "Enemy", new Vector3(6, 0, 6), null);
		boss = character("Boss", "Boss", new Vector3(0, 0, -4), map.bossDir);
		boss.bombType = kegPrefab;
		// Counts the two NPCs made above, the enemy and the boss.
		Settings.enemies = 2;

		// The boss door: its block, and the button in front of it.
		door = make("BossDoor", null, typeof(BossDoor)).GetComponent<BossDoor>();
		door.animationObject = make("DoorMesh", door.transform, typeof(Animation)).transform;
		door.blockObject = make("DoorBlock", door.transform).transform;
		door.blockObject.position = new Vector3(0, 0, -2);
		door.button = make("DoorButton", door.transform).transform;
		// The button's square lies between the player at (0,0,0) and the door block at (0,0,-2).
		door.button.position = new Vector3(0, 0, -1);
		door.sfx = new AudioClip();
		// Read after the boss is placed, so it holds (0,0,-4).
		door.startPosition = boss.transform.position;
	}

	// Plays frames for the given seconds, with the trigger contacts after each frame.
	public void play(float seconds) {
		int frames = (int)Math.Round(seconds / frameTime);
		for (int i = 0; i < frames; i++) {
			Engine.Frame(frameTime);
			// Contacts are checked after the frame's updates, so positions are the moved ones.
			foreach (PlayerController character in new[] { player, enemy, boss }) {
				// Skips a character that is null, destroyed or inactive.
				if (!character || !character.gameObject.activeInHierarchy) {
					continue;
				}
				// Iterates a copy, so the list may change while messages are sent.
				foreach (Collider collider in colliders.ToArray()) {
					// A contact is any other collider within 0.5 units, sent every frame while it
					// lasts; a token at (0,0,1) meets the player at (0,0,0.6), 0.4 away.
					if (collider && collider.gameObject.activeInHierarchy && collider.gameObject != character.gameObject
							&& Vector3.Distance(collider.transform.position, character.transform.position) < 0.5f) {
						character.SendMessage("OnTriggerStay", collider);
					}
				}
			}
		}
	}

	// A finger on the joystick's quadrant: "TopLeft", "TopRight", "BottomLeft" or "BottomRight".
	public void touch(string quadrant) {
		// Any name not ending in Left counts as right, any not starting with Top as bottom.
		// TopLeft puts the finger at (50, 150), above and left of (100, 100).
		float dx = quadrant.EndsWith("Left") ? -50 : 50;
		float dy = quadrant.StartsWith("Top") ? 50 : -50;
		// The finger replaces any earlier one and stays until release.
		Input.touches.Clear();
		Input.touches.Add(new Touch { position = new Vector2(joystickCenter.x + dx, joystickCenter.y + dy) });
	}

	/// <summary>
	/// With no touch, UIJoystick reads NA on the next frame.
	/// </summary>
	public void release() {
		Input.touches.Clear();
	}

	// Presses an on-screen button (A or B) for the given seconds.
	public void press(ButtonController button, float seconds) {
		// The pointer enters before the played frames and leaves after them, so the press spans
		// exactly those frames.
		button.OnPointerEnter(new PointerEventData());
		play(seconds);
		button.OnPointerExit(new PointerEventData());
	}

	// An object with a trigger collider (a token, fire, ...) on a square.
	public Collider put(string tag, Vector3 square) {
		// The argument is both name and tag; the position is used as given, not snapped.
		GameObject thing = make(tag, null, typeof(BoxCollider));
		thing.tag = tag;
		thing.transform.position = square;
		colliders.Add(thing.GetComponent<Collider>());
		return thing.GetComponent<Collider>();
	}

	public static Vector2 square(PlayerController character) {
		// With gridSize 1, (0.4, 0, 3.6) gives (0, 4).
		return Settings.snapToGrid(character.transform.position, Settings.gridSize);
	}

	PlayerController character(string name, string tag, Vector3 position, Transform parent) {
		GameObject body = make(name, parent, typeof(Renderer), typeof(BoxCollider), typeof(PlayerController));
		body.tag = tag;
		body.transform.position = position;
		colliders.Add(body.GetComponent<Collider>());
		PlayerController pc = body.GetComponent<PlayerController>();
		// Any tag other than Player makes an NPC.
		pc.NPC = tag != "Player";
		pc.animationList = new[] { "idle", "walk", "die", "attack" };
		return pc;
	}

	Transform mesh(string name, Type animation) {
		// A model prefab under the inactive root, with the given animation component and an Aura
		// child.
		Transform body = make(name, assets.transform, animation).transform;
		make("Aura", body);
		return body;
	}

	GameObject make(string name, Transform parent, params Type[] types) {
		GameObject made = new GameObject(name, types);
		// A null parent leaves the object at the scene's root.
		made.transform.SetParent(parent);
		return made;
	}

	GameObject hidden(string name, Transform parent, params Type[] types) {
		GameObject made = make(name, parent, types);
		made.SetActive(false);
		return made;
	}

	static AudioClip[] clips(int count) {
		AudioClip[] made = new AudioClip[count];
		for (int i = 0; i < count; i++) {
			// Blank clips named clip0 up to clip(count-1).
			made[i] = new AudioClip { name = "clip" + i };
		}
		return made;
	}

	// A camera recording as the game stores it: pickled {"Data": [[rotation1, rotation2, position,
	// time], ...]}. The root moves 1 unit in x and turns 10 degrees a second; the parent looks down.
	static TextAsset recording(float length) {
		ArrayList records = new ArrayList();
		// Three records, at 0, half and full length: for 8 s, times 0, 4 and 8, root yaw 0, 40 and
		// 80 degrees, position x 0, 4 and 8.
		foreach (float time in new[] { 0, length / 2, length }) {
			records.Add(new ArrayList { quaternion(Quaternion.Euler(new Vector3(0, time * 10, 0))),
				quaternion(Quaternion.Euler(new Vector3(30, 0, 0))), new ArrayList { time, 5f, -10f }, time });
		}
		Hashtable data = new Hashtable { { "Data", records } };
		// pickle.dumps gives Base64 text here, which is decoded into the asset's bytes.
		return new TextAsset { bytes = Convert.FromBase64String(pickle.dumps(data)) };
	}

	static ArrayList quaternion(Quaternion q) {
		// Components in x, y, z, w order.
		return new ArrayList { q.x, q.y, q.z, q.w };
	}
}
