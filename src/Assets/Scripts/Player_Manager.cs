/*
 * Moves the player from axis input on physics steps, throws bones on Space under a cooldown, and
 * chooses one of eight facing animations from the movement angle. Enemy and arrow triggers lower
 * health. Zero health, or a call from GameManager, runs PlayerDeath, which clears canMove and
 * canAttack. A throw sets attacking, which holds the facing animation until it ends, while death
 * stops both movement and attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player_Manager : MonoBehaviour
{
    private bool canMove;

    public float movementSpeed = 1f;
    public float boneSpeed = 1f;
    [SerializeField]
    private float attackRate = 2f;
    [SerializeField]
    private int _playerHealth = 100;
    public GameObject bone;
    public GameObject Player;
    public bool canAttack;

    private GameObject boneClone;
    private float nextAttack;
    private Rigidbody2D playerRigidbody;
    private UI_Manager _UI_Manager;
    [SerializeField]
    private bool _playerInvulnerable = false;
    public bool isDead = false;
    public bool IsDead
    {
        get { return isDead; }
        set { isDead = value; }
    }

    private Animator animator;
    /// <summary>
    /// Both arrays run counterclockwise from north, in the same index order that DirectionToIndex
    /// returns.
    /// </summary>
    public static readonly string[] staticDirections = { "Static N", "Static NW", "Static W", "Static SW", "Static S", "Static SE", "Static E", "Static NE" };
    public static readonly string[] runDirections = { "Run N", "Run NW", "Run W", "Run SW", "Run S", "Run SE", "Run E", "Run NE" };
    private int lastDirection = 0;
    bool attacking = false;
    private SpriteRenderer spriteRenderer;

    void Awake()
    {
        canMove = true;
        canAttack = true;
        _UI_Manager = GameObject.Find("UI_Manager").GetComponent<UI_Manager>();
        playerRigidbody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        transform.position = new Vector3(-2.5f, -1f, 0f);
        canMove = true;
        attacking = false;
        // FreeplayMode makes the player immune to damage and EndlessMode does not; any other scene
        // keeps the inspector value.
        string sceneName = SceneManager.GetActiveScene().name;
        if (sceneName == "FreeplayMode")
        {
            _playerInvulnerable = true;
        }
        else if (sceneName == "EndlessMode")
        {
            _playerInvulnerable = false;
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // The cooldown is used up only when an attack actually starts, so with attackRate at
            // 2, throws are at least 2 s apart.
            if (Time.time > nextAttack)
            {
                if (canAttack)
                {
                    nextAttack = Time.time + attackRate;
                    StartCoroutine(ThrowAttack());
                }
            }
        }

        // Death is detected here rather than in PlayerLoseHealth, and isDead makes it run only
        // once.
        if (_playerHealth <= 0 && !isDead)
        {
            PlayerDeath();
        }

        int newSortingOrder = (int)(transform.position.y * 100);
        spriteRenderer.sortingOrder = -newSortingOrder;
    }
    private void FixedUpdate() // optimized for physics
    {
        if (canMove == true)
        {
            Vector2 position = playerRigidbody.position;
            float x = Input.GetAxis("Horizontal");
            float y = Input.GetAxis("Vertical");

            // Clamping keeps diagonal input from being faster: (1, 1) becomes about (0.707, 0.707)
            // before it is scaled by movementSpeed.
            Vector2 movement = Vector2.ClampMagnitude(new Vector2(x, y), 1) * movementSpeed;
            Vector2 newPosition = position + movement * Time.fixedDeltaTime;
            SetDirection(movement);
            playerRigidbody.MovePosition(newPosition);
        }
        else
        {
            SetDirection(Vector2.zero);
        }
    }
    public void PlayerStopMove()
    {
        canMove = false;
    }
    public void Fire()
    {
        boneClone = Instantiate(bone, Player.transform.position + new Vector3(0.2f, 0.2f, 0f), Quaternion.identity);
        // Sends the bone up-right along (1, 0.5), the reverse of the enemies' walking direction,
        // with boneSpeed as its x speed.
        boneClone.GetComponent<Rigidbody2D>().velocity = new Vector3(boneSpeed, (boneSpeed / 2), 0);
    }
    public void StopAttack()
    {
        canAttack = false;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Enemy_Graverobber(Clone)")
        {
            PlayerLoseHealth(20);
        }
        if (other.name == "Enemy_Raider(Clone)")
        {
            PlayerLoseHealth(30);
        }
        if (other.name == "Enemy_Archer_Arrow(Clone)")
        {
            // Arrows are destroyed on hit, while graverobbers and raiders stay.
            PlayerLoseHealth(30);
            Destroy(other.gameObject);
        }
    }
    public void PlayerLoseHealth(int healthLost)
    {
        // Starting from 100, four raider hits give 70, 40, 10, then -20, and later hits are
        // ignored because health is no longer positive; the UI receives negative deltas such as
        // -30.
        if (_playerHealth > 0 && !_playerInvulnerable)
        {
            _playerHealth -= healthLost;
            _UI_Manager.PlayerHealthUpdate(-1 * healthLost);
        }
    }
    public void PlayerDeath()
    {
        isDead = true;
        PlayerStopMove();
        StopAttack();
        animator.Play("Player_Death");
    }
    public void SetDirection(Vector2 direction)
    {
        string[] directionArray = null;

        // During a throw or after death the current clip is left alone, so the throwing and death
        // animations are not overwritten.
        if (canMove == true && attacking == false)
        {
            if (direction.magnitude < 0.01f)
            {
                directionArray = staticDirections;
            }
            else
            {
                directionArray = runDirections;
                lastDirection = DirectionToIndex(direction, directionArray.Length);
            }
            animator.Play(directionArray[lastDirection]);
        }
    }
    public static int DirectionToIndex(Vector2 dir, int sliceCount)
    {
        Vector2 normDir = dir.normalized;
        float step = 360f / sliceCount;
        float halfStep = step / 2;
        // SignedAngle is positive counterclockwise. Adding half a slice centers each slice on its
        // direction, and the wrap keeps the angle within 0 to 360. With 8 slices, left gives 90 +
        // 22.5 = 112.5, which is index 2 (W), and right gives -90 + 22.5, wrapped to 292.5, which
        // is index 6 (E).
        float angle = Vector2.SignedAngle(Vector2.up, normDir);
        angle += halfStep;
        if (angle < 0)
        {
            angle += 360;
        }
        float stepCount = angle / step;
        return Mathf.FloorToInt(stepCount);
    }
    public static int[] AnimatorStringArrayToHashArray(string[] animationArray)
    {
        int[] hashArray = new int[animationArray.Length];

        for(int i=0; i< animationArray.Length; i++)
        {
            hashArray[i] = Animator.StringToHash(animationArray[i]);
            
        }

        return hashArray;
    }
    public IEnumerator ThrowAttack()
    {
        // While attacking is set, SetDirection leaves the throwing clip playing; the bone spawns
        // 0.3 s in and the flag clears at 0.5 s.
        attacking = true;
        animator.Play("Player_Throwing");
        yield return new WaitForSeconds(0.3f);

        Fire();

        yield return new WaitForSeconds(0.2f);
        attacking = false;
    }
}
