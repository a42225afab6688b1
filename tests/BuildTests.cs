/*
 * Tests building defences with number keys. The score pays for each build, and the highlighted
 * tile decides where the defence goes. An icon's alpha dims after its defence is built. Scene 2
 * builds for free with no cooldown.
 */
using UnityEngine;
using Xunit;

public class BuildTests
{
    /// <summary>
    /// Reads the alpha of an icon's material colour: 1 while its defence can be built, 0.5 right
    /// after one was built.
    /// </summary>
    private static float IconAlpha(string icon)
    {
        return GameObject.Find(icon).GetComponent<Renderer>().material.color.a;
    }

    [Fact]
    public void KeysBuildEachDefenceForItsCostOnTheHighlightedTile()
    {
        Game.Load(1, false);
        Game.UI.AddScore(180);
        Host.Step();
        Assert.Equal(1f, IconAlpha("Batcave_Icon"));
        Game.Press(KeyCode.Alpha1);
        // The first batcave lands at x -2.5, the tile under the player's starting x.
        Assert.Equal(-2.5f, GameObject.Find("Defense_Batcave(Clone)").transform.position.x);
        // Each Move holds right for 0.6 s and then releases, so 1.2 s of movement separates the
        // batcave from the wall.
        Game.Move(1f, 0f, 0.6f);
        Game.Press(KeyCode.Alpha2);
        Game.Move(1f, 0f, 0.6f);
        Game.Press(KeyCode.Alpha3);
        // The 180 points cover the batcave, tombstone and wall exactly, leaving 0.
        Assert.Equal("Score: 0", Game.Text("Score_Text"));
        Assert.Equal(-1.5f, GameObject.Find("Defense_Wall(Clone)").transform.position.x);
        Assert.Equal(-1.5f, GameObject.Find("Build_Tile").transform.position.x);
        Assert.Equal(1, Game.Count("Defense_Tombstone(Clone)"));
        Assert.Equal(0.5f, IconAlpha("Wall_Icon"));

        // R hides the build tile's renderer, and a second R shows it again.
        Game.Press(KeyCode.R);
        Assert.False(GameObject.Find("Build_Tile").GetComponent<Renderer>().enabled);
        Game.Press(KeyCode.R);
        Assert.True(GameObject.Find("Build_Tile").GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void NothingIsBuiltWithoutTheScoreDuringTheCooldownOrOnAnOccupiedTile()
    {
        Game.Load(1, false);
        // With a score of 0, key 3 builds no wall.
        Game.Press(KeyCode.Alpha3);
        Assert.Equal(0, Game.Count("Defense_Wall(Clone)"));

        Game.UI.AddScore(200);
        Game.Press(KeyCode.Alpha3);
        // Key 1 on the tile that already holds the wall builds no batcave.
        Game.Press(KeyCode.Alpha1);
        Assert.Equal(1, Game.Count("Defense_Wall(Clone)"));
        Assert.Equal(0, Game.Count("Defense_Batcave(Clone)"));
        Game.Move(1f, 0f, 0.6f);
        // A new tile is not enough while the wall cools down; after 10 s it builds again. Two
        // walls at 40 each take 200 down to 120.
        Game.Press(KeyCode.Alpha3);
        Assert.Equal(1, Game.Count("Defense_Wall(Clone)"));
        Assert.Equal(0.5f, IconAlpha("Wall_Icon"));
        Host.Run(10f);
        Game.Press(KeyCode.Alpha3);
        Assert.Equal(2, Game.Count("Defense_Wall(Clone)"));
        Assert.Equal("Score: 120", Game.Text("Score_Text"));
    }

    [Fact]
    public void FreeplayBuildsForNothingWithoutCooldownsAndShowsNoHealthOrIntruders()
    {
        // Freeplay leaves the health and intruder texts empty, builds two batcaves back to back
        // and keeps the icon at full alpha.
        Game.Load(2, false);
        Assert.Equal("", Game.Text("Health_Text"));
        Assert.Equal("", Game.Text("Intruder_Text"));
        Game.Press(KeyCode.Alpha1);
        Game.Move(1f, 0f, 0.6f);
        Game.Press(KeyCode.Alpha1);
        Assert.Equal(2, Game.Count("Defense_Batcave(Clone)"));
        Assert.Equal(1f, IconAlpha("Batcave_Icon"));
    }
}
