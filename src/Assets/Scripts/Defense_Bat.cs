/*
 * A bat projectile that draws by height, despawns above y = 4, and can destroy itself and an
 * archer arrow when they meet.
 */
using UnityEngine;

public class Defense_Bat : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    void Update()
    {
        if(this.transform.position.y  > 4.0f){
            Destroy(this.gameObject);
        }
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The -0.3 offset gives the bat a higher order, so it draws in front as if 0.3 units
        // lower.
        int newSortingOrder = (int)((this.transform.position.y - .3f) * 100);
        spriteRenderer.sortingOrder = -newSortingOrder;
    }

    private void OnTriggerEnter2D(Collider2D other){
        if(other.name == "Enemy_Archer_Arrow(Clone)"){
            // The int overload excludes 100, so chance runs from 1 to 99 and 74 of the 99 rolls
            // (26 to 99) remove both objects.
            int chance = Random.Range(1, 100);
            if(chance > 25){
                Destroy(this.gameObject);
                Destroy(other.gameObject);
            }
            
        }
    }
}
