/*
 * Shows or hides the assigned active-state batcave icon object when Activate is called.
 */
using UnityEngine;

public class Batcave_Icon : MonoBehaviour
{
    [SerializeField]
    private GameObject _activeIcon;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    public void Activate(bool value)
    {
        _activeIcon.SetActive(value);
    }
}
