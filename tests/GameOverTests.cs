/*
 * Tests the end of a game. Enemies that reach the player cost health and die, except in freeplay.
 * Health at 0 or below, a third intruder or a grave robber reaching the grass brings the death
 * state, then the game-over screen with the clock stopped. R restarts endless mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameOverTests
{
    [Fact]
    public void EnemiesTouchingThePlayerCostHealthAndDieButNotInFreeplay()
    {
        Game.Load(1, false);
        // From Lane3(-1) the raider reaches the player within 7 s, costing 30 health and getting
        // the "die" trigger; a graverobber on the player costs 20 more and is removed.
        GameObject raider = Game.Spawn("_enemyRaider", Game.Lane3(-1f));
        Host.Run(7f);
        Assert.Equal("HP: 70", Game.Text("Health_Text"));
        Assert.Equal("die", raider.GetComponent<Animator>().trigger);
        Game.Spawn("_enemyGraverobber", Game.Player.transform.position);
        Host.Run(0.1f);
        Assert.Equal("HP: 50", Game.Text("Health_Text"));
        Assert.Equal(0, Game.Count("Enemy_Graverobber(Clone)"));

        Game.Load(2, false);
        // In freeplay, four raiders on the player together do not bring the death state.
        for (int i = 0; i < 4; i++)
        {
            Game.Spawn("_enemyRaider", Game.Player.transform.position);
        }
        Host.Run(0.1f);
        Assert.NotEqual("Player_Death", Game.State(Game.Player));
    }

    [Fact]
    public void HealthAtZeroOrBelowEndsTheGameAndRRestartsTheMode()
    {
        Game.Load(1, false);
        // The rounds deal 30 + 30 + 20 + 20 = 100 and 4 × 30 = 120; both show "HP: 0", so the text
        // never goes below zero.
        foreach (string[] hits in new[] { new[] { "_enemyRaider", "_enemyRaider", "_enemyGraverobber", "_enemyGraverobber" },
            new[] { "_enemyRaider", "_enemyRaider", "_enemyRaider", "_enemyRaider" } })
        {
            foreach (string enemy in hits)
            {
                Game.Spawn(enemy, Game.Player.transform.position);
            }
            Host.Run(1f);
            Assert.Equal("HP: 0", Game.Text("Health_Text"));
            Assert.Equal("Player_Death", Game.State(Game.Player));
            // The game-over image waits more than a second after the death state, and the clock
            // stays at the time it showed at death.
            Assert.False(Scenes.gameOverImage.activeSelf);
            string time = Game.Text("Time_Text");
            Host.Run(1.1f);
            Assert.True(Scenes.gameOverImage.activeSelf && Scenes.restartText.activeSelf);
            Assert.Equal(time, Game.Text("Time_Text"));

            Game.Press(KeyCode.Escape);
            Game.Press(KeyCode.Escape);
            // After two Escape presses, R and one more frame reload EndlessMode at full health.
            Game.Press(KeyCode.R);
            Host.Step();
            Assert.Equal("EndlessMode", SceneManager.GetActiveScene().name);
            Assert.Equal("HP: 100", Game.Text("Health_Text"));
        }
    }

    [Fact]
    public void TheThirdIntruderEndsTheGame()
    {
        Game.Load(1, false);
        // Raiders from spawn points 0, 1 and 7 intrude: two have by 30 s and the third by 46 s,
        // after which the clock freezes and the game-over image shows by 48 s.
        foreach (int point in new[] { 0, 1, 7 })
        {
            Game.Spawn("_enemyRaider", Game.SpawnPoint(point));
        }
        Host.Run(30f);
        Assert.Equal("Intruders: 2", Game.Text("Intruder_Text"));
        Host.Run(16f);
        Assert.Equal("Intruders: 3", Game.Text("Intruder_Text"));
        string time = Game.Text("Time_Text");
        Host.Run(2f);
        Assert.True(Scenes.gameOverImage.activeSelf);
        Assert.Equal(time, Game.Text("Time_Text"));
        Game.Press(KeyCode.Escape);
        Game.Press(KeyCode.Escape);
        // After game over, two Escape presses leave the pause menu shut.
        Assert.False(Scenes.pauseMenu.activeSelf);
    }

    [Fact]
    public void AGraveRobberTurnsBackAtTheGraveyardAndEndsTheGameAtTheGrass()
    {
        Game.Load(1, false);
        // The robber from spawn point 7 turns back by 44 s without counting as an intruder. By 84
        // s the player faces north, and by 94 s it is dead.
        GameObject robber = Game.Spawn("_enemyGraverobber", Game.SpawnPoint(7));
        Host.Run(44f);
        Assert.Equal("Robber_returning", Game.State(robber));
        Assert.Equal("Intruders: 0", Game.Text("Intruder_Text"));
        Host.Run(40f);
        Assert.Equal("Static N", Game.State(Game.Player));
        Host.Run(10f);
        Assert.Equal("Player_Death", Game.State(Game.Player));
    }
}
