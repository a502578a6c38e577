/*
 * Drives a fresh Game with the same one-line-per-frame input the example reads, then checks the
 * reported line or the objects behind it. Each Play builds a new Game, which reloads scene 0, so
 * the frame under test is numbered one more than the lines played. Every frame is one 0.02 s step,
 * so expected numbers follow from speed × 0.02 and gravity's 9.81 × 0.02 ≈ 0.196 a frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// Each test drives the example's game with input lines as a user types them: one line a frame.
public class GameTests
{
    private static Game Play(params string[] lines)
    {
        Game game = new Game();
        foreach (string line in lines)
        {
            game.Frame(line);
        }
        return game;
    }

    private static string[] Repeat(string line, int count) => Enumerable.Repeat(line, count).ToArray();

    [Fact]
    public void WalkingMovesAtWalkSpeedAndFlipsFacing()
    {
        Game game = Play("ground", "right ground");
        // Only one step at walk speed shows by frame 3: 4 × 0.02 = 0.08; society is at -10 + 3 ×
        // 1.5 × 0.02 = -9.91.
        Assert.Equal("3 scene 0 Base Normal pos (0.08, 0.00) vel (4.00, 0.00) facing right footsteps on crate (3.00, 0.00) society -9.91", game.Frame("right ground"));
        game.Frame("left ground");
        Assert.Contains("pos (0.08, 0.00) vel (-4.00, 0.00) facing left", game.Frame("left ground"));
        // Facing is reported through facingRight; turning leaves localScale.x at 1.
        Assert.Equal(1.0f, game.Player.transform.localScale.x);
    }

    [Fact]
    public void RunningHoldsRunSpeedUntilRunIsReleased()
    {
        Game game = Play("ground", "right run ground");
        // One step at run speed gives 7 × 0.02 = 0.14; releasing run drops the state at once and
        // the speed a frame later.
        Assert.Contains("Running Normal pos (0.14, 0.00) vel (7.00, 0.00)", game.Frame("right run ground"));
        Assert.Contains("Base Normal", game.Frame("right ground"));
        Assert.Contains("vel (4.00, 0.00)", game.Frame("right ground"));
    }

    [Fact]
    public void JumpImpulseRepeatsUntilMaxJumpVelThenGravityTakesOver()
    {
        Game game = Play(["ground", "ground jump", .. Repeat("jump", 4)]);
        // Frame 7: each held jump frame raises vy by about 1.80 net of gravity, as 10.82 − 9.02
        // shows.
        Assert.Contains("Jumping Normal pos (0.00, 0.54) vel (0.00, 9.02)", game.Frame("jump"));
        Assert.Contains("vel (0.00, 10.82)", game.Frame("jump"));
        // Once vy is past MaxJumpVel 10, only gravity acts, taking about 0.2 a frame.
        Assert.Contains("vel (0.00, 10.63)", game.Frame("jump"));
    }

    [Fact]
    public void ReleasingJumpHalvesUpwardSpeedOnlyWhileRising()
    {
        Game game = Play(["ground", "ground jump", .. Repeat("jump", 4)]);
        // Releasing while rising at 9.02 halves it to 4.51.
        Assert.Contains("vel (0.00, 4.51)", game.Frame(""));
        game = Play(["ground", "ground jump", .. Repeat("jump", 65)]);
        Assert.Contains("vel (0.00, -0.95)", game.Frame(""));
        game = Play("ground", "ground jump", "jump ceiling", "jump ceiling", "ceiling");
        // The ceiling held vy at 0 through the release, so one step of gravity shows: about -0.20.
        Assert.Contains("vel (0.00, -0.20)", game.Frame(""));
    }

    [Fact]
    public void JumpInTheFrameOfSteppingOffUsesCoyoteTime()
    {
        // Frame 3 drops ground, so the feet get OnTriggerExit2D in the same frame the jump is
        // pressed.
        Assert.True(Play("ground", "right ground", "right jump", "right").Player.Body.velocity.y > 0.0f);
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(8, false)]
    public void JumpPressedInTheAirFiresOnLandingWhileBuffered(int framesBeforeLanding, bool jumps)
    {
        // Jump is pressed at frame 4 and ground returns at frame 4 + framesBeforeLanding: 2 frames
        // is 0.04 s, inside JumpTimerMax 0.1 s; 8 frames is 0.16 s, past it.
        Game game = Play(["ground", "", "", "jump", .. Repeat("", framesBeforeLanding - 1), "ground", "ground"]);
        Assert.Equal(jumps, game.Player.Body.velocity.y > 0.0f);
    }

    [Fact]
    public void RunningJumpLeavesAtOnceAtWalkSpeedWithoutFootsteps()
    {
        Game game = Play("ground", "right run ground", "right run ground");
        Assert.Contains("Jumping Normal pos (0.28, 0.00) vel (7.00, 0.00) facing right footsteps off", game.Frame("right run ground jump"));
        // In the air the x speed falls to walk speed 4, and vy shows one net jump frame, 1.80.
        Assert.Contains("vel (4.00, 1.80)", game.Frame("right run jump"));
    }

    [Fact]
    public void FallingOffALedgeIsAirborneUntilLanding()
    {
        Game game = Play("ground", "right ground", "right");
        Assert.Contains("Jumping Normal", game.Frame("right"));
        Assert.Contains("Base Normal", game.Frame("right ground"));
        Assert.Contains("vel (4.00, 0.00)", game.Frame("right ground"));
        game = Play("ground", "right run ground", "right run", "right", "right ground");
        Assert.Contains("vel (4.00, 0.00)", game.Frame("right ground"));
    }

    [Fact]
    public void FootstepsPlayOnlyWhileMovingOnTheGround()
    {
        Game game = Play("ground");
        Assert.Contains("footsteps on", game.Frame("left ground"));
        Assert.Contains("footsteps off", game.Frame("ground"));
        game.Frame("left ground");
        game.Frame("left");
        Assert.Contains("footsteps off", game.Frame("left"));
    }

    [Fact]
    public void AttackMovesTheCrateInReachToItsMarkerAndNothingElse()
    {
        Assert.Contains("crate (3.00, 0.00)", Play("ground").Frame("ground attack"));
        Assert.Contains("crate (3.00, 0.00)", Play("ground crate", "ground").Frame("ground attack"));
        Assert.Contains("crate (3.00, 2.00)", Play("ground crate").Frame("ground crate attack"));
    }

    [Fact]
    public void ThornsKnockBackAndTakeControlForPainTimerMax()
    {
        Game game = Play(["ground", "right ground", "right ground thorns", .. Repeat("right ground", 35)]);
        // Thorns touched in frame 3; Damage still shows at frame 39, with x velocity -6, and
        // Normal from frame 40.
        Assert.Contains("Base Damage", game.Frame("right ground"));
        Assert.Equal(-6.0f, game.Player.Body.velocity.x);
        Assert.Contains("Base Normal", game.Frame("right ground"));
        Assert.Contains("vel (4.00, 0.00)", game.Frame("right ground"));
    }

    [Fact]
    public void SocietyMovesAtItsSpeed()
    {
        // Ten frames at 0.03 each take society from -10 to -9.70.
        Assert.EndsWith("society -9.70", Play(Repeat("", 9)).Frame(""));
    }

    [Fact]
    public void SocietyKillsFreezesThenTheLevelReloads()
    {
        Game game = Play("ground", "right ground", "right ground society");
        PlayerController dead = game.Player;
        Assert.Equal(PlayerState.Die, game.State);
        Assert.Equal(RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation, dead.Body.constraints);
        // The death event fires at the end of frame 4, and the reloaded scene puts a new player at
        // the origin.
        Assert.Contains("4 scene 0 Base Normal pos (0.00, 0.00)", game.Frame("right ground"));
        Assert.NotSame(dead, game.Player);
    }

    [Fact]
    public void GoalLoadsTheEndingWhichReturnsToTheLevel()
    {
        Game game = Play("ground");
        // The goal contact loads scene 1 within frame 2, so its report has no player; in frame 3,
        // EndGame brings scene 0 back.
        Assert.Equal("2 scene 1", game.Frame("ground goal"));
        Assert.Contains("3 scene 0 Base Normal pos (0.00, 0.00)", game.Frame("ground goal"));
    }

    [Fact]
    public void ContactsWithTheWrongTagDoNothing()
    {
        Game game = Play("ground crate");
        Collider2D[] colliders = GameObject.FindObjectsOfType<Collider2D>();
        Collider2D ground = colliders.Single(c => c.CompareTag("Ground"));
        Collider2D player = colliders.Single(c => c.CompareTag("Player"));
        // Messages go directly with the wrong colliders: ground to each hazard and the goal, and
        // the player's exit to the feet and reach; none of the checks below changes.
        foreach (Component hit in GameObject.FindObjectsOfType<Hitbox>().Concat<Component>(GameObject.FindObjectsOfType<Ending>()))
        {
            hit.gameObject.SendMessage("OnTriggerEnter2D", ground);
        }
        foreach (Component check in GameObject.FindObjectsOfType<GroundCheck>().Concat<Component>(GameObject.FindObjectsOfType<InteractBox>()))
        {
            check.gameObject.SendMessage("OnTriggerExit2D", player);
        }
        Assert.Equal(PlayerState.Base, game.State);
        Assert.Equal(AltState.Normal, game.Player.altState);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(game.Player.isGrounded);
        Assert.NotNull(game.Player.CurrentInteractable);
    }
}
