/*
 * A tombstone defense picks one of three sprites at random and watches a sight line for enemies,
 * spawning ghosts on a timer while one is seen. Update polls the line and spawns a ghost when
 * _firing is set and nextSpawn has passed. It removes the tombstone once TakeDamage has brought
 * _health to zero or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Defense_Tombstone : MonoBehaviour
{
    [SerializeField]
    private float _ghostSpeed = 0.75f;
    [SerializeField]
    private float _spawnRate = 5f;
    [SerializeField]
    private bool _firing;

    [SerializeField]
    private int _health = 100;

    [SerializeField]
    private Sprite[] spriteArray;

    public GameObject ghost;

    public Transform sightStart;
    public Transform sightEnd;

    private float nextSpawn;

    private GameObject ghostClone;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The int overload excludes 3, so index 0, 1 or 2 is picked, and spriteArray needs at
        // least three entries.
        spriteRenderer.sprite = spriteArray[Random.Range(0, 3)];

        int newSortingOrder = (int)((this.transform.position.y + .2f) * 100.0f);
        spriteRenderer.sortingOrder = -newSortingOrder;
    }

    void Update()
    {
        Raycasting();

        // nextSpawn starts at zero, so the first ghost is immediate; after a ghost at 10 s, the
        // next one waits until past 15 s with the default _spawnRate.
        if(_firing && Time.time > nextSpawn){
            nextSpawn = Time.time + _spawnRate;
            SpawnGhost();
        }

        if(_health <= 0){
            Destroy(this.gameObject);
        }
    }

    void Raycasting(){
        Debug.DrawLine(sightStart.position, sightEnd.position, Color.cyan);
        // A seen enemy only arms _firing after Fire's 2 s delay, while a clear line turns it off
        // at once.
        if(Physics2D.Linecast(sightStart.position, sightEnd.position, 1 << LayerMask.NameToLayer("Enemy"))){
            StartCoroutine(Fire());
        }
        else{
            _firing = false;
        }
    }

    IEnumerator Fire(){
        yield return new WaitForSeconds(2f);
        _firing = true;
    }

    void SpawnGhost(){
        ghostClone = Instantiate(ghost, this.transform.position + new Vector3(.35f, .5f, 0f), Quaternion.identity);
        // Ghosts leave from the same offset that bats use and travel up and right at half the
        // vertical speed, (0.75, 0.375) by default.
        ghostClone.GetComponent<Rigidbody2D>().velocity = new Vector3(_ghostSpeed, _ghostSpeed / 2f, 0f);
    }

    public void TakeDamage(int damage){
        _health -= damage;
    }
    
}
