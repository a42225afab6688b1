/*
 * An archer enemy fades in, walks down and to the left, then stops and shoots arrows on a timer.
 * Hits from bones, bats and ghosts count only once it is fully visible; they lower its health and
 * award score on the kill, and ghosts also slow it. While it overlaps a defense it stops and
 * damages that defense on a cooldown. Death, caused by lost health, the Player or the graveyard
 * border, disables it, plays the die animation and fades it out before it is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Archer : MonoBehaviour
{
    [SerializeField]
    private float _speed = .2f;
    /// <summary>
    /// Multiplies movement speed. A value of 1 means unhaunted, a ghost hit drops it to 0.75 once,
    /// and Damaged reads it to choose the colour to restore.
    /// </summary>
    public float _speedModifier = 1.0f;
    [SerializeField]
    private int _health = 60;
    [SerializeField]
    private float _arrowSpeed = 1f;
    [SerializeField]
    private float _fireRate = 3f;
    [SerializeField]
    private int _boneDamage = 35;
    [SerializeField]
    private int _batDamage = 20;
    [SerializeField]
    private int _ghostDamage = 20;
    [SerializeField]
    private float attackRate = .5f;
    [SerializeField]
    private int _attackDamage = 20;
    [SerializeField]
    private int _pointsOnDeath = 20;
    [SerializeField]
    private bool _firing;
    [SerializeField]
    private bool isAttacking;

    /// <summary>
    /// Cleared when the archer stops to fire, while it attacks a defense, and on death; leaving a
    /// defense sets it back.
    /// </summary>
    private bool canMove = true;

    [SerializeField]
    private Color colorWhenHaunted = Color.white;
    [SerializeField]
    private Color colorWhenDamaged = Color.white;

    private float nextFire;
    private float nextAttack;

    public GameObject arrow;

    private GameObject arrowClone;

    private Animator animator;
    private GameManager _gameManager;
    private Rigidbody2D thisRigidbody;
    private UI_Manager _UI_Manager;

    private bool isReturning;

    float opacity;

    public bool isDead;

    private Renderer thisRenderer;

    public bool IsDead{
        get{return isDead;}
        set{isDead = value;}
    }

    void Awake(){
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        thisRigidbody = GetComponent<Rigidbody2D>();
        _gameManager = GameObject.Find("Game_Manager").GetComponent<GameManager>();
        _UI_Manager = GameObject.Find("UI_Manager").GetComponent<UI_Manager>();
        thisRenderer = GetComponent<Renderer>();
        // Starts fully transparent, and OnTriggerEnter2D ignores hits until PhaseIn has raised
        // opacity to 1.
        thisRenderer.material.color = new Color(1f, 1f, 1f, 0f);
        StartCoroutine(PhaseIn());
    }
    void Update()
    {
        if(!isDead){
            // Draw order follows height only while the archer moves, so once stopped it keeps its
            // last order, and the -500 set by Death is never overwritten.
            if(canMove){
            int newSortingOrder = (int)(this.transform.position.y * 100);
            thisRenderer.sortingOrder = -newSortingOrder;}
            if(canMove && !isReturning){
                // At default speed this moves 0.2 units left and 0.1 down per second, or 0.15 and
                // 0.075 when haunted.
                this.transform.Translate(new Vector3(-1.0f, -0.5f, 0f) * _speed * _speedModifier * Time.deltaTime);
            }
            // Once firing starts, an arrow goes out every _fireRate seconds; nextFire starts at
            // zero, so the first arrow is immediate.
            if(_firing && Time.time >= nextFire){
                nextFire = Time.time + _fireRate;
                FireArrow();
            }
        }
    }

    IEnumerator PhaseIn(){
        opacity = 0.0f;
        // Alpha climbs by 0.1 every quarter second. After a further wait the archer stops walking,
        // switches to the firing animation and starts Fire.
        while(opacity < 1.0f){
            yield return new WaitForSeconds(0.25f);
            opacity += 0.1f;
            thisRenderer.material.color = new Color(1f, 1f, 1f, opacity);
        }
        yield return new WaitForSeconds(0.5f + Random.Range(1.5f,1f));
        canMove = false;
        animator.Play("Archer_Firing");
        StartCoroutine(Fire());
    }

    IEnumerator Fire(){
        // Gives the firing animation 1.85 s before the first arrow.
        yield return new WaitForSeconds(1.85f);
        _firing = true;
    }

    void FireArrow(){
        arrowClone = Instantiate(arrow, this.transform.position + new Vector3(-.1f, .1f, 0f), Quaternion.identity);
        // Arrows fly down and left at half the vertical speed, (-1, -0.5) with the default
        // _arrowSpeed.
        arrowClone.GetComponent<Rigidbody2D>().velocity = new Vector3(-_arrowSpeed, -_arrowSpeed / 2f, 0f);
    }

    private void TakeDamage(int damageTaken, Collider2D other){
        // The isDead guard stops a second hit in the same frame from scoring the kill twice.
        if(!isDead){
        StartCoroutine(Damaged());
        _health -= damageTaken;
        if(_health <= 0){
            // Only a bone kill gives full points; others give a quarter by integer division, so 20
            // becomes 5. With 60 health, two bones (70 damage) kill.
            if(other.name == "Bone_Thrown(Clone)"){
                _UI_Manager.AddScore(_pointsOnDeath);
            }
            else{
                _UI_Manager.AddScore(_pointsOnDeath / 4);
            }
            Death();
        }}
    }

    IEnumerator Damaged(){
        thisRenderer.material.color = colorWhenDamaged;
        yield return new WaitForSeconds(.25f);
        // Restores the haunted tint instead of white if a ghost has already slowed this archer.
        if(_speedModifier == 1f){
            thisRenderer.material.color = Color.white;
        }
        else{
            thisRenderer.material.color = colorWhenHaunted;
        }
    }

    private void OnTriggerEnter2D(Collider2D other){
        if(!isDead && opacity >= 1f){
            if(other.name == "Bone_Thrown(Clone)"){
                Destroy(other.gameObject);
                TakeDamage(_boneDamage, other);
            }
            else if(other.name == "Defense_Bat(Clone)"){
                Destroy(other.gameObject);
                TakeDamage(_batDamage, other);
            }
            else if(other.name == "Defense_Ghost(Clone)"){
                Destroy(other.gameObject);
                TakeDamage(_ghostDamage, other);
                // The equality check lets only the first ghost slow the archer, from 1.0 to 0.75;
                // later ghosts only deal damage.
                if(_speedModifier == 1.0f){
                    thisRenderer.material.color = colorWhenHaunted;
                    _speedModifier *= .75f;
                }
            }
            else if(other.tag == "Player"){
                // Touching a Player-tagged trigger kills the archer without adding score.
                Death();
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other){//ATTACKING
        if(!isDead){
            if(other.name == "Defense_Batcave(Clone)"){
                isAttacking = true;
                canMove = false;
                // nextAttack is shared by all three defenses, so the archer lands one hit per
                // attackRate in total; with the defaults, a 100-health batcave falls after five
                // hits, about 2 s.
                if(Time.time > nextAttack){
                    other.GetComponent<Defense_Batcave>().TakeDamage(_attackDamage);
                    nextAttack = Time.time + attackRate;
                }
            }
            else if(other.name == "Defense_Tombstone(Clone)"){
                isAttacking = true;
                canMove = false;
                if(Time.time > nextAttack){
                    other.GetComponent<Defense_Tombstone>().TakeDamage(_attackDamage);
                    nextAttack = Time.time + attackRate;
                }
            }
            else if(other.name == "Defense_Wall(Clone)"){
                isAttacking = true;
                canMove = false;
                if(Time.time > nextAttack){
                    other.GetComponent<Defense_Wall>().TakeDamage(_attackDamage);
                    nextAttack = Time.time + attackRate;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other){
        if(!isDead){
            if(other.name == "Defense_Batcave(Clone)"){
                canMove = true;
            }
            else if(other.name == "Defense_Tombstone(Clone)"){
                canMove = true;
            }
            else if(other.name == "Defense_Wall(Clone)"){
                canMove = true;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if(!isDead){
            // Reaching the graveyard border is reported to UI_Manager as an intrusion, and then
            // the archer dies.
            if(other.collider.name == "Tilemap - Graveyard Border"){
                _UI_Manager.IntruderEnter();
                Death();
            }
            else if(other.collider.name == "Tilemap - Grass Border" && isReturning){
                thisRigidbody.velocity = Vector3.zero;
                canMove = false;
                _gameManager.GameOver();
            }
        }
    }

    public void Death(){
        isDead = true;
        canMove = false;
        // Order -500 puts the corpse behind anything standing below y = 5.
        GetComponent<SpriteRenderer>().sortingOrder = -500;
        animator.SetTrigger("die");
        StartCoroutine(PhaseOut());
    }

    IEnumerator PhaseOut(){
        // The corpse stays for 1.5 s while the die animation plays, then fades by 0.05 per quarter
        // second, about five seconds, before the object is destroyed.
        yield return new WaitForSeconds(1.5f);
            opacity = 1f;
            while(opacity > 0.0f){
                yield return new WaitForSeconds(.25f);
                opacity -= 0.05f;
                thisRenderer.material.color = new Color(1f, 1f, 1f, opacity);
            }
        Destroy(this.gameObject);
    }
}
