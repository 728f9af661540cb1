using UnityEngine;

/// <summary>
/// Drives the character's animation from its PlayerController, through Animator parameters when the
/// render object has an Animator and through legacy Animation clips named in animationList
/// otherwise.
/// </summary>
public class AnimationControl : MonoBehaviour
{
	private string animation_name = "Idle";

	private Animator animator; // Used for animator component of character

    private Animation animation; //Used for legacy animation types

    public int previousState = -1;
    public float speed = 1;

    public string[] animationList;

    public PlayerController pc;

    public int state; // Represents the current state of the character
    private float tickrate; // How many seconds are between each tick
    private float delay; // Internal use for ticks; delays each tick for a certain amount of time
    public bool Moving; // Indicates if the character is moving

    public bool animatorComponent;

    void Start ()
    {
        //Gets the player controller, which handles the directionality and changes in the player character's state
        pc = GetComponent<PlayerController>();

        //Gets the animator component associated with the Render object, will be used to play animations for the player character
        animator = pc.renderObject.GetComponent<Animator>();

        //If the animator component exists, play animations for the character using an animator component
        if (animator)
        {
            // This flag picks the path in Tick and PlayAnim. When it stays false, the render
            // object must carry an Animation component.
            animatorComponent = true;
        }

        //Otherwise, get the animation (legacy, anything in Unity that isn't an Animator component) component associated with the character
        else
        {
            animation = pc.renderObject.GetComponent<Animation>();
        }
    }

    void Update()
    {//Should be the controller for animation management
        if (pc)
        {
            float addedSpeed = 0;

            if (pc.charge){addedSpeed = 0.25f;}

            Moving = pc.moving;
            // With charge on and generalSpeed 2, speed is 0.25 + 2/2 = 1.25.
            speed = addedSpeed + pc.generalSpeed/2f;
        }

        Tick();
    }

    void Tick()
    {
        //Check if our state is moving or not
        if (Moving){state = 1;}else{state = 0;}

        // Movement sets state 0 or 1 first, and pc.state 2, 4 or 7 then overrides it. Any other
        // pc.state keeps the movement value.
        if (pc)
        {
            if (pc.state == 2)
            {
                state = 2; //Dying
            }else if (pc.state == 4)
            {
                state = 4; //Combat
            }else if (pc.state == 7)
            {
                state = 7; //Nokamixing
            }
        }

        if (animatorComponent)
        {
            if (state == 0 || state == 7)
            {
                animation_name = "Idle";
                animator.SetFloat ("Speed", 0); // Changes the state of the animator for Idle
            }

            else if (state == 1)
            {
                //Set the animator speed as to engineer player-controlled animation speed
                animator.speed = speed;

                // animator.speed is only changed here, so the other states keep the last walking
                // speed.
                animator.SetFloat ("Speed", speed); // Changes the state of the animator to use forward

            }

            else if (state == 2)
            {
                animator.SetFloat ("Dying", speed); // Changes the state of the animator to dying
            }

            else if (state == 4)
            {
                animator.SetFloat ("Idle-Fight", speed); // Changes the state of the animator to the idle fighting
            }else if (state == 7)
            {
                animation_name = "Idle";
            }
        }

        else
        {
            //Use the animation list in the inspector for legacy components
            //states go in the order: 0 Idle, 1 Walking, 2 Shooting, 3 Melee,
            //4 Stunned, 5 Knockback, 6 Invincibility, 7 DEFAULT STATE - Change this in the inspector
            //This was done to save time rather than set up animation parameters per every class

            //Do idle - assign animation indexes accordingly
            if (state == 0 || state == 7)
            {
                // The legacy path needs at least four entries in animationList, because state 4
                // reads index 3.
                animation_name = animationList[0];
                if (!animatorComponent)
                {
                    // Idle and walk loop on layer 0, and states 2 and 4 use layer 1, so those
                    // clips take precedence over the base loop.
                    animation[animation_name].layer = 0;
                    animation[animation_name].speed = speed*1.5f;
                }
            }

            //Do moving
            else if (state == 1)
            {
                animation_name = animationList[1];
                if (!animatorComponent)
                {
                    animation[animation_name].layer = 0;
                    animation[animation_name].speed = speed*1.5f;
                }
            }

            //Do shooting
            else if (state == 2)
            {
                animation_name = animationList[2];
                if (!animatorComponent)
                {
                    animation[animation_name].wrapMode = WrapMode.Loop;
                    animation[animation_name].layer = 1;
                    // Clip speed is pc.speed plus 0.2 per speed token, so speed 1 with 3 tokens
                    // gives 1.6.
                    animation[animation_name].speed = (pc.speed + pc.speedTokens * 0.2f);
                }
            }
            else if (state == 4)
            {
                animation_name = animationList[3];
                if (!animatorComponent)
                {
                    animation[animation_name].wrapMode = WrapMode.Loop;
                    animation[animation_name].layer = 1;
                    animation[animation_name].speed = (pc.speed + pc.speedTokens * 0.2f);
                }
            }
        }

        if (previousState != state)
        {
            previousState = state;
        }

        if (!animatorComponent)
        {
            // This runs every frame. Cross-fading to a clip that is already playing keeps it
            // playing, so only a change of animation_name starts a 0.1 s blend. StopAll also fades
            // out the layer-1 loops, which would otherwise keep overriding idle and walk.
            animation.CrossFade(animation_name,0.1f,PlayMode.StopAll);
        }
    }

    /// <summary>
    /// On the legacy path anim_speed is ignored and the clip speed comes from the controller. On
    /// the Animator path it is the cross-fade transition duration.
    /// </summary>
    public void PlayAnim(string name,float anim_speed)
    {
        if (!animatorComponent)
        {
            animation[name].layer = 1;
            animation[name].speed = (pc.speed + pc.speedTokens * 0.2f);
            animation[name].wrapMode = WrapMode.Loop;
            animation.Play(name);
        }else
        {
            animator.CrossFade(name, anim_speed);
        }
        
    }
}
