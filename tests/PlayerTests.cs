/*
 * Checks the player's health display, movement, jumps, dash, ultimate, melee clicks, idle penalty
 * and camera, each in a calm game where only hand-placed enemies act. Input comes in as "axis",
 * "key" and "click" commands, and "wait" moves time forward. Assertions read either the screen
 * summary line or component fields, and cooldown texts are checked against elapsed time to show
 * when each count starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void HealthBarAndTextFollowHealthAndABomberCostsTen()
    {
        Play.Game();
        Play.Place(Play.bomber, 0.8f, 1f);
        // A bomber placed 0.8 units away goes off within 0.02 s and costs 10 health.
        Assert.Contains("health 90 / 100", Play.Run("wait 0.02"));
        Assert.Equal(90f, Play.Find<PlayerHealth>().healthBarSlider.value);
    }

    [Fact]
    public void FillColourBandsAndTheDaysHealCappedAtTheMaximum()
    {
        Play.Game();
        PlayerHealth health = Play.Find<PlayerHealth>();
        Image fill = health.healthBarSlider.fillRect.GetComponent<Image>();
        health.TakeDamage(29);
        // At 71 health the fill is green; at 70 it turns yellow.
        Assert.Equal(Color.green, fill.color);
        health.TakeDamage(1);
        Assert.Equal(Color.yellow, fill.color);
        health.TakeDamage(30);
        // At 40 it is orange, and at 20 red.
        Assert.Equal(new Color(1f, 0.64f, 0f), fill.color);
        health.TakeDamage(20);
        Assert.Equal(Color.red, fill.color);

        WorldTime world = Play.Find<WorldTime>();
        world.dayDuration = 0.2f;
        world.nightDuration = 0.1f;
        // Each cycle lasts 0.3 s; health rising from 20 to 35 as day 2 begins is the start-of-day
        // heal.
        Assert.Contains("health 35 / 100", Play.Run("wait 0.32"));
        Assert.Contains("day 7,", Play.Run("wait 1.5"));
        // Six more day starts by day 7 would push past 100, so the heal stops at the maximum.
        Assert.Equal(100, health.currentHealth);
    }

    [Fact]
    public void AxisMovesAndTurnsThePlayerAndItsAttackBox()
    {
        Play.Game();
        Play.Run("axis -1");
        Play.Run("wait 1");
        // Holding axis -1 for one second carries the player to x -5, a speed of 5 units a second.
        Assert.Equal(-5f, Play.Player.position.x, 1);
        Assert.True(Play.Player.localScale.x > 0f);
        Assert.Equal(-1f, Play.Find<PlayerAttack>().offset.x);
        Play.Run("axis 0.5");
        Play.Run("wait 0.1");
        Assert.True(Play.Player.localScale.x < 0f);
        // A positive axis flips both the scale and the attack box offset to the right side.
        Assert.Equal(1f, Play.Find<PlayerAttack>().offset.x);
    }

    [Fact]
    public void AtMostTwoJumpsUntilTheGroundIsTouchedAgain()
    {
        Play.Game();
        Rigidbody2D body = Play.Player.GetComponent<Rigidbody2D>();
        Play.Run("key W");
        Assert.True(body.velocity.y > 6f);
        Play.Run("wait 0.3");
        Play.Run("key W");
        Assert.True(body.velocity.y > 6f);
        Play.Run("wait 0.3");
        Play.Run("key W");
        // The third press in the air gives no new lift, so two jumps are the limit while airborne.
        Assert.True(body.velocity.y < 4f);
        Play.Run("wait 2");
        Assert.Equal(1f, Play.Player.position.y, 3);
        Play.Run("key W");
        // After landing at y 1, jumping works again.
        Assert.True(body.velocity.y > 6f);
    }

    [Fact]
    public void ShiftDashesWithTheTrailAndDestroysAnEnemyInTheWay()
    {
        Play.Game();
        GameObject boxer = Play.Place(Play.boxer, 5f, 0.5f);
        TrailRenderer trail = Play.Player.GetComponent<TrailRenderer>();
        Play.Run("key LeftShift");
        Assert.True(trail.emitting);
        Assert.Equal(18f, Play.Player.GetComponent<Rigidbody2D>().velocity.x);
        // 1.9 s left after 0.6 s means the dash cooldown is 2.5 s, counted from the press.
        Assert.Contains("Dash: 1.9s", Play.Run("wait 0.6"));
        Assert.False(trail.emitting);
        Assert.True(boxer == null);
        Assert.Equal(9.4f, Play.Player.position.x, 1);
        Play.Run("key LeftShift");
        Assert.Contains("Dash: Ready", Play.Run("wait 2"));
        // A press during the cooldown does nothing: the position stays at 9.4.
        Assert.Equal(9.4f, Play.Player.position.x, 1);
    }

    [Fact]
    public void UltimateStrikesEveryEnemyAfterItsDuration()
    {
        Play.Game();
        PBEHealth sniper = Play.Place(Play.sniper, 9f, 5f).GetComponent<PBEHealth>();
        PBEHealth boxer = Play.Place(Play.boxer, -9f, 0.5f).GetComponent<PBEHealth>();
        Assert.Contains("R: 30.0s", Play.Run("key R"));
        Assert.Equal(2, Engine.Live<ParticleSystem>().Count);
        // One particle effect is made per enemy; the second is parented to the boxer, the second
        // enemy placed.
        Assert.Same(boxer.transform, Engine.Live<ParticleSystem>()[1].transform.parent);
        Play.Run("wait 2.9");
        Assert.Equal(100f, sniper.currentHealth);
        Assert.Contains("R: 26.9s", Play.Run("wait 0.2"));
        // The strike lands between 2.9 s and 3.1 s and takes 50 from each enemy; 26.9 s left at
        // 3.1 s shows the 30 s cooldown started at the press.
        Assert.Equal(50f, sniper.currentHealth);
        Assert.Equal(50f, boxer.currentHealth);
        Assert.Empty(Engine.Live<ParticleSystem>());
    }

    [Fact]
    public void MovingAwayCancelsTheUltimate()
    {
        Play.Game();
        PBEHealth sniper = Play.Place(Play.sniper, 9f, 5f).GetComponent<PBEHealth>();
        Play.Run("key R");
        Play.Run("axis 1");
        Play.Run("wait 0.2");
        Assert.Empty(Engine.Live<ParticleSystem>());
        Play.Run("axis 0");
        Play.Run("key R");
        // 26.7 s left at 3.3 s means the cooldown kept counting from the first press, and the
        // second R started nothing.
        Assert.Contains("R: 26.7s", Play.Run("wait 3.1"));
        Assert.Equal(100f, sniper.currentHealth);
    }

    [Fact]
    public void UltimateCoolsDownForItsFullTimeAfterGoingOff()
    {
        Play.Game();
        Play.Find<PlayerAFKScript>().damageAmount = 0;
        Play.Run("key R");
        Play.Run("wait 3.2");
        Assert.Contains("R: 26.8s", Play.Run("wait 0.02"));
        Assert.Contains("R: 0.2s", Play.Run("wait 26.56"));
        Play.Run("key R");
        // A press while cooling down does not restart the count.
        Assert.Contains("R: Ready", Play.Run("wait 0.2"));
    }

    [Fact]
    public void ClicksHitEnemiesAndBulletsInTheBoxBeside()
    {
        Play.Game();
        Play.Run("axis 1");
        Play.Run("wait 0.02");
        // A brief step right turns the player and its attack box to face right, then it stops at
        // about x 0.1.
        Play.Run("axis 0");
        Play.Place(Play.sniper.GetComponent<SniperScript>().bulletPrefab, 1.2f, 1.2f);
        PBEHealth boxer = Play.Place(Play.boxer, 1.2f, 0.5f).GetComponent<PBEHealth>();
        boxer.maxHealth = 4f;
        Play.Run("click");
        Play.Run("click");
        // Each ordinary click deals 1 damage.
        Assert.Equal(2f, boxer.currentHealth);
        Assert.Contains("enemies 1, bullets 1", Example.Screen());
        // The bullet outlasts two clicks, and both it and the boxer are gone after the third.
        Assert.Contains("enemies 0, bullets 0", Play.Run("click"));
    }

    [Fact]
    public void EveryThirdClickWithinTheComboTimeIsCritical()
    {
        Play.Game();
        PBEHealth boxer = Play.Place(Play.boxer, 0.3f, 0.5f).GetComponent<PBEHealth>();
        Play.Run("click");
        // Waiting 2.1 s lets the combo lapse, so the count starts again from the next click.
        Play.Run("wait 2.1");
        Play.Run("click");
        Play.Run("click");
        Assert.Equal(97f, boxer.currentHealth);
        Play.Run("click");
        // Three ordinary hits take 3, then the third click of the new combo is critical and takes
        // 2.
        Assert.Equal(95f, boxer.currentHealth);
    }

    [Fact]
    public void StandingStillCostsTenEveryThreeSeconds()
    {
        Play.Game();
        Assert.Contains("health 100 / 100", Play.Run("wait 2.9"));
        Assert.Contains("health 90 / 100", Play.Run("wait 0.2"));
        Assert.Contains("health 80 / 100", Play.Run("wait 3"));
    }

    [Fact]
    public void IdlePenaltyOnlyForAStillPlayerWithinTheHeightBand()
    {
        Play.Game();
        PlayerAFKScript afk = Play.Find<PlayerAFKScript>();
        Play.Run("axis 1");
        Assert.Contains("health 100 /", Play.Run("wait 3.1"));
        Play.Run("axis 0");
        afk.maxHeight = 0.9f;
        // With the player at y 1 above maxHeight 0.9, standing still costs nothing.
        Assert.Contains("health 100 /", Play.Run("wait 3.1"));
        afk.maxHeight = 10f;
        afk.minHeight = 1.1f;
        Assert.Contains("health 100 /", Play.Run("wait 0.1"));
        afk.minHeight = 0.5f;
        // Back inside the band, the penalty comes within 0.02 s, so still time kept adding up
        // while the player was outside it.
        Assert.Contains("health 90 /", Play.Run("wait 0.02"));
    }

    [Fact]
    public void CameraFollowsThePlayerOneUnitAboveItsStart()
    {
        Play.Game();
        Transform camera = Play.Find<CameraFollow>().transform;
        Play.Run("axis 1");
        Play.Run("wait 1");
        Play.Run("axis 0");
        Play.Run("wait 3");
        Assert.Equal(5f, camera.position.x, 1);
        // After walking to x 5 the camera catches up in three seconds and keeps y at 1.
        Assert.Equal(1f, camera.position.y, 2);
    }

    [Fact]
    public void CameraStaysBetweenMinXAndMaxX()
    {
        Play.Game();
        CameraFollow camera = Play.Find<CameraFollow>();
        camera.minX = 1f;
        camera.maxX = 3f;
        Play.Run("wait 4");
        // The player at x 0 is below minX, so the camera holds at 1.
        Assert.Equal(1f, camera.transform.position.x, 2);
        Play.Run("axis 1");
        Play.Run("wait 1");
        Play.Run("axis 0");
        Play.Run("wait 4");
        Assert.Equal(3f, camera.transform.position.x, 2);
    }
}
