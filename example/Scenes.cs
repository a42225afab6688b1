// Stands in for the project's Unity scenes and prefabs: builds them in code, with blank sprites.
// Enemies walk down-left in lanes through the spawn points; bones, bats and ghosts fly up-right along them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register maps build indices 0 to 3 to builder methods and must run before Host.Load, which
/// clears the scene and then calls the chosen builder. Game first builds the shot, defence and
/// enemy objects and passes each to Host.Prefab, which takes it out of the live scene so that it
/// only serves as a template for Instantiate. Set then writes these templates and the live objects
/// into the scripts' serialized fields by reflection. Three UI objects start inactive and are also
/// kept in static fields, so the host program can still report them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Register enters this number in Host.layers under "Enemy", and every enemy prefab is put on
    /// this layer.
    /// </summary>
    public const int EnemyLayer = 13;

    // Hidden at start, so GameObject.Find can't see them
    public static GameObject gameOverImage;
    public static GameObject restartText;
    public static GameObject pauseMenu;

    public static void Register()
    {
        Host.layers["Enemy"] = EnemyLayer;
        Host.AddScene(0, "MainMenu", MainMenu);
        // The three game modes get the same objects from Game and differ only in the scene name
        // that Host records.
        Host.AddScene(1, "EndlessMode", Game);
        Host.AddScene(2, "FreeplayMode", Game);
        Host.AddScene(3, "DemoMode", Game);
    }

    private static void MainMenu()
    {
        Make("Main_Menu", 0f, 0f, 0, typeof(MenuMenu));
        Make("Title", 0f, 0.45f, 0, typeof(SpriteRenderer), typeof(UI_Floating_Image));
    }

    private static void Game()
    {
        GameObject bone = Shot("Bone_Thrown", 0, typeof(Bone_Thrown));
        GameObject bat = Shot("Defense_Bat", 8, typeof(Defense_Bat));
        GameObject ghost = Shot("Defense_Ghost", 8, typeof(Defense_Ghost));
        GameObject arrow = Shot("Enemy_Archer_Arrow", 0, typeof(Enemy_Archer_Arrow));

        GameObject batcave = Defence("Defense_Batcave", 12, typeof(Defense_Batcave));
        // The bat prefab lies outside the batcave's hierarchy, so Host.Copy leaves this field
        // unchanged and every instantiated batcave spawns from the same prefab. Its sightStart and
        // sightEnd fields, by contrast, are remapped to the copy's own children.
        Set(batcave.GetComponent<Defense_Batcave>(), "bat", bat);
        GameObject tombstone = Defence("Defense_Tombstone", 9, typeof(Defense_Tombstone));
        Set(tombstone.GetComponent<Defense_Tombstone>(), "ghost", ghost);
        Set(tombstone.GetComponent<Defense_Tombstone>(), "spriteArray", Sprites("Tombstone"));
        // The wall has no sight line, so it is built here with a plain trigger box instead of
        // through Defence.
        GameObject wall = Host.Prefab(Box(Make("Defense_Wall", 0f, 0f, 0, typeof(SpriteRenderer), typeof(Defense_Wall)), 0.3f, 0.3f, true));
        Set(wall.GetComponent<Defense_Wall>(), "spriteArray", Sprites("Wall"));

        GameObject archer = Enemy("Enemy_Archer", typeof(Enemy_Archer));
        Set(archer.GetComponent<Enemy_Archer>(), "arrow", arrow);
        // The spawn manager itself stays live in the scene, and only the four enemy templates it
        // receives are prefabs.
        Set(Make("Enemy_Spawn_Manager", 0f, 0f, 0, typeof(Enemy_Spawn_Manager)).GetComponent<Enemy_Spawn_Manager>(),
            "_enemyGraverobber", Enemy("Enemy_Graverobber", typeof(Enemy_Graverobber)),
            "_enemyRaider", Enemy("Enemy_Raider", typeof(Enemy_Raider)),
            "_enemyArcher", archer,
            "_enemyKnight", Enemy("Enemy_Knight", typeof(Enemy_Knight)));

        GameObject player = Make("Player", -2.5f, -1f, 10, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(Player_Manager));
        player.tag = "Player";
        Box(player, 0.3f, 0.3f, true);
        Player_Manager playerManager = player.GetComponent<Player_Manager>();
        // The "Player" field is pointed at the player's own object.
        Set(playerManager, "bone", bone, "Player", player);
        Set(Make("Game_Manager", 0f, 0f, 0, typeof(GameManager)).GetComponent<GameManager>(), "playerManager", playerManager);

        GameObject buildTile = Make("Build_Tile", -2.5f, -1f, 11, typeof(SpriteRenderer), typeof(Build_Tile));
        Box(buildTile, 0.3f, 0.3f, true);
        GridLayout grid = Make("Grid", 0f, 0f, 0, typeof(GridLayout)).GetComponent<GridLayout>();
        grid.cellSize = new Vector3(0.5f, 0.5f, 0f);

        // These borders are solid boxes. The graveyard border spans x from -3.8 to -3.2 and y from
        // -4 to 2, and the grass border spans x from 6.7 to 7.3 and y from -1 to 7.
        Box(Make("Tilemap - Graveyard Border", -3.5f, -1f, 0, typeof(Renderer), typeof(Tilemap_Border)), 0.6f, 6f, false);
        Box(Make("Tilemap - Grass Border", 7f, 3f, 0, typeof(Renderer), typeof(Tilemap_Border)), 0.6f, 8f, false);

        gameOverImage = Make("Game_Over_Image", 0f, 0f, 0, typeof(SpriteRenderer));
        gameOverImage.SetActive(false);
        restartText = Label("Restart_Text", "Press R to restart").gameObject;
        restartText.SetActive(false);
        pauseMenu = Make("Pause_Menu", 0f, 0f, 0, typeof(SpriteRenderer));
        pauseMenu.SetActive(false);

        // The Wall_Icon is built without a script, so it gets no "Active" child.
        Set(Make("UI_Manager", 0f, 0f, 0, typeof(UI_Manager)).GetComponent<UI_Manager>(),
            "gridLayout", grid, "_player", player, "playerManager", playerManager, "_highlight", buildTile,
            "bat_cave", batcave, "tombstone", tombstone, "wall", wall,
            "_scoreText", Label("Score_Text", "Score: 0"), "_playerHealthText", Label("Health_Text", "HP: 100"),
            "_intruderText", Label("Intruder_Text", "Intruders: 0"), "_timeText", Label("Time_Text", "Time: 00:00"),
            "_restartText", restartText.GetComponent<Text>(), "_gameOverImage", gameOverImage, "_pauseMenuUI", pauseMenu,
            "_batcaveIconImage", Icon("Batcave_Icon", typeof(Batcave_Icon)),
            "_tombstoneIconImage", Icon("Tombstone_Icon", typeof(Tombstone_Icon)),
            "_wallIconImage", Icon("Wall_Icon", null));
    }

    /// <summary>
    /// The position is set while the object has no parent, so it is a world position, and later
    /// SetParent calls keep it. Components are added in the order given after the Transform, and
    /// that order decides which one a GetComponent for a base type finds first.
    /// </summary>
    private static GameObject Make(string name, float x, float y, int layer, params Type[] components)
    {
        GameObject gameObject = new GameObject(name) { layer = layer };
        gameObject.transform.position = new Vector3(x, y, 0f);
        foreach (Type component in components)
        {
            gameObject.AddComponent(component);
        }
        return gameObject;
    }

    /// <summary>
    /// The box is centred on the object's position, because Bounds measures from
    /// transform.position.
    /// </summary>
    private static GameObject Box(GameObject gameObject, float width, float height, bool isTrigger)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return gameObject;
    }

    // Sets serialized fields, given as pairs of name and value
    private static void Set(object target, params object[] fields)
    {
        // Arguments alternate between name and value, so Set(x, "a", 1, "b", 2) sets a to 1 and
        // then b to 2. GetField with these flags searches the target's runtime type, so a private
        // field declared in a base class is not found.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fields[i + 1]);
        }
    }

    private static GameObject Shot(string name, int layer, Type script)
    {
        // Shots get a small 0.2 trigger box, so they report contacts through OnTrigger messages
        // and never through OnCollisionEnter2D.
        return Host.Prefab(Box(Make(name, 0f, 0f, layer, typeof(Rigidbody2D), typeof(SpriteRenderer), script), 0.2f, 0.2f, true));
    }

    private static GameObject Enemy(string name, Type script)
    {
        // Enemy boxes are solid, so when one overlaps another solid box, such as a border, both
        // get OnCollisionEnter2D instead of trigger messages, unless their layers are set to
        // ignore each other.
        return Host.Prefab(Box(Make(name, 0f, 0f, EnemyLayer, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), script), 0.3f, 0.3f, false));
    }

    // The sight line runs from the defence up-right along its lane
    private static GameObject Defence(string name, int layer, Type script)
    {
        GameObject defence = Box(Make(name, 0f, 0f, layer, typeof(SpriteRenderer), script), 0.3f, 0.3f, true);
        // The sight line rises 4 units over 8 to the right. A defence instantiated at (1, 1)
        // therefore has its sightStart at (1.5, 1.25) and its sightEnd at (9.5, 5.25), because
        // Copy keeps each child's local position.
        GameObject sightStart = Make("sightStart", 0.5f, 0.25f, layer);
        GameObject sightEnd = Make("sightEnd", 8.5f, 4.25f, layer);
        sightStart.transform.SetParent(defence.transform);
        sightEnd.transform.SetParent(defence.transform);
        // GetComponent<MonoBehaviour> returns the first component that is a MonoBehaviour, in the
        // order in which Make and Box added them.
        Set(defence.GetComponent<MonoBehaviour>(), "sightStart", sightStart.transform, "sightEnd", sightEnd.transform);
        // Prefab is called only after parenting because it walks the children, so the two sight
        // points leave the live scene together with the defence.
        return Host.Prefab(defence);
    }

    private static Sprite[] Sprites(string name)
    {
        // This gives three frames named "<name> 0", "<name> 1" and "<name> 2".
        return new[] { new Sprite { name = name + " 0" }, new Sprite { name = name + " 1" }, new Sprite { name = name + " 2" } };
    }

    private static Text Label(string name, string text)
    {
        Text label = Make(name, 0f, 0f, 0, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    private static GameObject Icon(string name, Type script)
    {
        GameObject icon = Make(name, 0f, 0f, 0, typeof(SpriteRenderer));
        // With a script, the icon gets a child "<name> Active", and that child is written into the
        // script's _activeIcon field.
        if (script != null)
        {
            GameObject active = Make(name + " Active", 0f, 0f, 0, typeof(SpriteRenderer));
            active.transform.SetParent(icon.transform);
            Set(icon.AddComponent(script), "_activeIcon", active);
        }
        return icon;
    }
}
