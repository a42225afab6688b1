/*
 * A batcave defense watches a sight line for enemies and, while one is seen, launches bats on a
 * timer until its health runs out. Update polls the line, then spawns a bat once _firing is set
 * and the spawn time has passed. Enemies lower _health through TakeDamage, and Update removes the
 * cave on a later frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Defense_Batcave : MonoBehaviour
{
    [SerializeField]
    private float _batSpeed = 0.75f;
    [SerializeField]
    private float _spawnRate = 3.5f;
    [SerializeField]
    private bool _firing;

    [SerializeField]
    private int _health = 100;

    public GameObject bat;

    public Transform sightStart;
    public Transform sightEnd;

    private float nextSpawn;

    private GameObject batClone;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        int newSortingOrder = (int)((this.transform.position.y + .4f) * 100.0f);
        spriteRenderer.sortingOrder = -newSortingOrder;
    }

    void Update()
    {
        Raycasting();

        // nextSpawn starts at zero, so the first bat comes as soon as firing begins; with
        // _spawnRate 3.5, a bat at 10.0 s means the next one comes after 13.5 s.
        if(_firing && Time.time > nextSpawn){
            nextSpawn = Time.time + _spawnRate;
            SpawnBat();
        }

        if(_health <= 0){
            Destroy(this.gameObject);
        }
    }

    void Raycasting(){
        Debug.DrawLine(sightStart.position, sightEnd.position, Color.cyan);
        // Only colliders on the Enemy layer count, because the shifted bit builds a mask for that
        // one layer.
        if(Physics2D.Linecast(sightStart.position, sightEnd.position, 1 << LayerMask.NameToLayer("Enemy"))){
            StartCoroutine(Fire());
        }
        else{
            _firing = false;
        }
    }

    /// <summary>
    /// Firing begins only after a 2 s delay, while a clear sight line turns it off at once.
    /// </summary>
    IEnumerator Fire(){
        yield return new WaitForSeconds(2f);
        _firing = true;
    }

    void SpawnBat(){
        batClone = Instantiate(bat, this.transform.position + new Vector3(.35f, .5f, 0f), Quaternion.identity);
        // Bats fly up and right, opposite the enemies' (-1, -0.5) path, at (0.75, 0.375) by
        // default.
        batClone.GetComponent<Rigidbody2D>().velocity = new Vector3(_batSpeed, _batSpeed / 2f, 0f);
    }

    public void TakeDamage(int damage){
        _health -= damage;
    }
    
}
