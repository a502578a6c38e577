/*
 * Turns axis and key input into 2D platformer movement through a PlayerState machine. Update reads
 * input, buffers jump presses, runs coyote time and changes states. FixedUpdate sets velocity from
 * the Speed table and adds jump impulses while isJumping is set. A parallel AltState of Damage
 * suspends all physics-step movement until the pain timer expires. Other components write the
 * public grounding, coyote and interactable fields and call ChangeState, Die and TakeDamage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public enum PlayerState
{
    Base,
    Jumping,
    Crouching,
    Running,
    Attacking,
    Die
}
public enum AltState
{
    Normal,
    Damage
}
public class PlayerController : MonoBehaviour
{
    
    /// <summary>
    /// Indexed by SpeedIndex, which is 0 in Base and 1 while Running, so at least two entries are
    /// needed.
    /// </summary>
    [SerializeField] private float[] Speed;
    [SerializeField] public int SpeedIndex;
    
    [SerializeField] private int HP;

    [SerializeField] private float H, V;

    /// <summary>
    /// JumpTimer buffers a press: each press sets it to JumpTimerMax, and it only counts down while
    /// Jumping.
    /// </summary>
    [SerializeField] private float JumpTimer, JumpTimerMax;
    [SerializeField] private float JumpH, MaxJumpVel;

    [SerializeField] private float PainTimer, PainTimerMax = 0.75f;

    /// <summary>
    /// Refilled by ground contact and drained only in the air, so a Base jump still works briefly
    /// after leaving a ledge.
    /// </summary>
    [SerializeField] public float CoyoteTimer, CoyoteTimerMax;

    [SerializeField] public Rigidbody2D Body;

    [SerializeField] private string AxisName;
    [SerializeField] private KeyCode Run, Attack, Jump, Crouch;
   

    [SerializeField] private Animator AnimationController;

    [SerializeField] private PlayerState State;
    [SerializeField] public bool isJumping, isGrounded;


    [SerializeField] public bool facingRight;

    [SerializeField] public Interactables CurrentInteractable;

    [SerializeField] public AltState altState;
    [SerializeField] private AudioSource Audio;


    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        Flip();
        
        H = Input.GetAxis(AxisName);
        if (AnimationController != null)
            AnimationController.SetFloat("Horizontal", Mathf.Abs(H));
            
        // Pain counts down per frame; at zero, FixedUpdate resumes input-driven movement.
        if (altState == AltState.Damage)
        {
            PainTimer -= Time.deltaTime;
            if (PainTimer <= 0.0f)
            {
                altState = AltState.Normal;
            }

        }
        // The press is stored rather than acted on here, so a state branch can consume it later,
        // for example on landing.
        if (Input.GetKeyDown(Jump))
        {
            JumpTimer = JumpTimerMax;
        }
        if (isGrounded == false && CoyoteTimer > 0.0f)
        {
            CoyoteTimer -= Time.deltaTime;
        }
        switch (State)
        {
            case PlayerState.Base:
                if (Input.GetKeyDown(Attack))
                {
                    Interact();
                }
                if (Input.GetKeyDown(Run))
                {
                    this.ChangeState(PlayerState.Running);
                    SpeedIndex = 1;
                }
                // Zeroing both timers makes one press give one jump; the switch to Jumping happens
                // in FixedUpdate once airborne.
                if (JumpTimer > 0.0f)
                {
                    if (CoyoteTimer > 0.0f)
                    {
                        CoyoteTimer = 0.0f;
                        JumpTimer = 0.0f;
                        isJumping = true;
                    }
                }
                if (Mathf.Abs(H) > 0.0f)
                {
                    if (!Audio.isPlaying)
                        Audio.Play();
                }
                else
                {
                    Audio.Stop();
                }
                break;
            case PlayerState.Jumping:
                if (Input.GetKeyDown(Attack))
                {
                    Interact();
                }
                // If the buffered press is still positive on landing, the Base branch jumps at
                // once.
                if (JumpTimer > 0.0f)
                {
                    JumpTimer -= Time.deltaTime;
                        
                }
                // An early release halves upward speed and stops boosting; for example, a rise of
                // 8 becomes 4.
                if (Input.GetKeyUp(Jump))
                {
                    if (Body.velocity.y > 0.0f)
                    {
                        isJumping = false;
                        Body.velocity = new Vector2(Body.velocity.x, Body.velocity.y / 2);
                    }
                    // A jump stopped short by a ceiling has no upward speed to halve, but still ends.
                    else if (isGrounded == false)
                    {
                        isJumping = false;
                    }
                }
                break;
            case PlayerState.Running:
                if (Mathf.Abs(H) > 0.0f)
                {
                    if (!Audio.isPlaying)
                        Audio.Play();
                }
                else
                {
                    Audio.Stop();
                }
                if (Input.GetKeyDown(Attack))
                {
                    Interact();
                }
                if (Input.GetKeyDown(Run))
                {
                    this.ChangeState(PlayerState.Running);
                    SpeedIndex = 1;
                }
                if (Input.GetKeyUp(Run))
                {
                    this.ChangeState(PlayerState.Base);
                    SpeedIndex = 0;
                }
                // Running jumps skip the buffer and coyote checks, and air speed drops back to
                // index 0.
                if (Input.GetKeyDown(Jump))
                {
                    SpeedIndex = 0;
                    CoyoteTimer = 0.0f;
                    JumpTimer = 0.0f;
                    this.ChangeState(PlayerState.Jumping);
                    isJumping = true;
                    Audio.Stop();
                }
                break;
            case PlayerState.Attacking:
                if (Input.GetKeyUp(Run))
                {
                    this.ChangeState(PlayerState.Base);
                    SpeedIndex = 0;
                }
                if (Input.GetKeyDown(Jump))
                {
                    SpeedIndex = 0;
                    CoyoteTimer = 0.0f;
                    JumpTimer = 0.0f;
                    this.ChangeState(PlayerState.Jumping);
                    isJumping = true;
                }
                break;
            case PlayerState.Crouching:
                break;
        }
    }
    private void FixedUpdate()
    {
        // During Damage the body keeps the knockback velocity from TakeDamage, unaffected by
        // input.
        switch (altState)
        {
            case AltState.Normal:
                // Velocity is replaced, not accelerated: H of 0.5 with a speed of 10 gives 5, and
                // vertical speed is kept.
                this.Body.velocity = new Vector2(H * Speed[SpeedIndex], this.Body.velocity.y);
                if (AnimationController != null)
                    AnimationController.SetFloat("Vertical", this.Body.velocity.y);
                
                
                // The impulse repeats every physics step until speed reaches MaxJumpVel or a
                // release clears the flag.
                if (isJumping)
                {

                    Body.AddForce(Vector2.up * JumpH, ForceMode2D.Impulse);
                }
                if (Body.velocity.y >= MaxJumpVel)
                {
                    isJumping = false;
                }
                // Walking off a ledge or being launched moves Base or Running into Jumping.
                if (State == PlayerState.Base || State == PlayerState.Running)
                {
                    if (Mathf.Abs(Body.velocity.y) > 0.0f && isGrounded == false)
                    {
                        this.ChangeState(PlayerState.Jumping);

                        Audio.Stop();
                    }
                }
                break;
        }
        
        
    }
    public void ChangeState(PlayerState state)
    {
        State = state;
        if (AnimationController != null)
            AnimationController.SetInteger("State", (int)state);
    }
    private void Flip()
    {
        // Flips only when nonzero input disagrees with facing; negating x scale mirrors this
        // object and its children.
        if (facingRight != H > 0.0f && H != 0.0f)
        {
            facingRight = !facingRight;
            transform.localScale = new Vector2(transform.localScale.x * -1.0f, transform.localScale.y);
        }
    }

    private void Interact()
    {
        if (CurrentInteractable != null)
        {
            CurrentInteractable.Interact();
        }
    }

    /// <summary>
    /// Die only stops the body and sets the state, while death reloads the current scene.
    /// </summary>
    public void Die()
    {
        this.ChangeState(PlayerState.Die);
        Body.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
    }
    public void death()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    /// <summary>
    /// Knockback always points toward negative x whatever the facing; Power 3 gives an impulse of
    /// (-3, 5).
    /// </summary>
    public void TakeDamage(float Power)
    {
        altState = AltState.Damage;
        PainTimer = PainTimerMax;
        Body.AddForce(new Vector2(-Power,5.0f), ForceMode2D.Impulse);
    }
}
