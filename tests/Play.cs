/*
 * Starts the program the way a player does and feeds it the same text commands as the example,
 * returning the screen string each one produces. Menu clears the engine, registers the example and
 * loads the Menu scene. Game then presses the Play button, and NewGame saves the three enemy
 * prefabs from the new scene's spawners so tests can place enemies by hand. Because the engine
 * state is static, test parallelization is switched off for the whole assembly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as a player does and plays it through the example's commands.
static class Play
{
    /// <summary>
    /// Filled in by NewGame from the current game's spawners and replaced by every new game, so
    /// they are only usable after one has started.
    /// </summary>
    public static GameObject boxer;
    public static GameObject bomber;
    public static GameObject sniper;

    public static string Menu()
    {
        // Clears static engine state left by the previous test before anything is registered or
        // loaded.
        Engine.Reset();
        Example.Register();
        Engine.Load("Menu");
        return Example.Screen();
    }

    public static string Game(bool calm = true)
    {
        Menu();
        return NewGame(calm);
    }

    // A new game from the menu's Play button; a calm one has its spawners switched off.
    public static string NewGame(bool calm = true)
    {
        string screen = Example.Run("button LoadGame");
        List<EnemySpawnerScript> spawners = Engine.Live<EnemySpawnerScript>();
        // Assumes the boxer spawner comes first in Engine.Live's order and the bomber spawner
        // second.
        boxer = spawners[0].enemyPrefab;
        bomber = spawners[1].enemyPrefab;
        sniper = Object.FindObjectOfType<SniperSpawnerScript>().sniperPrefab;
        if (calm)
        {
            // The prefabs are saved first, so they stay available after their spawners are
            // switched off.
            spawners.ForEach(s => s.gameObject.SetActive(false));
            Object.FindObjectOfType<SniperSpawnerScript>().gameObject.SetActive(false);
        }
        return screen;
    }

    public static string Run(string command)
    {
        return Example.Run(command);
    }

    public static GameObject Place(GameObject prefab, float x, float y)
    {
        return Object.Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
    }

    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    public static Transform Player
    {
        // Looked up by tag on every read, so it finds the new player after a restart.
        get { return GameObject.FindGameObjectWithTag("Player").transform; }
    }
}
