using UnityEngine;
using System.Collections;

/// <summary>
/// Player controller.
/// 
/// Manages all available states of the player and calls animations and sfx.
/// </summary>
public class PlayerController : MonoBehaviour
{
    //Variables
    /** Ground check positon. */
    public Transform                groundCheck;
    /** Dead check position. */
    public Transform                deadCheck;
    /** Level Manager. */
    public LevelManager             levelManager;
    /** Jump force. */
    private float                   jumpForce = 15;
    /** If the player has dashed. */
    private bool                    hasDashed;
    /** If the player is dashing. */
    private bool                    isDashing;
    /** If the player is grounded. */
    private bool                    grounded;
    /** If the player is jumping. */
    private bool                    isJumping;
    /** The transform. */
    private Transform               t;
    /** Rigidbody 2D. */
    private Rigidbody2D             r;
    /** Animator. */
    private Animator                animator;

    /// <summary>
    /// Animation status of the player.
    /// </summary>
    enum AnimationStatus{
        Run,
        Jump,
        Fall,
        Dash,
        Die
    }

    /// <summary>
    /// Awake this instance.
    /// 
    /// Gets transform, rigidbody 2d and animator for the first time.
    /// </summary>
    void Awake()
    {
        t = GetComponent<Transform> ();
        r = GetComponent<Rigidbody2D> ();
        animator = GetComponent<Animator> ();
    }

    /// <summary>
    /// Checks the ground.
    /// 
    /// On the ground checks speed and is the player dashed, if grounded and has dashed is grounded and has not dashed,
    /// for animations.
    /// 
    /// If isted for dash animation set animation speed, which could be paused else check ground is the player touches the ground and it is a
    /// barrier, going to Die animation then.
    /// </summary>
    public void CheckGround()
    {
        // check if the player is grounded
        if (!isDashing)
        {
            // While dashing, grounded keeps its last value. The line from the body to groundCheck
            // hits only the Ground layer. Outside a dash, the animator runs at speed / 10, so 1 at
            // 10 and 3 at 30.
            grounded = Physics2D.Linecast (t.position, groundCheck.position, 1 << LayerMask.NameToLayer ("Ground"));
            
            // feed in isGrounded for animation
            animator.SetBool("Grounded", grounded);
            
            // sync animation to game speed
            animator.speed = levelManager.GetSpeed() / 10;
            
            // reset hasDashed
            if (hasDashed && grounded)
                hasDashed = false;

            // if not grounded, setst fall animation
            if (!grounded && !isJumping)
                UpdateAnimation(AnimationStatus.Fall);
        }
        else
        {
            // The dash plays at normal rate, however fast the level scrolls.
            animator.speed = 1;
        }
        
        // This runs even mid-dash. Any Ground on the line to deadCheck ends the run.
        if (Physics2D.Linecast (t.position, deadCheck.position, 1 << LayerMask.NameToLayer ("Ground")))
        {
            Die ();
        }
    }

    /// <summary>
    /// Die this instance.
    /// 
    /// Called from CheckGround.
    /// Stops all coroutines, if dashing sets is isKinematic to false.
    /// Triggers die animation and calls GameManger GameOver.
    /// </summary>
    private void Die ()
    {
        // This also stops Dashing before it can restore physics, so Die restores it itself.
        StopAllCoroutines ();
        if (isDashing)
            r.isKinematic = false;
        isDashing = false;
        animator.SetTrigger ("Die");
        
        GameManager.instance.GameOver ();
        // The death animation plays at normal rate, not the scroll-scaled rate.
        animator.speed = 1;
    }

    /// <summary>
    /// Dash this instance.
    /// 
    /// If the player is not dashing and has not dashed, sets dashing and dashed as true.
    /// Calls the Dash animation and starts Dashing coroutine.
    /// </summary>
    public void Dash ()
    {
        // Only one dash is allowed per airtime. hasDashed is cleared only when CheckGround sees
        // the player grounded outside a dash.
        if(!isDashing && !hasDashed)
        {  
            isDashing = true;
            hasDashed = true;
            UpdateAnimation(AnimationStatus.Dash);
            StartCoroutine(Dashing());
        }    
    }   

    /// <summary>
    /// Jump this instance.
    /// 
    /// If the player is grounded pushes the player up and calls jump animation.
    /// </summary>
    public void Jump()
    {
        // grounded is the value from the last CheckGround, so jumping mid-dash uses the state from
        // before the dash.
        if(grounded)
        {
            // An impulse adds 15 to the current momentum rather than setting the velocity.
            r.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
            UpdateAnimation(AnimationStatus.Jump);
        }
    }

    /// <summary>
    /// Updates the animation.
    /// 
    /// Starts animation based on the status send in. 
    /// </summary>
    /// <param name="status">Status.</param>
    void UpdateAnimation(AnimationStatus status)
    {
        switch(status)
        {
		case AnimationStatus.Jump:
			animator.SetTrigger ("Jump");
			StartCoroutine (Jumping ());
			break;
		case AnimationStatus.Fall:
			animator.SetTrigger ("Fall");
			break;
		case AnimationStatus.Dash:
			animator.SetTrigger ("Dash");
			// This tells the animator whether the dash began on the ground.
			animator.SetBool ("DashToRun", grounded);
			break;
		case AnimationStatus.Die:
			animator.SetTrigger ("Die");
			break;
		case AnimationStatus.Run:
			break;
        }
    }

    /// <summary>
    /// Dashing this instance.
    /// 
    /// On starting moves all animations to normal speed.
    /// Sets rigidbody to kinematic, after 0.6 seconds back to non kinematic.
    /// Sets bool isDashing to false and resets the animation speed to the players speed.
    /// </summary>
    /// <returns>The dashing.</returns>
    IEnumerator Dashing()
    {        
        // The speed is saved before it is forced to 1, so the scroll-scaled rate returns after the
        // dash.
        float oldspeed = animator.speed;
        animator.speed = 1;

        // While kinematic, gravity and forces don't act, so the player holds height for the 0.6
        // seconds of the dash.
        r.isKinematic = true;
        yield return new WaitForSeconds (0.6f);
        r.isKinematic = false;
        isDashing = false;
        animator.speed = oldspeed;
    }

    /// <summary>
    /// Jumping this instance.
    /// 
    /// Sets isJumping animation to true.
    /// Until the velocity of the player is lower than -0.2, waits for next frame.
    /// 
    /// This makes the slow animation possible.
    /// </summary>
    /// <returns>The jumping.</returns>
    IEnumerator Jumping()
    {
        animator.SetBool("isJumping", true);
        isJumping = true;
        // The loop is checked once per frame until the player falls faster than 0.2 downward.
        while (r.velocity.y > -0.2f) 
        {
            yield return null;
        }
        
		// After an air dash the fall trigger is skipped.
		if (!hasDashed)
		{
			UpdateAnimation (AnimationStatus.Fall);
		}
        
        animator.SetBool("isJumping", false);
        isJumping = false;
}

    /// <summary>
    /// Raises the trigger enter2 d event.
    /// 
    /// If the player hits a box, if dashing calls boxes explode, which gets its own sfx play and calls dash bonus in gamemanager.
    /// Else calls start slowdown in levelmanager, end dash bonus in game manager, and lets the box fall down.
    /// </summary>
    /// <param name="col">Col.</param>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Box")
        {
            BoxController box = col.gameObject.GetComponent<BoxController>();
            // Dashing breaks the box for a bonus. Otherwise the hit costs speed and ends the
            // bonus.
            if (isDashing)
            {
                box.Explode ();
                SoundManager.instance.PlayFx ("boxbreak");
                GameManager.instance.AddDashBonus ();
            }
            else
            {
                levelManager.SlowDown ();
                GameManager.instance.EndDashBonus ();
                box.FallDown ();
            }
        }
    }
    }
