/*
 * Tracks whether a build tile is free by counting the defense clones that overlap its trigger, and
 * keeps the tile drawn by its height.
 */
using UnityEngine;

public class Build_Tile : MonoBehaviour
{
    private bool canBuild;
    public bool CanBuild{
        get {return this.canBuild;}
    }
    private bool leftNode;
    private bool onNode;
    private int collisionCount;

    private SpriteRenderer spriteRenderer;
    void Start()
    {
        canBuild = true;
        collisionCount = 0;
    }

        void Update()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The +1 offset sorts the tile as if it stood one unit higher, so at y = 0 its order is
        // -100 and it draws behind an object at y = 0, whose order is 0.
        int newSortingOrder = (int)((this.transform.position.y + 1.0f) * 100);
        spriteRenderer.sortingOrder = -newSortingOrder;
    }

    /// <summary>
    /// Any trigger that enters blocks building, but only the three defense clone names add to the
    /// count that later reopens the tile.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other){
        if(other.name == "Defense_Batcave(Clone)"){
            collisionCount++;
        }
        else if(other.name == "Defense_Tombstone(Clone)"){
            collisionCount++;
        }
        else if(other.name == "Defense_Wall(Clone)"){
            collisionCount++;
        }
        canBuild = false;
    }

    private void OnTriggerExit2D(Collider2D other){
        if(other.name == "Defense_Batcave(Clone)"){
            collisionCount--;
        }
        else if(other.name == "Defense_Tombstone(Clone)"){
            collisionCount--;
        }
        else if(other.name == "Defense_Wall(Clone)"){
            collisionCount--;
        }

        // Building is allowed again only when the count is back to zero: a wall and a batcave
        // enter (2), one leaves (1), and the tile stays blocked.
        if(collisionCount == 0){
            canBuild = true;
        }
    }
}
