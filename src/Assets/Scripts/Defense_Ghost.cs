/*
 * A ghost projectile that draws as if 0.2 units lower than it stands and despawns once it rises
 * above y = 4.
 */
using UnityEngine;

public class Defense_Ghost : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    void Start()
    {
    }

    void Update()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        int newSortingOrder = (int)((this.transform.position.y - .2f) * 100);
        spriteRenderer.sortingOrder = -newSortingOrder;

        if(this.transform.position.y > 4.0f){
            Destroy(this.gameObject);
        }
    }
}
