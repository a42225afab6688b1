/*
 * Tests the main menu and the player. Each menu action loads its mode, the title bobs and quit is
 * requested. Axes move the player and set its animation, and Space throws bones on a cooldown.
 * Escape pauses both time and movement. The time text shows minutes and seconds, and tilemap
 * borders are hidden at start.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void MainMenuLoadsEachModeQuitsAndTheTitleBobs()
    {
        // The names follow the order of LoadEndless, LoadFreeplay and LoadDemo below; one Step
        // after the call lets the new scene become active.
        string[] modes = { "EndlessMode", "FreeplayMode", "DemoMode" };
        for (int i = 0; i < modes.Length; i++)
        {
            Game.Load(0);
            MenuMenu menu = GameObject.Find("Main_Menu").GetComponent<MenuMenu>();
            new Action[] { menu.LoadEndless, menu.LoadFreeplay, menu.LoadDemo }[i]();
            Host.Step();
            Assert.Equal(modes[i], SceneManager.GetActiveScene().name);
        }

        Game.Load(0);
        Transform title = GameObject.Find("Title").transform;
        // Low starts above and high below any expected y, so the first reading replaces both; over
        // 200 frames the title ranges from about 0.4 to 0.5.
        float low = 1f;
        float high = 0f;
        for (int i = 0; i < 200; i++)
        {
            Host.Step();
            low = Math.Min(low, title.position.y);
            high = Math.Max(high, title.position.y);
        }
        Assert.InRange(low, 0.39f, 0.41f);
        Assert.InRange(high, 0.49f, 0.51f);
        GameObject.Find("Main_Menu").GetComponent<MenuMenu>().QuitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void AxesMoveThePlayerAndPlayTheDirection()
    {
        Game.Load(2, false);
        // One second of moving right from x -2.5 ends near -1.5, about one unit a second, playing
        // "Run E".
        Game.Move(1f, 0f, 1f);
        Assert.InRange(Game.Player.transform.position.x, -1.55f, -1.45f);
        Assert.Equal("Run E", Game.State(Game.Player));
        Game.Move(-1f, -1f, 0.2f);
        Assert.Equal("Run SW", Game.State(Game.Player));
        // A single frame with no input turns the run into the matching static direction.
        Host.Step();
        Assert.Equal("Static SW", Game.State(Game.Player));
    }

    [Fact]
    public void SpaceThrowsABoneUpRightAtMostEveryTwoSeconds()
    {
        Game.Load(2, false);
        Game.Press(KeyCode.Space);
        Host.Run(0.4f);
        GameObject bone = GameObject.Find("Bone_Thrown(Clone)");
        Vector3 start = bone.transform.position;
        // A second press about 0.4 s after the first throws nothing, and the first bone keeps
        // moving up and right.
        Game.Press(KeyCode.Space);
        Host.Run(1f);
        Assert.Equal(1, Game.Count("Bone_Thrown(Clone)"));
        Assert.True(bone.transform.position.x > start.x && bone.transform.position.y > start.y);

        Host.Run(0.7f);
        // This press comes about 2.1 s after the first, so it throws a second bone; 10 s later
        // both bones are gone.
        Game.Press(KeyCode.Space);
        Host.Run(0.4f);
        Assert.Equal(2, Game.Count("Bone_Thrown(Clone)"));
        Host.Run(10f);
        Assert.Equal(0, Game.Count("Bone_Thrown(Clone)"));
    }

    [Fact]
    public void EscapePausesTimeAndThePauseMenuResumesOrGoesToTheMainMenu()
    {
        Game.Load(1, false);
        Host.Run(1.1f);
        Game.Press(KeyCode.Escape);
        Assert.True(Scenes.pauseMenu.activeSelf);
        // While paused, 2 s of holding right neither advances the 1.1 s clock past 00:01 nor moves
        // the player from -2.5.
        Game.Move(1f, 0f, 2f);
        Assert.Equal("Time: 00:01", Game.Text("Time_Text"));
        Assert.Equal(-2.5f, Game.Player.transform.position.x);

        Game.Press(KeyCode.Escape);
        Assert.False(Scenes.pauseMenu.activeSelf);
        Host.Run(1f);
        Assert.Equal("Time: 00:02", Game.Text("Time_Text"));

        Game.Press(KeyCode.Escape);
        GameObject.Find("Game_Manager").GetComponent<GameManager>().Resume();
        Assert.False(Scenes.pauseMenu.activeSelf);
        // Resume both shuts the menu and sets the time scale back to 1.
        Assert.Equal(1f, Time.timeScale);
        Game.Press(KeyCode.Escape);
        Game.UI.QuitGame();
        // QuitGame from the UI manager shows MainMenu one frame later.
        Host.Step();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TimeTextCountsMinutesAndSeconds()
    {
        Game.Load(2, false);
        // 65 s is 1 minute and 5 seconds, shown as 01:05.
        Host.Run(65f);
        Assert.Equal("Time: 01:05", Game.Text("Time_Text"));
    }

    [Fact]
    public void TilemapBordersAreHiddenAtStart()
    {
        Game.Load(3, false);
        // Load has already played the first frame, so both border renderers are off by then.
        Assert.False(GameObject.Find("Tilemap - Graveyard Border").GetComponent<Renderer>().enabled);
        Assert.False(GameObject.Find("Tilemap - Grass Border").GetComponent<Renderer>().enabled);
    }
}
