/*
 * Checks the scene flow from the outside: menu buttons, pausing, game over and restart, and day
 * counting, comparing the returned screen strings, which begin with the scene name. Pausing is
 * checked through Time.timeScale, Time.time and an enemy's health and position. Quitting is
 * checked through console output and Engine.quit.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void MenuButtonsOpenTheScenesAndQuit()
    {
        Assert.Equal("Menu", Play.Menu());
        Assert.Equal("Controls", Play.Run("button LoadControls"));
        Assert.Equal("Menu", Play.Run("button ReturnToMenu"));
        // Time is stopped before Play is pressed to show that starting a game sets the time scale
        // back to 1.
        Time.timeScale = 0f;
        Assert.StartsWith("Game:", Play.Run("button LoadGame"));
        Assert.Equal(1f, Time.timeScale);

        Play.Menu();
        StringWriter log = new StringWriter();
        // Console output is captured to read the quit button's message, then sent back to standard
        // output with AutoFlush so later writes still appear.
        Console.SetOut(log);
        Play.Run("button QuitGame");
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Equal("Quit click", log.ToString().Trim());
        Assert.True(Engine.quit);
    }

    [Fact]
    public void EscapePausesTimeAndAttacksUntilResumed()
    {
        Play.Game();
        PBEHealth boxer = Play.Place(Play.boxer, 0.8f, 0.5f).GetComponent<PBEHealth>();
        Assert.EndsWith("PAUSED", Play.Run("key Escape"));
        Assert.Equal(0f, Time.timeScale);
        float pausedAt = Time.time, boxerAt = boxer.transform.position.x;
        Play.Run("click");
        Play.Run("wait 2");
        Assert.Equal(pausedAt, Time.time);
        // While paused, neither time, a click's damage nor the boxer's movement goes on.
        Assert.Equal(100f, boxer.currentHealth);
        Assert.Equal(boxerAt, boxer.transform.position.x);

        Assert.DoesNotContain("PAUSED", Play.Run("key Escape"));
        Play.Run("wait 0.1");
        Assert.True(Time.time > pausedAt);
        Play.Run("key Escape");
        // Resume unpauses just as a second Escape does.
        Assert.DoesNotContain("PAUSED", Play.Run("button Resume"));
        Assert.Equal(1f, Time.timeScale);

        Play.Run("key Escape");
        Assert.Equal("Menu", Play.Run("button LoadMenu"));
        Play.Game();
        Play.Run("key Escape");
        Play.Run("button QuitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void NewGameAfterLeavingAPausedGameIsNotPaused()
    {
        Play.Game();
        Play.Run("key Escape");
        Play.Run("button LoadMenu");
        Play.NewGame();
        PBEHealth boxer = Play.Place(Play.boxer, 0.8f, 0.5f).GetComponent<PBEHealth>();
        Play.Run("click");
        // A click dealing damage shows the new game starts unpaused even though the previous one
        // was left while paused.
        Assert.Equal(99f, boxer.currentHealth);
        Assert.EndsWith("PAUSED", Play.Run("key Escape"));
    }

    [Fact]
    public void DeathSavesTheDaysSurvivedAndShowsThem()
    {
        Play.Game();
        WorldTime world = Play.Find<WorldTime>();
        world.dayDuration = 0.2f;
        world.nightDuration = 0.1f;
        Play.Run("wait 0.62");
        Assert.Equal(3, world.GetCurrentDay());
        Play.Find<PlayerHealth>().TakeDamage(1000);
        // Dying on day 3 reports 2 days survived, one less than the current day.
        Assert.Equal("GameOver: Days Survived: 2", Play.Run("wait 0.02"));
        Assert.StartsWith("Game:", Play.Run("button RestartGame"));

        Play.Find<PlayerHealth>().TakeDamage(1000);
        Play.Run("wait 0.02");
        // A restarted game counts days from scratch: dying at once reports 0.
        Assert.Equal("GameOver: Days Survived: 0", Example.Screen());
        Assert.Equal("Menu", Play.Run("button ReturnToMenu"));
    }

    [Fact]
    public void WorldTimeCountsDaysWithANightInEach()
    {
        Play.Game();
        WorldTime world = Play.Find<WorldTime>();
        world.dayDuration = 1f;
        world.nightDuration = 0.5f;
        int changedTo = 0;
        world.DayChanged += (sender, day) => changedTo = day;
        Assert.Contains("day 1,", Example.Screen());

        Assert.Contains("day 1 night,", Play.Run("wait 1.1"));
        // Night falling raises no DayChanged event.
        Assert.Equal(0, changedTo);

        Assert.Contains("day 2,", Play.Run("wait 0.5"));
        // The event fires when day 2 begins and passes the new day number.
        Assert.Equal(2, changedTo);
    }
}
