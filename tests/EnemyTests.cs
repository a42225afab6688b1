/*
 * Tests enemies across modes: where and when they spawn, and how raider waves grow, read from
 * console lines. It also checks how bones, bat caves, tombstones and walls act on them, and how
 * archer arrows hit the player or a wall. Enemies come from the spawn manager's private prefabs
 * through Game.Spawn and are placed on Game.Lane3 points.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// True when the named object lies within 0.05 on both x and y of any of the eight positions in
    /// the spawn manager's private array.
    /// </summary>
    private static bool AtASpawnPoint(string name)
    {
        Vector3 position = GameObject.Find(name).transform.position;
        return Enumerable.Range(0, 8).Any(i => Math.Abs(Game.SpawnPoint(i).x - position.x) < 0.05f
            && Math.Abs(Game.SpawnPoint(i).y - position.y) < 0.05f);
    }

    [Fact]
    public void EnemiesSpawnAtTheSpawnPointsByMode()
    {
        Game.Load(1);
        // In endless mode, a raider and a graverobber are both at spawn points 3.05 s in; 27 s
        // later there is one knight and at least one archer.
        Host.Run(3.05f);
        Assert.True(AtASpawnPoint("Enemy_Raider(Clone)"));
        Assert.True(AtASpawnPoint("Enemy_Graverobber(Clone)"));
        Host.Run(27f);
        Assert.Equal(1, Game.Count("Enemy_Knight(Clone)"));
        Assert.True(Game.Count("Enemy_Archer(Clone)") >= 1);

        // Demo mode brings raiders and archers but neither graverobbers nor knights.
        Game.Load(3);
        Host.Run(31f);
        Assert.True(Game.Count("Enemy_Raider(Clone)") >= 1 && Game.Count("Enemy_Archer(Clone)") >= 1);
        Assert.Equal(0, Game.Count("Enemy_Graverobber(Clone)") + Game.Count("Enemy_Knight(Clone)"));
    }

    [Fact]
    public void WavesOfRaidersGrowByAQuarterOutsideDemo()
    {
        // Console output is captured to read the "Raiders" lines. The finally block restores the
        // old writer even if a run throws.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Game.Load(3);
            Host.Run(46f);
            Game.Load(2);
            Host.Run(184f);
        }
        finally
        {
            Console.SetOut(console);
        }
        string[] raiders = log.ToString().Split('\n').Where(l => l.StartsWith("Raiders")).Select(l => l.Trim()).ToArray();
        // Each expected count is a quarter more than the one before, rounded up: 3 × 1.25 = 3.75
        // gives 4, and 5 × 1.25 = 6.25 gives 7.
        Assert.Equal(new[] { "Raiders: 3", "Raiders: 4", "Raiders: 5", "Raiders: 7" }, raiders);
    }

    [Fact]
    public void BonesHurtAnEnemyOnlyOnceItHasPhasedInAndABoneKillScoresInFull()
    {
        Game.Load(2, false);
        // Lane3(-1) is (-1, -0.25). A bone thrown straight after the spawn does not stop the
        // raider, which walks on down the lane below that point.
        GameObject raider = Game.Spawn("_enemyRaider", Game.Lane3(-1f));
        Game.Press(KeyCode.Space);
        Host.Run(2f);
        Assert.Equal(1, Game.Count("Bone_Thrown(Clone)"));
        Assert.True(raider.transform.position.x < -1f && raider.transform.position.y < Game.Lane3(-1f).y);

        Game.Load(2, false);
        // Lane3(1.5) is (1.5, 1.0). After 3 s, four bones thrown 2 s apart kill the raider, and a
        // freeplay score that started at 0 reads 20.
        raider = Game.Spawn("_enemyRaider", Game.Lane3(1.5f));
        Host.Run(3f);
        for (int i = 0; i < 4; i++)
        {
            Game.Press(KeyCode.Space);
            Host.Run(2f);
        }
        Host.Run(1f);
        Assert.Equal("die", raider.GetComponent<Animator>().trigger);
        Assert.Equal("Score: 20", Game.Text("Score_Text"));
    }

    [Fact]
    public void AKnightBelowHalfHealthWalks()
    {
        Game.Load(2, false);
        GameObject knight = Game.Spawn("_enemyKnight", Game.Lane3(1.5f));
        Host.Run(3f);
        // The knight shows no animator state until four bone hits, then walks.
        for (int i = 0; i < 4; i++)
        {
            Assert.Null(Game.State(knight));
            Game.Press(KeyCode.Space);
            Host.Run(2f);
        }
        Host.Run(1f);
        Assert.Equal("Knight_Walking", Game.State(knight));
    }

    [Fact]
    public void ABatCaveSeesAnEnemyAndItsBatsKillForAQuarterOfThePoints()
    {
        Game.Load(2, false);
        // A batcave is built on the start tile, then the player steps up out of the lane. The
        // first bat appears between 1.9 s and 2.1 s after the raider spawns. Its kill scores 5, a
        // quarter of the 20 a bone kill gives.
        Game.Press(KeyCode.Alpha1);
        Game.Move(0f, 1f, 1f);
        GameObject raider = Game.Spawn("_enemyRaider", Game.Lane3(1.5f));
        Host.Run(1.9f);
        Assert.Equal(0, Game.Count("Defense_Bat(Clone)"));
        Host.Run(0.2f);
        Assert.Equal(1, Game.Count("Defense_Bat(Clone)"));
        Host.Run(16f);
        Assert.Equal("die", raider.GetComponent<Animator>().trigger);
        Assert.Equal("Score: 5", Game.Text("Score_Text"));
    }

    [Fact]
    public void ATombstoneShowsOneOfItsSpritesAndItsGhostsSlowAnEnemyOnce()
    {
        Game.Load(2, false);
        Game.Press(KeyCode.Alpha2);
        Game.Move(0f, 1f, 1f);
        string sprite = GameObject.Find("Defense_Tombstone(Clone)").GetComponent<SpriteRenderer>().sprite.name;
        // The tombstone's sprite is one of its three named variants.
        Assert.Contains(sprite, new[] { "Tombstone 0", "Tombstone 1", "Tombstone 2" });
        Enemy_Raider raider = Game.Spawn("_enemyRaider", Game.Lane3(1.5f)).GetComponent<Enemy_Raider>();
        Host.Run(13f);
        // After 13 s the speed modifier is 0.75, a single slow rather than one stacked per ghost.
        Assert.Equal(0.75f, raider._speedModifier);
    }

    [Fact]
    public void AnEnemyWearsAWallDownThroughItsSpritesAndWalksOn()
    {
        Game.Load(2, false);
        Game.Press(KeyCode.Alpha3);
        Game.Move(0f, 1f, 1f);
        SpriteRenderer wall = GameObject.Find("Defense_Wall(Clone)").GetComponent<SpriteRenderer>();
        GameObject raider = Game.Spawn("_enemyRaider", Game.Lane3(-1f));
        // By 6.5 s the raider is stopped at the wall and stays put for the next 1.5 s while the
        // sprite moves to "Wall 1". It reaches "Wall 2" 1.5 s later, and within 2 s more the wall
        // is gone and the raider has moved further left.
        Host.Run(6.5f);
        float stoppedAt = raider.transform.position.x;
        Host.Run(1.5f);
        Assert.Equal(stoppedAt, raider.transform.position.x);
        Assert.Equal("Wall 1", wall.sprite.name);
        Host.Run(1.5f);
        Assert.Equal("Wall 2", wall.sprite.name);
        Host.Run(2f);
        Assert.Equal(0, Game.Count("Defense_Wall(Clone)"));
        Assert.True(raider.transform.position.x < stoppedAt);
    }

    [Fact]
    public void AnArcherStopsAndItsArrowsHurtThePlayerOrAWall()
    {
        Game.Load(1, false);
        // An archer from spawn point 3 is stopped by 6.5 s, has one arrow out by 8 s and has taken
        // health from 100 to 70 by 12 s.
        GameObject archer = Game.Spawn("_enemyArcher", Game.SpawnPoint(3));
        Host.Run(6.5f);
        Vector3 stopped = archer.transform.position;
        Host.Run(1.5f);
        Assert.Equal(stopped.x, archer.transform.position.x);
        Assert.Equal(1, Game.Count("Enemy_Archer_Arrow(Clone)"));
        Host.Run(4f);
        Assert.Equal("HP: 70", Game.Text("Health_Text"));

        Game.Load(1, false);
        // 40 points pay for exactly one wall, built one step right and up and then left behind.
        // Its arrows then hit the wall: health stays 100 and the wall still stands after 12 s.
        Game.UI.AddScore(40);
        Game.Move(1f, 0f, 1.1f);
        Game.Move(0f, 1f, 0.6f);
        Game.Press(KeyCode.Alpha3);
        Game.Move(-1f, 0f, 1.1f);
        Game.Move(0f, -1f, 0.6f);
        Game.Spawn("_enemyArcher", Game.SpawnPoint(3));
        Host.Run(12f);
        Assert.Equal("HP: 100", Game.Text("Health_Text"));
        Assert.Equal(1, Game.Count("Defense_Wall(Clone)"));
    }
}
