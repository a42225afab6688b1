/*
 * A graverobber enemy fades in and walks down and to the left until it reaches the graveyard, then
 * turns and walks back; getting home ends the game. Bones, bats and ghosts damage it and give
 * score on the kill, and ghosts also slow it. Overlapping a defense stops it and damages that
 * defense on a cooldown. isReturning is set by the graveyard border collision or a Border-tagged
 * trigger, and it flips both the walking direction and whether the grass border calls GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Graverobber : MonoBehaviour
{
    [SerializeField]
    private float _speed = .2f;
    /// <summary>
    /// A value of 1 means unhaunted. The first ghost hit drops it to 0.75, and Damaged reads it to
    /// choose the colour to restore.
    /// </summary>
    public float _speedModifier = 1.0f;
    [SerializeField]
    private int _health = 100;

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
    private bool isAttacking;

    private bool canMove = true;

    [SerializeField]
    private Color colorWhenHaunted = Color.white;
    [SerializeField]
    private Color colorWhenDamaged = Color.white;

    private float nextAttack;

    private Animator animator;
    private GameManager _gameManager;
    private Rigidbody2D robberRigidbody;
    private UI_Manager _UI_Manager;

    /// <summary>
    /// Nothing here clears it, so once set the robber keeps heading back toward the grass border.
    /// </summary>
    private bool isReturning;

    private Renderer thisRenderer;

    void Awake(){
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        robberRigidbody = GetComponent<Rigidbody2D>();
        _gameManager = GameObject.Find("Game_Manager").GetComponent<GameManager>();
        _UI_Manager = GameObject.Find("UI_Manager").GetComponent<UI_Manager>();
        thisRenderer = GetComponent<Renderer>();
        thisRenderer.material.color = new Color(1f, 1f, 1f, 0f);
        StartCoroutine(PhaseIn());
    }
    void Update()
    {
        // Sorting runs every frame, moving or not; at y = 1.5 the order is -150, in front of
        // anything standing higher.
        int newSortingOrder = (int)(this.transform.position.y * 100);
        thisRenderer.sortingOrder = -newSortingOrder;
        if(canMove && !isReturning){
            this.transform.Translate(new Vector3(-1.0f, -0.5f, 0f) * _speed * _speedModifier * Time.deltaTime);
        }
        // Returning reverses the path: 0.2 units right and 0.1 up per second at full speed.
        if(canMove && isReturning){
            this.transform.Translate(new Vector3(1.0f, 0.5f, 0f) * _speed * _speedModifier * Time.deltaTime);
        }
    }

    IEnumerator PhaseIn(){
        // opacity is local to this coroutine, so hits land even while the robber is still fading
        // in.
        float opacity = 0.0f;
        while(opacity < 1.0f){
            yield return new WaitForSeconds(0.25f);
            opacity += 0.1f;
            thisRenderer.material.color = new Color(1f, 1f, 1f, opacity);
        }
    }

    private void TakeDamage(int damageTaken, Collider2D other){
        StartCoroutine(Damaged());
        _health -= damageTaken;
        // With 100 health it takes three bones (105 damage) or five bat or ghost hits. Only a bone
        // kill gives full points, and other kills give a quarter, so 20 becomes 5.
        if(_health <= 0){
            if(other.name == "Bone_Thrown(Clone)"){
                _UI_Manager.AddScore(_pointsOnDeath);
            }
            else{
                _UI_Manager.AddScore(_pointsOnDeath / 4);
            }
            // The robber is destroyed at once, with no death animation or fade.
            Destroy(this.gameObject);
        }
    }

    IEnumerator Damaged(){
        thisRenderer.material.color = colorWhenDamaged;
        yield return new WaitForSeconds(.25f);
        if(_speedModifier == 1f){
            thisRenderer.material.color = Color.white;
        }
        else{
            thisRenderer.material.color = colorWhenHaunted;
        }
    }

    private void OnTriggerEnter2D(Collider2D other){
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
            // Only the first ghost slows it, from 1.0 to 0.75, since after that the modifier no
            // longer equals 1.
            if(_speedModifier == 1.0f){
                thisRenderer.material.color = colorWhenHaunted;
                _speedModifier *= .75f;
            }
        }
        else if(other.tag == "Player"){
            // Touching the Player removes the robber without adding score.
            Destroy(this.gameObject);
        }
        else if(other.tag == "Border"){
            isReturning = true;
        }
    }

    private void OnTriggerStay2D(Collider2D other){//ATTACKING
        if(other.name == "Defense_Batcave(Clone)"){
            isAttacking = true;
            canMove = false;
            // nextAttack is shared by all three defenses, so the robber lands one hit per
            // attackRate in total; a 200-health wall falls to ten 20-point hits in about 4.5 s.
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
    /// <summary>
    /// Leaving a defense lets the robber walk again, in whichever direction isReturning selects.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other){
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
    
    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.collider.name == "Tilemap - Graveyard Border"){
            // Reaching the graveyard turns the robber around and switches it to the returning
            // animation.
            isReturning = true;
            animator.Play("Robber_returning");
        }
        else if(other.collider.name == "Tilemap - Grass Border" && isReturning){
            // Only a returning robber ends the game at the grass border, and it is stopped in
            // place first.
            robberRigidbody.velocity = Vector3.zero;
            canMove = false;
            _gameManager.GameOver();
        }
    }
}
