/*
 * Runs the HUD and building loop for a grid-based level. Start reads the active scene name to
 * choose the mode: endless mode uses health, intruders, build costs and cooldowns, while freeplay
 * zeroes every cost and cooldown. Each frame, Update turns number-key presses into structures
 * placed on the player's grid cell, spends score on them and fades the matching icon when it can't
 * be afforded or is cooling down. LateUpdate keeps the highlight on the player's cell. The shared
 * gameOver flag stops the timer and further score gains once it is set by running out of health or
 * by reaching the intruder limit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class UI_Manager : MonoBehaviour
{
    public GridLayout gridLayout;
    [SerializeField]
    private GameObject _player; 
    [SerializeField]
    private Player_Manager playerManager;
    [SerializeField]
    private GameObject _highlight; 
    [SerializeField]
    private int _batCaveCost= 60;
    [SerializeField]
    private int _tombstoneCost =80;
    [SerializeField]
    private int _wallCost = 40;
    public GameObject bat_cave;
    public GameObject tombstone;
    public GameObject wall;
    public Build_Tile buildTile;

    public int score;
    [SerializeField]
    private Text _scoreText;
    [SerializeField]
    private Text _playerHealthText;
    [SerializeField]
    private Text _intruderText;
    public int _intruderCount;
    public int playerHealth;
    /// <summary>
    /// Reaching this count of intruders in endless mode ends the game.
    /// </summary>
    public int _intruderMax = 3;

    public float time;
    [SerializeField]
    private Text _timeText;

    [SerializeField]
    private GameObject _gameOverImage;
    [SerializeField]
    private GameObject _victoryImage;
    [SerializeField]
    private Text _restartText;


    //Build cooldown values
    [SerializeField]
    private float _batCaveNextBuild = 0;

    [SerializeField]
    private float _batCaveBuildCooldown = 5;

    [SerializeField]
    private float _tombstoneNextBuild = 0;

    [SerializeField]
    private float _tombstoneBuildCooldown = 8;

    [SerializeField]
    private float _wallNextBuild = 0;

    [SerializeField]
    private float _wallBuildCooldown = 10;

    //Referencing UI icons
    [SerializeField]
    private GameObject _batcaveIconImage;

    [SerializeField]
    private GameObject _tombstoneIconImage;

    [SerializeField]
    private GameObject _wallIconImage;

    private Renderer batcaveRenderer;
    private Renderer tombstoneRenderer;
    private Renderer wallRenderer;

    [SerializeField]
    private GameObject _pauseMenuUI;
    private bool gameOver;
    private GameManager _gameManager;
    private GameObject batcaveClone;
    private GameObject tombstoneClone;
    private GameObject wallClone;

    /// <summary>
    /// Assigned by no code in this class.
    /// </summary>
    private Vector3Int previous;

    string sceneName;

    void Awake()
    {
        //Referencing the game manager
        _gameManager = GameObject.Find("Game_Manager").GetComponent<GameManager>();
    }
    // Start is called before the first frame update
    void Start()
    {
        gameOver = false; 

        //Switching between gamemodes
        sceneName = SceneManager.GetActiveScene().name;

        //Renderers of the icons
        batcaveRenderer = _batcaveIconImage.GetComponent<SpriteRenderer>();
        // The renderers are fetched before the mode methods run, because EndlessMode tints them
        // and would otherwise use unset fields.
        tombstoneRenderer = _tombstoneIconImage.GetComponent<SpriteRenderer>();
        wallRenderer = _wallIconImage.GetComponent<SpriteRenderer>();

        // Scene names other than these two get neither mode's setup: costs, cooldowns and the
        // health and intruder labels keep their defaults.
        if(sceneName == "FreeplayMode")
        {
            FreeplayMode();
        }
        else if(sceneName == "EndlessMode")
        {
            EndlessMode();
        }

        buildTile = GameObject.Find("Build_Tile").GetComponent<Build_Tile>();
        score = 0;
        _scoreText.text = "Score: " + score.ToString();

        time = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        //Toggles the highlight on and off
        if (Input.GetKeyDown(KeyCode.R)) 
        {
            // Flips the highlight's visibility on each R press; only its renderer is switched, so
            // LateUpdate keeps moving it while it is hidden.
            if(_highlight.GetComponent<Renderer>().enabled == true)
            {
                _highlight.GetComponent<Renderer>().enabled = false;
            }
            else if(_highlight.GetComponent<Renderer>().enabled == false)
            {
                _highlight.GetComponent<Renderer>().enabled = true;
            }
        }

        //Spawning objects and detecting valid drop zone - contains cooldown timers too
        if (Input.GetKeyDown(KeyCode.Alpha1) && buildTile.CanBuild && (score >= _batCaveCost) && (Time.time >= _batCaveNextBuild))
        {
            SpawnBatCave();
            SubtractScore(_batCaveCost);
            // Example: a bat cave built at Time.time 12 with a cooldown of 5 stays locked until
            // 17.
            _batCaveNextBuild = Time.time + _batCaveBuildCooldown;
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) && buildTile.CanBuild && (score >= _tombstoneCost) && (Time.time >= _tombstoneNextBuild))
        {
            SpawnTombstone();
            SubtractScore(_tombstoneCost);
            _tombstoneNextBuild = Time.time + _tombstoneBuildCooldown;
        }
        if (Input.GetKeyDown(KeyCode.Alpha3) && buildTile.CanBuild && (score >= _wallCost) && (Time.time >= _wallNextBuild))
        {
            SpawnWall();
            SubtractScore(_wallCost);
            _wallNextBuild = Time.time + _wallBuildCooldown;           
        }

        //Icons show whether each object can be built right now
        if (score >= _batCaveCost && (Time.time >= _batCaveNextBuild))
        {
            batcaveRenderer.material.color = Color.white;
        }
        else
        {
            batcaveRenderer.material.color = new Color(1f, 1f, 1f, 0.5f);
        }

        if (score >= _tombstoneCost && (Time.time >= _tombstoneNextBuild))
        {
            tombstoneRenderer.material.color = Color.white;
        }
        else
        {
            tombstoneRenderer.material.color = new Color(1f, 1f, 1f, 0.5f);
        }

        if (score >= _wallCost && (Time.time >= _wallNextBuild))
        {
            wallRenderer.material.color = Color.white;
        }
        else
        {
            wallRenderer.material.color = new Color(1f, 1f, 1f, 0.5f);
        }

        //Timer
        if (!gameOver)
        {
            time += Time.deltaTime;
            // Example: time 125.7 gives 2 minutes and 5 seconds, shown as "Time: 02:05".
            float minutes = Mathf.FloorToInt(time / 60f);
            float seconds = Mathf.FloorToInt(time % 60f);

            _timeText.text = "Time: " + string.Format("{0:00}:{1:00}", minutes, seconds);
        }                    
    }

    /// <summary>
    /// Runs after every Update in the frame, so the highlight follows the player's position after
    /// that frame's movement.
    /// </summary>
    void LateUpdate() 
    {
        Vector3Int playerCell = gridLayout.WorldToCell(_player.transform.position);
        // CellToWorld returns the cell's origin corner, which is also where the spawn methods
        // place structures, so each build lands under the highlight.
        _highlight.transform.position = gridLayout.CellToWorld(playerCell);
    }

    void SpawnBatCave()
    {        
        Vector3Int playerCell = gridLayout.WorldToCell(_player.transform.position);
        batcaveClone = Instantiate(bat_cave, gridLayout.CellToWorld(playerCell), Quaternion.identity);
    }

    void SpawnTombstone()
    {
        Vector3Int playerCell = gridLayout.WorldToCell(_player.transform.position);
        tombstoneClone = Instantiate(tombstone, gridLayout.CellToWorld(playerCell), Quaternion.identity);
    }

    void SpawnWall()
    {
        Vector3Int playerCell = gridLayout.WorldToCell(_player.transform.position);
        wallClone = Instantiate(wall, gridLayout.CellToWorld(playerCell), Quaternion.identity);
    }

    /// <summary>
    /// Only applies in endless mode. Positive values heal and negative values damage, and health is
    /// clamped at 0. Example: health 30 and a value of -50 gives -20, which is shown as 0 and ends
    /// the game.
    /// </summary>
    public void PlayerHealthUpdate (int _value) 
    {
        if(sceneName == "EndlessMode")
        {
            playerHealth = playerHealth + _value;

            if(playerHealth <= 0) //player dies
            {
                playerHealth = 0;
                gameOver = true;
                _gameManager.GameOver();
                
            }
            _playerHealthText.text = "HP: " + playerHealth.ToString();
        }        
    }

    public void AddScore(int _addedScore)
    {
        // After game over, score no longer grows, which freezes the final total.
        if(!gameOver)
        {
            score = score + _addedScore;
            _scoreText.text = "Score: " + score.ToString();
        }   
    }

    public void SubtractScore(int _subtractedScore)
    {
        score = score - _subtractedScore;

        // The clamp keeps score from going below zero, so the build checks never see a negative
        // balance.
        if(score < 0)
        {
            score = 0;
        }
        
        _scoreText.text = "Score: " + score.ToString();
    }

    public void IntruderEnter()
    {
        if(sceneName == "EndlessMode")
        {
            // The count and its label stop changing after game over. The limit check below still
            // runs on every call.
            if (!gameOver)
            {
                _intruderCount++;
                _intruderText.text = "Intruders: " + _intruderCount.ToString();
            }

            if (_intruderCount >= _intruderMax)
            {
                gameOver = true;
            }
        }            
    }

    public void EndlessMode()
    {
        //Adding initial player health
        PlayerHealthUpdate(100);

        //Making icons look transparent by default
        batcaveRenderer.material.color = new Color(1f, 1f, 1f, 0.5f);
        tombstoneRenderer.material.color = new Color(1f, 1f, 1f, 0.5f);
        wallRenderer.material.color = new Color(1f, 1f, 1f, 0.5f);
    }

    public void FreeplayMode()
    {
        //Setting all of the costs to 0 and cooldown to 0
        _batCaveCost = 0;
        _tombstoneCost = 0;
        _wallCost = 0;

        _batCaveBuildCooldown = 0;
        _tombstoneBuildCooldown = 0;
        _wallBuildCooldown = 0;

        _playerHealthText.text = "";
        _intruderText.text = "";
    }

    /// <summary>
    /// A coroutine, so it has to be started with StartCoroutine. WaitForSeconds uses scaled time,
    /// so a zero timescale would hold back the game-over screen.
    /// </summary>
    public IEnumerator GameOver()
    {
        yield return new WaitForSeconds(2f);
        _gameOverImage.SetActive(true);
        _restartText.gameObject.SetActive(true);
    }

    public void PauseGame()
    {
        _pauseMenuUI.SetActive(true);
    }
    public void ResumeGame()
    {
        _pauseMenuUI.SetActive(false);
    }

    public void QuitGame()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }
}
