/*
 * Plays back a recorded camera path. Start builds a two-level parent chain above the camera. play
 * decodes a recording from a TextAsset in Settings.cameraAnimations with pickle.loads; each
 * keyframe holds two rotations, a position and a time. Each Update, playback steps to the next
 * keyframe once its time is reached. Between keyframes it interpolates the outer parent's rotation
 * and position and the inner parent's rotation. After the last keyframe, stop clears the
 * recording, and with loop set, Update restarts the same ID.
 */
using System.Collections;
using UnityEngine;
using EVDARIA;

public class CameraAnimation : MonoBehaviour {

	public bool playOnStart;

	// Use this for initialization
	void Start ()
	{
		fs = GetComponent<FadeScreen>();
		cb = GetComponent<CinematicBars>();
		createParents();

		if (playOnStart)
		{
			play(Settings.currentMap);
		}
	}

    /// <summary>
    /// Each entry is a list of the first rotation, the second rotation, the position and the time
    /// in seconds.
    /// </summary>
    private ArrayList recording = new ArrayList();
    private float playback_delay;
    public float playback_speed = 1;
	private int frame;
    private float total_time;

	private CinematicBars cb;
	private FadeScreen fs;

	private Transform parent_parent;
	private Transform parent;

	private void createParents()
	{

		// The camera stays at the origin under parent, which sits under parent_parent; playback
		// moves only the two parents.
		parent_parent = new GameObject().transform;
		parent = new GameObject().transform;

		parent_parent.name = "Cinematic Camera Root";
		parent.name = "Cinematic Camera Parent";

		transform.position = Vector3.zero;
		transform.rotation = Quaternion.Euler(Vector3.zero);

		transform.parent = parent;
		parent.parent = parent_parent;
	}

	float overallRecordTime;
	float startTime;
	Quaternion targetRot1;
	Quaternion targetRot2;
	Vector3 targetPosition;

	Quaternion previousTargetRot1;
	Quaternion previousTargetRot2;
	Vector3 previousTargetPosition;

	float overallOffset;
	float previousTime;
	public bool loop = true;

	float blend;
	
	// Update is called once per frame
	void Update()
	{

        // frame is -1 while stopped and the recording is empty before the first play, and nothing
        // is interpolated then.
        if (frame != -1 && recording.Count > 0)
        {
			playback();
        }

        if (loop)
        {
            if (frame == -1)
            {
                play(cameraAnimationID);
            }
        }
	}

    public int cameraAnimationID;
    public void play(int ID)
    {
        cameraAnimationID = ID;
        TextAsset cameraAnimationAsset = Settings.cameraAnimations[cameraAnimationID];
        startTime = Time.time;
        recording = (ArrayList)pickle.loads(System.Convert.ToBase64String(cameraAnimationAsset.bytes))["Data"];
        frame = 0;
        // total_time is the last keyframe's time scaled by playback_speed; a last time of 12 with
        // playback_speed 2 gives 6 s.
        total_time = (float)((ArrayList)recording[recording.Count - 1])[3] / playback_speed;
    }

    void playback()
    {
        // Once the current target keyframe is within 2 seconds of the end, playback sets
        // CinematicControl.state to 2 and clears FadeScreen.fadeIn.
        if (total_time-overallOffset < 2 && recording.Count > 0)
        {
            CinematicControl.state = 2;
            FadeScreen.fadeIn = false;
        }

		// Frame 0 is taken at once and sets the previous and target poses to the first keyframe,
		// so playback starts from that pose.
		if (Time.time - startTime >= overallOffset || frame == 0)
		{
            if (frame == 0)
            {
                ArrayList firstQuat1 = (ArrayList)((ArrayList) recording[frame])[0];
                ArrayList firstQuat2 = (ArrayList)((ArrayList) recording[frame])[1];
                ArrayList firstPos = (ArrayList)((ArrayList)recording[frame])[2];

				targetRot1 = new Quaternion((float) firstQuat1[0],(float) firstQuat1[1],(float) firstQuat1[2],(float) firstQuat1[3]);
				targetRot2 = new Quaternion((float) firstQuat2[0],(float) firstQuat2[1],(float) firstQuat2[2],(float) firstQuat2[3]);
				targetPosition = new Vector3((float) firstPos[0],(float) firstPos[1],(float) firstPos[2]);

				overallOffset = (float) ((ArrayList)recording[frame])[3] / playback_speed;

				previousTargetRot1 = targetRot1;
				previousTargetRot2 = targetRot2;
				previousTargetPosition = targetPosition;
				previousTime = 0;
                
            }else if (frame < recording.Count)
            {
                ArrayList quat1 = (ArrayList)((ArrayList) recording[frame])[0];
                ArrayList quat2 = (ArrayList)((ArrayList) recording[frame])[1];
                ArrayList Pos = (ArrayList)((ArrayList)recording[frame])[2];

				targetRot1 = new Quaternion((float) quat1[0],(float) quat1[1],(float) quat1[2],(float) quat1[3]);
				targetRot2 = new Quaternion((float) quat2[0],(float) quat2[1],(float) quat2[2],(float) quat2[3]);
				targetPosition = new Vector3((float) Pos[0],(float) Pos[1],(float) Pos[2]);

				overallOffset = (float) ((ArrayList)recording[frame])[3] / playback_speed;

				// The previous keyframe becomes the start of the span being interpolated.
				quat1 = (ArrayList)((ArrayList) recording[frame-1])[0];
				quat2 = (ArrayList)((ArrayList) recording[frame-1])[1];
				Pos = (ArrayList)((ArrayList) recording[frame-1])[2];

				previousTargetRot1 = new Quaternion((float) quat1[0],(float) quat1[1],(float) quat1[2],(float) quat1[3]);
				previousTargetRot2 = new Quaternion((float) quat2[0],(float) quat2[1],(float) quat2[2],(float) quat2[3]);
				previousTargetPosition = new Vector3((float) Pos[0],(float) Pos[1],(float) Pos[2]);
				previousTime = (float) ((ArrayList)recording[frame-1])[3] / playback_speed;
			} else
            {
                // stop sets frame to -1, so frame is not incremented and Update stops calling
                // playback.
                print("Done Playback");
                stop();
            }

            if (frame != -1)
            {
                frame++;
            }
		}

		// With previousTime 1, overallOffset 3 and 2 s elapsed, blend is 0.5. Lerp clamps blend to
		// the range 0 to 1.
		blend = (Time.time-startTime-previousTime) / (overallOffset-previousTime);

		transform.parent.parent.rotation = Quaternion.Lerp(previousTargetRot1,targetRot1,blend);
		transform.parent.rotation = Quaternion.Lerp(previousTargetRot2,targetRot2,blend);
		transform.parent.parent.position = Vector3.Lerp(previousTargetPosition,targetPosition,blend);
	}

    /// <summary>
    /// Clearing recording also keeps Update from calling playback until play loads again.
    /// </summary>
    public void stop()
    {
        frame = -1;
        recording = new ArrayList();
    }
}
