/*
 * Main menu button handlers: each one loads a game mode scene by build index (1 endless, 2
 * freeplay, 3 demo) or quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void LoadEndless()
    {
        SceneManager.LoadScene(1);
    }
    public void LoadFreeplay()
    {
        SceneManager.LoadScene(2);
    }
    public void LoadDemo()
    {
        SceneManager.LoadScene(3);
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
