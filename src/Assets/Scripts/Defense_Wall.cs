/*
 * A wall defense with 200 health that swaps to worn sprites as damage lowers it, and that Update
 * removes once health reaches zero.
 */
using UnityEngine;

public class Defense_Wall : MonoBehaviour
{
    [SerializeField]
    private float _health = 200f;
    float maxhealth = 200.0f;

    [SerializeField]
    private Sprite[] spriteArray;

    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        int newSortingOrder = (int)((this.transform.position.y + .3f) * 100.0f);
        spriteRenderer.sortingOrder = -newSortingOrder;
    }

    void Update()
    {
        if(_health <= 0.0f){
            Destroy(this.gameObject);
        }
    }

    public void TakeDamage(int damage){
        _health -= damage;
        // The thresholds are 60 and 120 of 200: after six 20-point hits health is 80, which shows
        // sprite 1. spriteArray needs three entries.
        if(_health <= maxhealth * .3)
        {
            spriteRenderer.sprite = spriteArray[2];
        }
        else{
            if(_health <= maxhealth * .6){
                spriteRenderer.sprite = spriteArray[1];
            }
        }
    }
}
