/*
 * Bobs an image between world y 0.4 and 0.5, moving at half of _speed per second (0.1 with the
 * default) and reversing whenever it crosses either bound.
 */
using UnityEngine;

public class UI_Floating_Image : MonoBehaviour
{
    [SerializeField]
    private float _speed = 0.2f;
    bool goingDown;
    void Start()
    {
        goingDown = true;
    }

    void Update()
    {
        if (goingDown)
        {
            transform.Translate(new Vector3(0, -0.5f, 0) * _speed * Time.deltaTime);
        }
        else if(!goingDown)
        {
            transform.Translate(new Vector3(0, 0.5f, 0) * _speed * Time.deltaTime);
        }

        if (transform.position.y >= 0.5)
        {
            goingDown = true;
        }
        else if (transform.position.y <= 0.4)
        {
            goingDown = false;
        }
    }
}
