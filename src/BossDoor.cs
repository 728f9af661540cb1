using UnityEngine;

/// <summary>
/// Boss door sequence. State 0 waits on the button, 1 holds for the 2 s door opening, 2 holds the
/// 10 s cutscene, 3 waits 2 s before returning control, and 4 is done.
/// </summary>
public class BossDoor : MonoBehaviour
{

    public PlayerController pc; //Player controller for player 1

    public Transform animationObject; //Contains the open and close animation for the door
    public Transform blockObject; //Represents the door through the map grid

    public float delay; // Represents the delay before something happens - geared for deltatime
    public float delta; // Represents the cache management of deltatime

    public Transform cameraAnimation; // The camera animation object containing a unique camera animation for the boss door
    public int cameraAnimationID = 24; // The ID/slot for the camera animation to play

    public string idle_animation = "appair00"; // The animation for the boss to play after the camera animation

    public Vector3 startPosition = new Vector3(15, 0, -17); // Represents the position for which the boss alerts itself
    public Vector3 startAngle = new Vector3(0,-90,0); // Represents the angle for which the boss alerts itself

    private int state; // Represents the state of the (de)activation of the door
    private bool opened; // Represents whether the door is open or not

    public AudioClip sfx; // The snake sound ID that plays during the boss alerting itself

    public Transform button; // Represents the button that triggers the door to open once it has been stepped on
    private AudioSource audioSource;  // Represents the audiosource on the door to audibly play sounds

    public void playSFX(AudioClip audio)
    {
        audioSource.clip = audio;
        audioSource.Play();
    }
    void Start ()
    {
        audioSource = GetComponent<AudioSource>();
        if (!audioSource)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        // The door's grid square stays blocked until the cutscene starts in state 1.
        Settings.blockSquare(blockObject.position);
	}
	
	void Update ()
	{

	    // playerOne is looked up every frame until it is found, since it may not exist at Start.
	    if (!pc && Settings.playerOne)
	    {
	        pc = Settings.playerOne.GetComponent<PlayerController>();
	    }
		if (pc)
		{
		    if (state == 0)
		    {
                // The player must stand within 0.1 units of the button. The opened flag and
                // leaving state 0 both prevent a second trigger.
                if (Vector3.Distance(button.position, Settings.playerOne.position) <= 0.1f && !opened)
                {
                    // One key is consumed when the door triggers.
                    pc.keys--;
                    state = 1; // Goes to the auto animation aspect of the boss door
                    animationObject.GetComponent<Animation>().Play("Door_Open");
                    playSFX(Settings.sounds[3]);
                    delay = 2;
                    delta = 0;
                    FadeScreen.fadeIn = false;
                    Settings.musicTrans.GetComponent<PlayMusic>().ChangeSong(0);

                    // Disabling AnimationControl leaves the last Speed value in the Animator, so
                    // Speed is forced to 0 below to stop the walk loop.
                    Settings.playerOne.GetComponent<AnimationControl>().enabled = false;
                    Settings.playerOne.GetComponent<PlayerController>().enabled = false;
                    Settings.playerOne.GetComponent<PlayerController>().renderObject.GetComponent<Animator>().SetFloat("Speed", 0);
                }
		    }
		}

        if (state == 1)
        {
            // delta accumulates frame time, and once it passes delay the stage advances and delta
            // resets.
            delta += Time.deltaTime;
            if (delta > delay)
            {
                delta = 0;
                FadeScreen.fadeIn = true;
                // This is the length of state 2, the cutscene hold.
                delay = 10;
                Settings.cinematicCamera.root.gameObject.SetActive(true);
                Settings.mainCamera.root.gameObject.SetActive(false);
                Settings.cinematicCamera.GetComponent<CinematicBars>().enabled = true;
                Settings.cinematicCamera.GetComponent<FadeScreen>().enabled = true;
                Settings.cinematicCamera.GetComponent<CinematicBars>().cinematicOn = true;
                Settings.gui.gameObject.SetActive(false);
                CameraAnimation cameraAnimationControl = Settings.cinematicCamera.GetComponent<CameraAnimation>();

                Transform boss = Settings.initializedMap.bossDir.GetChild(0);
                PlayerController bossPc = boss.GetComponent<PlayerController>();
                playSFX(sfx);
                // Tells BossControl to activate the boss health meter.
                Settings.initializedMap.bossDir.GetComponent<BossControl>().state = 1;
                Transform bossModel = bossPc.renderObject;
                bossModel.position = startPosition; // Puts the boss in a scary position for effect
                bossModel.rotation = Quaternion.Euler(startAngle);
                boss.gameObject.SetActive(false);
                bossModel.GetComponent<Animation>()[idle_animation].speed = 0.5f; // Makes the idle animation for the boss scarier
                bossModel.GetComponent<Animation>().Play(idle_animation); // Plays an idle animation for a scarier effect
                // Disabled so its per-frame Tick does not replace the idle clip started above.
                // State 3 re-enables it.
                boss.GetComponent<AnimationControl>().enabled = false;

                // With loop off, CameraAnimation stops at the end of the recording instead of
                // restarting.
                cameraAnimationControl.loop = false;
                cameraAnimationControl.cameraAnimationID = cameraAnimationID;
                cameraAnimationControl.play(cameraAnimationID);
                opened = true;
                Settings.unblockSquare(blockObject.position);
                state++;
            }
        }

	    if (state == 2)
	    {
            // fadeIn is set again every frame here, because CameraAnimation.playback clears it
            // during its last 2 seconds.
            FadeScreen.fadeIn = true;
	        delta += Time.deltaTime;
            if (delta > delay)
            {
                delta = 0;
                // This is the length of state 3, before control returns to the player.
                delay = 2;
                state++;
                FadeScreen.fadeIn = false;
            }
	    }

	    if (state == 3)
	    {
	        delta += Time.deltaTime;
            if (delta > delay)
            {
                delta = 0;
                FadeScreen.fadeIn = true;
                    // Swaps back to the main camera and GUI, reversing the setup done in state 1.
                    Settings.cinematicCamera.root.gameObject.SetActive(false);
                    Settings.mainCamera.root.gameObject.SetActive(true);
                    Settings.cinematicCamera.GetComponent<CinematicBars>().cinematicOn = false;
                    Settings.gui.gameObject.SetActive(true);
                state++;
                Transform boss = Settings.initializedMap.bossDir.GetChild(0);
                boss.gameObject.SetActive(true);
                boss.GetComponent<AnimationControl>().enabled = true;
                Settings.playerOne.GetComponent<AnimationControl>().enabled = true;
                Settings.playerOne.GetComponent<PlayerController>().enabled = true;

            }
        }
	}
}
