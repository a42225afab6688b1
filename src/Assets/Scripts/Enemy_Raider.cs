/*
 * Runs one raider enemy with the same fade-in, diagonal walk, defense attacks and damage rules as
 * the knight, but with a death sequence instead of instant removal. Death sets isDead, and every
 * trigger and collision handler checks it first. A dying raider therefore ignores hits, defenses
 * and borders while it plays "die" and fades out. Damage, contact with the player and reaching the
 * graveyard border all lead to Death, and only the end of PhaseOut destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Enemy_Raider : MonoBehaviour
{
    [SerializeField]
    private bool isAttacking;
    private float nextAttack;
    
    public float _speedModifier = 1f;
    [SerializeField]
    private float _speed = 0.2f;
    [SerializeField]
    private int _health = 100;
    [SerializeField]
    private int _boneDamage = 25;
    [SerializeField]
    private int _batDamage = 20;
    [SerializeField]
    private int _ghostDamage = 20;
    [SerializeField]
    private float attackRate = 0.5f;
    [SerializeField]
    private int _attackDamage = 20;
    [SerializeField]
    private int _pointsOnDeath = 20;

    private Animator animator;
    private bool canMove = true;
    private GameManager _gameManager;
    private Rigidbody2D thisRigidbody;
    private UI_Manager _UI_Manager;
    private bool isReturning;
    private float opacity;

    [SerializeField]
    private Color colorWhenHaunted = Color.white;
    [SerializeField]
    private Color colorWhenDamaged = Color.white;

    /// <summary>
    /// Public and also reachable through IsDead, so other objects can read or set it; setting it
    /// true turns off all of this raider's trigger and collision handling.
    /// </summary>
    public bool isDead = false;
    public bool IsDead
    {
        get { return isDead; }
        set { isDead = value; }
    }
    private Renderer thisRenderer;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
        _gameManager = GameObject.Find("Game_Manager").GetComponent<GameManager>();
        _UI_Manager = GameObject.Find("UI_Manager").GetComponent<UI_Manager>();
        thisRenderer = GetComponent<Renderer>();
        // Starts transparent, and hits are ignored until PhaseIn raises opacity to 1.
        thisRenderer.material.color = new Color(1f, 1f, 1f, 0f);

        StartCoroutine(PhaseIn());
    }

    // Update is called once per frame
    void Update()
    {
        // Skipped once Death clears canMove, so the -500 order set there stays in place.
        if (canMove)
        {
            int newSortingOrder = (int)(transform.position.y * 100);
            thisRenderer.sortingOrder = -newSortingOrder;
        }
        if (canMove && !isReturning)
        {
            transform.Translate(new Vector3(-1, -0.5f, 0) * _speed * _speedModifier * Time.deltaTime);
        }
        if (canMove && isReturning)
        {
            transform.Translate(new Vector3(1, 0.5f, 0) * _speed * _speedModifier * Time.deltaTime);
        }
    }
    IEnumerator PhaseIn()
    {
        opacity = 0;
        while (opacity < 1)
        {
            yield return new WaitForSeconds(.25f);
            // About ten quarter-second steps of 0.1 alpha reach full opacity in roughly 2.5
            // seconds.
            opacity = opacity + 0.1f;
            thisRenderer.material.color = new Color(1f, 1f, 1f, opacity);
        }
    }
    private void TakeDamage(int damageTaken, Collider2D other)
    {
        StartCoroutine(Damaged());
        _health -= damageTaken;

        if (_health <= 0)
        {
            // A bone kill earns full points and other killers earn a quarter: 20 / 4 = 5 with the
            // defaults.
            if (other.name == "Bone_Thrown(Clone)")
            {
                _UI_Manager.AddScore(_pointsOnDeath);
            }
            else
            {
                _UI_Manager.AddScore(_pointsOnDeath / 4);
            }
            Death();
        }
    }
    IEnumerator Damaged()
    {
        thisRenderer.material.color = colorWhenDamaged;
        yield return new WaitForSeconds(.25f);
        // A ghost sets the haunted tint and the 0.75 modifier just after this starts, so the flash
        // ends on the haunted tint.
        if (_speedModifier == 1)
        {
            thisRenderer.material.color = Color.white;
        }
        else
        {
            thisRenderer.material.color = colorWhenHaunted;
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Hits are ignored both while the raider fades in and after it dies.
        if (!isDead && opacity >= 1)
        {
            if (other.name == "Bone_Thrown(Clone)")
            {
                Destroy(other.gameObject);
                TakeDamage(_boneDamage, other);
            }
            else if (other.name == "Defense_Bat(Clone)")
            {
                Destroy(other.gameObject);
                TakeDamage(_batDamage, other);
            }
            else if (other.name == "Defense_Ghost(Clone)")
            {
                Destroy(other.gameObject);
                TakeDamage(_ghostDamage, other);
                // The slow only applies from the unslowed value, so the modifier stays at 0.75
                // however many ghosts hit.
                if (_speedModifier == 1)
                {
                    thisRenderer.material.color = colorWhenHaunted;
                    _speedModifier = _speedModifier * 0.75f;
                }
            }
            else if (other.tag == "Player")
            {
                // Touching the player kills the raider without adding score.
                Death();
            }
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (!isDead)
        {
            if (other.name == "Defense_Batcave(Clone)")
            {
                isAttacking = true;
                canMove = false;

                // With attackRate at 0.5 the raider lands at most two hits per second; because
                // nextAttack starts at zero, the first hit is immediate.
                if (Time.time > nextAttack)
                {
                    other.GetComponent<Defense_Batcave>().TakeDamage(_attackDamage);
                    nextAttack = Time.time + attackRate;
                }
            }
            else if (other.name == "Defense_Tombstone(Clone)")
            {
                isAttacking = true;
                canMove = false;

                if (Time.time > nextAttack)
                {
                    other.GetComponent<Defense_Tombstone>().TakeDamage(_attackDamage);
                    nextAttack = Time.time + attackRate;
                }
            }
            else if (other.name == "Defense_Wall(Clone)")
            {
                isAttacking = true;
                canMove = false;

                if (Time.time > nextAttack)
                {
                    other.GetComponent<Defense_Wall>().TakeDamage(_attackDamage);
                    nextAttack = Time.time + attackRate;
                }
            }
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (!isDead)
        {
            if (other.name == "Defense_Batcave(Clone)")
            {
                canMove = true;
            }
            else if (other.name == "Defense_Tombstone(Clone)")
            {
                canMove = true;
            }
            else if (other.name == "Defense_Wall(Clone)")
            {
                canMove = true;
            }
        }
    }
    void OnCollisionEnter2D(Collision2D other)
    {
        if (!isDead)
        {
            if (other.collider.name == "Tilemap - Graveyard Border")
            {
                // IntruderEnter runs once, because Death sets isDead and the guard above then
                // blocks any further border contact during the fade.
                _UI_Manager.IntruderEnter();
                Death();
            }
            else if (other.collider.name == "Tilemap - Grass Border")
            {
                if (isReturning)
                {
                    thisRigidbody.velocity = Vector3.zero;
                    canMove = false;
                    _gameManager.GameOver();
                }
            }
        }
    }
    public void Death()
    {
        isDead = true; // Stops collision
        canMove = false;
        // Puts the corpse behind other sprites; Update stops resetting the order because canMove
        // is now false.
        GetComponent<SpriteRenderer>().sortingOrder = -500;
        animator.SetTrigger("die");
        StartCoroutine(PhaseOut());
    }
    IEnumerator PhaseOut()
    {
        // Waits 1.5 s for the death animation, then removes 0.05 alpha every quarter second, about
        // 20 steps or 5 s, before destroying the object.
        yield return new WaitForSeconds(1.5f);
        opacity = 1;
        while (opacity > 0)
        {
            yield return new WaitForSeconds(.25f);
            opacity = opacity - 0.05f;
            thisRenderer.material.color = new Color(1f, 1f, 1f, opacity);
        }
        Destroy(gameObject);
    }
}
