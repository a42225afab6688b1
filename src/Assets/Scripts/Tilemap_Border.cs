using UnityEngine;

public class Tilemap_Border : MonoBehaviour
{
    void Start()
    {
        // Hides the border. Its colliders keep working because only the renderer is turned off.
        this.gameObject.GetComponent<Renderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
