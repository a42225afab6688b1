/*
 * An archer's arrow that draws by height, despawns below y = -4, and damages only walls,
 * disappearing when it hits one.
 */
using UnityEngine;

public class Enemy_Archer_Arrow : MonoBehaviour
{
    [SerializeField]
    private int _attackDamage = 5;
    private SpriteRenderer spriteRenderer;

    void Update()
    {
        if(this.transform.position.y  < -4.0f){
            Destroy(this.gameObject);
        }
        spriteRenderer = GetComponent<SpriteRenderer>();
        int newSortingOrder = (int)((this.transform.position.y - .3f) * 100);
        spriteRenderer.sortingOrder = -newSortingOrder;
    }

     private void OnTriggerEnter2D(Collider2D other){

            if(other.name == "Defense_Wall(Clone)"){
                // At 5 damage per arrow, a 200-health wall takes 40 arrows to fall.
                other.GetComponent<Defense_Wall>().TakeDamage(_attackDamage);
                Destroy(this.gameObject);
            }
     }

}
