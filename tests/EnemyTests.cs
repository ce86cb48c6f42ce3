/*
 * Checks enemy spawning and enemy behaviour by driving a whole game through Play's text commands,
 * then reading either the screen summary or the live components. Each test starts a fresh game;
 * Play.Game(false) leaves the spawners running, while the default calm game switches them off so
 * only enemies placed by hand act. Simulated time moves only through "wait" commands, so each pair
 * of waits brackets the moment a rule takes effect. Public fields on found components and prefabs
 * are changed first so a rule shows up within a few seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void SpawnerPutsAnEnemyOnTheGroundEveryInterval()
    {
        Play.Game(false);
        // No enemy by 4.9 s and one by 5.1 s puts the first boxer spawn at about five seconds.
        Assert.Contains("enemies 0", Play.Run("wait 4.9"));
        Assert.Contains("enemies 1", Play.Run("wait 0.2"));
        Transform boxer = Play.Find<BoxerScript>().transform;
        // Spawned boxers stand at ground height 0.5 and more than 4.5 units to either side of the
        // player at x 0.
        Assert.Equal(0.5f, boxer.position.y, 2);
        Assert.True(Mathf.Abs(boxer.position.x) > 4.5f);
        Assert.Contains("enemies 2", Play.Run("wait 5"));
    }

    [Fact]
    public void SpawnsComeTwiceAsOftenAtNightAndNotBeforeStartDay()
    {
        Play.Game(false);
        Play.Find<PlayerHealth>().currentHealth = 100000;
        WorldTime world = Play.Find<WorldTime>();
        // A day of 10.1 s rather than 10 keeps the spawn due at about ten seconds inside daytime.
        world.dayDuration = 10.1f;
        world.nightDuration = 10f;
        Play.Run("wait 11");
        Assert.Equal(2, Engine.Live<BoxerScript>().Count);
        Assert.Contains("night", Play.Run("wait 8"));
        // Three more boxers in roughly eight seconds of night means night spawns come about twice
        // as often as the daytime five-second interval.
        Assert.Equal(5, Engine.Live<BoxerScript>().Count);
        Assert.Empty(Engine.Live<BomberScript>());
        // The bomber spawner stays idle through day 1 and produces one bomber once day 2 has
        // begun, at about 20.1 s.
        Assert.Contains("day 2,", Play.Run("wait 1.5"));
        Assert.Single(Engine.Live<BomberScript>());
    }

    [Fact]
    public void SpawnsKeepTheirDistanceFromThePlayer()
    {
        Play.Game(false);
        Play.Find<PlayerHealth>().currentHealth = 100000;
        // Setting speed on the prefab, not an instance, stops every boxer cloned afterwards, so
        // each stays where it spawned.
        Play.boxer.GetComponent<BoxerScript>().speed = 0f;
        EnemySpawnerScript spawner = Engine.Live<EnemySpawnerScript>()[0];
        spawner.spawnInterval = 0.02f;
        spawner.safeDistanceFromPlayer = 20f;
        // At one spawn every 0.02 s, one second allows about fifty attempts, hence the check for
        // more than forty.
        Play.Run("wait 1");
        List<BoxerScript> boxers = Engine.Live<BoxerScript>();
        Assert.True(boxers.Count > 40);
        // The 19.9 bound leaves a small tolerance below the 20-unit safe distance.
        Assert.All(boxers, b => Assert.True(Mathf.Abs(b.transform.position.x) >= 19.9f));
        spawner.safeDistanceFromPlayer = 1000f;
        Play.Run("wait 1");
        // With a safe distance no spot can meet, the count stays unchanged, so a blocked spawn is
        // skipped rather than placed closer.
        Assert.Equal(boxers.Count, Engine.Live<BoxerScript>().Count);
    }

    [Fact]
    public void SniperSpawnerPlacesSnipersAtItsHeightClearOfOthers()
    {
        Play.Game(false);
        Play.Find<PlayerHealth>().currentHealth = 100000;
        SniperSpawnerScript spawner = Play.Find<SniperSpawnerScript>();
        spawner.startDay = 1;
        spawner.spawnInterval = 0.1f;
        Play.Run("wait 3");
        List<SniperScript> snipers = Engine.Live<SniperScript>();
        float[] xs = snipers.Select(s => s.transform.position.x).OrderBy(x => x).ToArray();
        Assert.True(xs.Length > 10);
        // Every sniper spawns at y 5 and at least 5 units from the player.
        Assert.All(snipers, s => Assert.Equal(5f, s.transform.position.y));
        Assert.All(snipers, s => Assert.True(Vector2.Distance(s.transform.position, Play.Player.position) >= 5f));
        // Skip(1).Zip pairs each sorted x with the one before it, so this checks that neighbouring
        // snipers are more than 1.5 apart.
        Assert.All(xs.Skip(1).Zip(xs), p => Assert.True(p.First - p.Second > 1.5f));
    }

    [Fact]
    public void SniperSpawnerGivesUpWhenNoSpotIsFree()
    {
        Play.Game(false);
        SniperSpawnerScript spawner = Play.Find<SniperSpawnerScript>();
        spawner.startDay = 1;
        spawner.safeDistanceFromPlayer = 1000f;
        // The wait returning at all shows the search for a free spot ends when none exists.
        Play.Run("wait 6");
        Assert.Empty(Engine.Live<SniperScript>());
    }

    [Fact]
    public void BoxerWalksToThePlayerAndPunchesAfterHalfASecondThenEveryCooldown()
    {
        Play.Game();
        // Zeroing the idle penalty leaves the boxer's punches as the only thing that changes
        // health.
        Play.Find<PlayerAFKScript>().damageAmount = 0;
        Transform boxer = Play.Place(Play.boxer, 5f, 0.5f).transform;
        Play.Run("wait 1");
        // Starting at x 5, the boxer stops at x 2 within a second, with its scale flipped negative
        // to face the player.
        Assert.Equal(2f, boxer.position.x, 1);
        Assert.True(boxer.localScale.x < 0f);
        Assert.Contains("health 100 /", Play.Run("wait 0.6"));
        // The first punch lands between 1.6 s and 1.7 s, and the next one between 3.1 s and 3.2 s,
        // about 1.5 s later.
        Assert.Contains("health 90 /", Play.Run("wait 0.1"));
        Assert.Contains("health 90 /", Play.Run("wait 1.4"));
        Assert.Contains("health 80 /", Play.Run("wait 0.1"));
    }

    [Fact]
    public void BomberChasesThenExplodesOnAPlayerStillInRange()
    {
        Play.Game();
        GameObject far = Play.Place(Play.bomber, -8f, 1f);
        GameObject bomber = Play.Place(Play.bomber, 4.5f, 1f);
        bomber.GetComponent<BomberScript>().damage = 30;
        Play.Run("wait 1.5");
        Assert.InRange(bomber.transform.position.x, 1.8f, 2f);
        Assert.Contains("health 100 /", Play.Run("wait 1.2"));
        Assert.Contains("health 70 /", Play.Run("wait 0.2"));
        // Comparing with null is how these tests detect that an object has been destroyed.
        Assert.True(bomber == null);
        // The bomber placed at x -8 never moves, so only the one within reach chases.
        Assert.Equal(-8f, far.transform.position.x);
    }

    [Fact]
    public void BomberBlastMissesAPlayerWhoLeftItsRange()
    {
        Play.Game();
        GameObject bomber = Play.Place(Play.bomber, 2.5f, 1f);
        Play.Run("wait 0.5");
        // The player walks left after 0.5 s, so it has left the blast range by the time the bomber
        // goes off.
        Play.Run("axis -1");
        Assert.Contains("health 100 /", Play.Run("wait 2.5"));
        Assert.True(bomber == null);
    }

    [Fact]
    public void SniperFacesThePlayerAndShootsBulletsThatHurtIt()
    {
        Play.Game();
        Transform sniper = Play.Place(Play.sniper, -4f, 1f).transform;
        Play.Run("wait 0.1");
        // A sniper left of the player gets a positive scale x, which faces it right, toward the
        // player.
        Assert.True(sniper.localScale.x > 0f);
        Assert.Contains("bullets 1", Play.Run("wait 1"));
        Assert.Equal(new Vector2(5f, 0f), Play.Find<Bullet>().GetComponent<Rigidbody2D>().velocity);
        // The bullet flies at 5 units a second, hits for 10 and is removed; the expected string
        // shows the whole summary line.
        Assert.Contains("health 90 / 100, Dash: Ready, R: Ready, enemies 1, bullets 0", Play.Run("wait 0.8"));
    }

    [Fact]
    public void BulletIsGoneOnTheGroundOrAfterItsLifetime()
    {
        Play.Game();
        GameObject prefab = Play.sniper.GetComponent<SniperScript>().bulletPrefab;
        GameObject falling = Play.Place(prefab, 10f, 2f);
        falling.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -5f);
        GameObject floating = Play.Place(prefab, -10f, 5f);
        Play.Run("wait 0.5");
        // A bullet falling at 5 units a second from y 2 is gone within 0.5 s of reaching the
        // ground.
        Assert.True(falling == null);
        Play.Run("wait 2.4");
        Assert.True(floating != null);
        Play.Run("wait 0.2");
        // A bullet that touches nothing survives 2.9 s and is gone by 3.1 s, so its lifetime is
        // about three seconds.
        Assert.True(floating == null);
    }

    [Fact]
    public void EnemiesPassThroughEachOther()
    {
        Play.Game();
        Play.Place(Play.sniper, 10f, 2f);
        GameObject boxer = Play.Place(Play.boxer, 10f, 4f);
        boxer.GetComponent<BoxerScript>().speed = 0f;
        Play.Run("wait 1.5");
        // The boxer dropped onto the sniper falls through it to ground height 0.5 instead of
        // resting on it.
        Assert.Equal(0.5f, boxer.transform.position.y, 2);
    }
}
