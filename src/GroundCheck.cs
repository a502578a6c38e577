using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    [SerializeField] private PlayerController Player;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Ground"))
        {
            // Landing refills the grace period and ends any jump or run state.
            Player.CoyoteTimer = Player.CoyoteTimerMax;
            Player.ChangeState(PlayerState.Base);
            Player.SpeedIndex = 0;
            Player.isGrounded = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Ground"))
        {
            // Refilled on leaving ground, so a jump is still allowed for CoyoteTimerMax seconds
            // after walking off a ledge.
            Player.CoyoteTimer = Player.CoyoteTimerMax;
            Player.isGrounded = false;
        }
    }
}
