/*
 * Keeps a thrown bone drawn by its height, lower bones in front, and destroys it once it rises
 * above y = 4.
 */
using UnityEngine;

public class Bone_Thrown : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    void Update()
    {
        if(this.transform.position.y > 4.0f){
            Destroy(this.gameObject);
        }
        spriteRenderer = GetComponent<SpriteRenderer>();
        int newSortingOrder = (int)(this.transform.position.y * 100);
        spriteRenderer.sortingOrder = -newSortingOrder;
    }
}
