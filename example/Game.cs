// Plays the host's part that Unity would, on the stubs/ stand-in: builds the objects each scene would
// hold, runs the frames, delivers the keyboard, the trigger contacts and the animation events.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using static System.FormattableString;

public class Game
{
    /// <summary>
    /// Build hands the same codes to the player's Run, Jump and Attack fields, so the keys Frame
    /// holds are the ones the controller reads.
    /// </summary>
    private static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        ["run"] = KeyCode.LeftShift,
        ["jump"] = KeyCode.Space,
        ["attack"] = KeyCode.E
    };
    private static Game current;

    public PlayerController Player;
    public Interactables Crate;
    public Society Society;
    private GameObject endCamera;
    private Dictionary<string, (GameObject target, Collider2D other)> contacts;
    private readonly HashSet<string> touching = new HashSet<string>();
    private int frame;

    static Game()
    {
        // Runs once per process, so one handler serves every Game and always builds into the last
        // one constructed; every LoadScene, including a reload on death or from the ending,
        // rebuilds through Build.
        SceneManager.sceneLoaded += scene => current.Build(scene.buildIndex);
    }

    public Game()
    {
        current = this;
        // No key is held before the first frame.
        Input.SetKeys();
        // SetKeys moves held into heldBefore, so a single call would leave an earlier Game's keys
        // in heldBefore and report them as released on the first frame.
        Input.SetKeys();
        SceneManager.LoadScene(0);
    }

    public PlayerState State => (PlayerState)Player.GetComponent<Animator>().GetInteger("State");

    public string Frame(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Input.SetAxis("Horizontal", words.Contains("left") ? -1.0f : words.Contains("right") ? 1.0f : 0.0f);
        // A word gives GetKeyDown only on its first frame, since each call turns the previous
        // frame's keys into heldBefore.
        Input.SetKeys(Keys.Where(key => words.Contains(key.Key)).Select(key => key.Value).ToArray());
        // The ending's closing clip, or the death clip once the player is dying, fires its event this frame.
        (GameObject target, string method) clipEvent = endCamera != null ? (endCamera, "EndGame")
            : Player != null && State == PlayerState.Die ? (Player.gameObject, "death") : default;

        // Sent before Simulate, so velocities and impulses set in FixedUpdate move the bodies in
        // this same step.
        Send("FixedUpdate");
        float y = Player?.transform.position.y ?? 0.0f;
        Physics2D.Simulate(Time.deltaTime);
        float rise = Player?.Body.velocity.y ?? 0.0f;
        // Ground acts only on a falling player: standing still, gravity gives vy = -9.81 × 0.02 ≈
        // -0.196, which is cleared and the pre-step height put back. Without a Player, rise is 0
        // and neither case holds.
        if (words.Contains("ground") && rise < 0.0f || words.Contains("ceiling") && rise > 0.0f)
        {
            // The ground stops the player sinking, and a low ceiling stops them rising.
            Player.Body.velocity = new Vector2(Player.Body.velocity.x, 0.0f);
            Player.transform.position = new Vector2(Player.transform.position.x, y);
        }
        // A trigger message can load a scene whose Build replaces contacts; the loop keeps the old
        // dictionary and stops once it sees the switch, sending nothing more to the dropped
        // scene's objects.
        Dictionary<string, (GameObject target, Collider2D other)> scene = contacts;
        foreach (var (name, (target, other)) in scene)
        {
            if (contacts != scene)
            {
                break;
            }
            bool held = words.Contains(name);
            // Add is true only if the word was not yet touching and Remove only if it was, so
            // Enter fires on a word's first frame and Exit on the first frame without it.
            if (held ? touching.Add(name) : touching.Remove(name))
            {
                target.SendMessage(held ? "OnTriggerEnter2D" : "OnTriggerExit2D", other);
            }
        }
        Send("Update");
        // The event was chosen before the updates, so death fires it no sooner than the frame
        // after State turns Die.
        clipEvent.target?.SendMessage(clipEvent.method);
        frame++;
        return Report();
    }

    private string Report()
    {
        string head = $"{frame} scene {SceneManager.GetActiveScene().buildIndex}";
        // The ending scene has no player, so its line is just the count and the scene.
        if (Player == null)
        {
            return head;
        }
        return Invariant($"{head} {State} {Player.altState} pos {(Vector2)Player.transform.position} vel {Player.Body.velocity} facing {(Player.facingRight ? "right" : "left")} footsteps {(Player.GetComponent<AudioSource>().isPlaying ? "on" : "off")} crate {(Vector2)Crate.transform.position} society {Society.transform.position.x:F2}");
    }

    private static void Send(string message)
    {
        // The array is taken before the pass, so objects a handler creates get the message only
        // from the next frame.
        foreach (GameObject gameObject in GameObject.FindObjectsOfType<GameObject>())
        {
            gameObject.SendMessage(message);
        }
    }

    private void Build(int buildIndex)
    {
        // Cleared so that a word still held across a load sends Enter again to the new scene's
        // objects.
        touching.Clear();
        contacts = new Dictionary<string, (GameObject, Collider2D)>();
        Player = null;
        endCamera = null;
        if (buildIndex == 1)
        {
            endCamera = new GameObject("End Camera");
            endCamera.AddComponent<EndCamera>();
            return;
        }
        GameObject player = new GameObject("Player") { tag = "Player" };
        Collider2D playerCollider = player.AddComponent<Collider2D>();
        Player = player.AddComponent<PlayerController>();
        // Names must match fields of PlayerController; Speed holds walk 4 then run 7, as the
        // tests' velocities show.
        Set(Player, ("Body", player.AddComponent<Rigidbody2D>()), ("AnimationController", player.AddComponent<Animator>()),
            ("Audio", player.AddComponent<AudioSource>()), ("Speed", new[] { 4.0f, 7.0f }), ("JumpTimerMax", 0.1f),
            ("CoyoteTimerMax", 0.1f), ("JumpH", 2.0f), ("MaxJumpVel", 10.0f), ("AxisName", "Horizontal"),
            ("Run", Keys["run"]), ("Jump", Keys["jump"]), ("Attack", Keys["attack"]));
        GameObject feet = Place("Feet", 0.0f, -0.5f, player.transform);
        Set(feet.AddComponent<GroundCheck>(), ("Player", Player));
        GameObject reach = Place("Reach", 0.5f, 0.0f, player.transform);
        Set(reach.AddComponent<InteractBox>(), ("Player", Player));

        GameObject ground = Place("Ground", 0.0f, -1.0f, null, "Ground");
        contacts["ground"] = (feet, ground.AddComponent<Collider2D>());

        GameObject crate = Place("Crate", 3.0f, 0.0f);
        Crate = crate.AddComponent<Interactables>();
        Set(Crate, ("Position", Place("Crate Marker", 3.0f, 2.0f)));
        contacts["crate"] = (reach, Place("Crate Collider", 3.0f, 0.0f, crate.transform, "Interactable").AddComponent<Collider2D>());

        GameObject thorns = Place("Thorns", 6.0f, 0.0f);
        Set(thorns.AddComponent<Hitbox>(), ("Power", 10.0f));
        // Here the hazard receives the message and the player's collider is the other, the reverse
        // of feet and reach.
        contacts["thorns"] = (thorns, playerCollider);

        GameObject society = Place("Society", -10.0f, 0.0f);
        Society = society.AddComponent<Society>();
        Set(Society, ("Speed", 1.5f), ("RB", society.AddComponent<Rigidbody2D>()));
        Set(society.AddComponent<Hitbox>(), ("die", true));
        contacts["society"] = (society, playerCollider);

        GameObject goal = Place("Goal", 20.0f, 0.0f);
        goal.AddComponent<Ending>();
        contacts["goal"] = (goal, playerCollider);
    }

    private static GameObject Place(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector2(x, y);
        gameObject.transform.parent = parent;
        return gameObject;
    }

    /// <summary>
    /// Sets serialized fields, as the scene would.
    /// </summary>
    private static void Set(Component component, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            // A name that is not found gives null and throws here, and the boxed value must be of
            // the field's type, hence the float literals.
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
    }
}
