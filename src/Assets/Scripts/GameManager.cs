/*
 * Tracks whether the round is running, lost or paused, and coordinates pause, restart and game
 * over between Player_Manager and UI_Manager. Enemies call GameOver, and Update also calls it once
 * the UI's intruder count reaches its maximum. The R key reloads the current mode's scene, but
 * only after a loss.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private static int _gameCount;
    [SerializeField]
    private int gameStatus; // 0 = player alive; 1 = player dead; 2 = paused
    [SerializeField]
    private Player_Manager playerManager;
    private UI_Manager _UI_Manager;
    float winTime;
    float roundTime = 150f;
    int statusBeforePause; // status that Resume returns to

    public int GameStatus
    {
        get { return gameStatus; }
        set { gameStatus = value; }
    }
    private void Start()
    {
        _UI_Manager = GameObject.Find("UI_Manager").GetComponent<UI_Manager>();
        Physics2D.IgnoreLayerCollision(9, 9); //Tombstone, Tombstone
        Physics2D.IgnoreLayerCollision(10, 10); //Player, Player
        Physics2D.IgnoreLayerCollision(10, 11); //Player, UI_Popup
        Physics2D.IgnoreLayerCollision(8, 10); //Monster, Player
        Physics2D.IgnoreLayerCollision(8, 11); //Monster, UI_Popup
        Physics2D.IgnoreLayerCollision(9, 12); //Tombstone, Batcave
        Physics2D.IgnoreLayerCollision(10, 12); //Player, Batcave

        winTime = Time.time + roundTime;
        // Time.timeScale persists across scene loads, so without this a restart after pausing
        // would begin frozen.
        Time.timeScale = 1f;
    }
    void Update()
    {
        if (gameStatus == 1)
        {
            // R is read only in status 1; if the player pauses after losing, the status is 2 and
            // restarting must wait for Resume.
            if (Input.GetKeyDown(KeyCode.R))
            {
                string sceneName = SceneManager.GetActiveScene().name;
                if (sceneName == "EndlessMode")
                {
                    // Build indices 1, 2 and 3 are the same ones MenuMenu loads for these modes.
                    SceneManager.LoadScene(1);
                }
                else if (sceneName == "FreeplayMode")
                {
                    SceneManager.LoadScene(2);
                }
                else if (sceneName == "DemoMode")
                {
                    SceneManager.LoadScene(3);
                }


                gameStatus = 0;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameStatus == 2)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }

        // Checked on every unpaused frame; the status guard in GameOver makes repeated calls do
        // nothing.
        if(gameStatus != 2 && _UI_Manager._intruderCount >= _UI_Manager._intruderMax) // Secondary way of triggering
            GameOver();
    }
    public void GameOver()
    {
        if (gameStatus != 1)
        {
            // Set first, so any later call returns without repeating the player shutdown or the UI
            // sequence.
            gameStatus = 1;
            playerManager.PlayerStopMove();
            playerManager.StopAttack();
            playerManager.PlayerDeath();
            StartCoroutine(_UI_Manager.GameOver());
        }
    }
    public void Pause()
    {
        _UI_Manager.PauseGame();
        Time.timeScale = 0f;
        // Saved so that Resume returns to 0 or 1 instead of always resuming play.
        statusBeforePause = gameStatus;
        gameStatus = 2;
    }
    public void Resume()
    {
        _UI_Manager.ResumeGame();
        Time.timeScale = 1f;
        gameStatus = statusBeforePause;
    }
}
