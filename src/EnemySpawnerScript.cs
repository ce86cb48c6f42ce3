/*
 * Spawns enemyPrefab just above the top of the ground collider, at a random x across its width. A
 * spawn is tried every spawnInterval seconds, but only once the world day has reached startDay. At
 * night the interval is halved, so 5 s becomes 2.5 s. Positions closer to the player than
 * safeDistanceFromPlayer are rejected.
 */
using UnityEngine;

public class EnemySpawnerScript : MonoBehaviour
{
    public GameObject enemyPrefab;
    public float spawnInterval = 5f;
    public BoxCollider2D groundCollider;
    public Transform playerTransform;
    public WorldTime worldTime;
    public float safeDistanceFromPlayer = 5f;
    public int startDay = 1;

    private float lastSpawnTime;

    void Update()
    {
        float dynamicSpawnInterval = spawnInterval;

        if (worldTime.IsNightTime())
        {
            dynamicSpawnInterval /= 2f;
        }

        // lastSpawnTime starts at 0, so the first attempt comes when Time.time reaches the
        // interval. The timer resets even when SpawnEnemy gives up without spawning.
        if (Time.time >= lastSpawnTime + dynamicSpawnInterval && worldTime.GetCurrentDay() >= startDay)
        {
            SpawnEnemy();
            lastSpawnTime = Time.time;
        }
    }

    void SpawnEnemy()
    {
        Vector2 spawnPosition = GetRandomSpawnPosition();
        int maxAttempts = 10;
        int currentAttempt = 0;

        // Up to 10 re-rolls after the first pick, as the sniper spawner does; if all are rejected,
        // for instance when the whole ground lies within safeDistanceFromPlayer, nothing spawns
        // this interval.
        while (Vector2.Distance(spawnPosition, playerTransform.position) < safeDistanceFromPlayer && currentAttempt < maxAttempts)
        {
            spawnPosition = GetRandomSpawnPosition();
            currentAttempt++;
        }

        // This repeats the distance test after the loop, because the last re-roll may still be too
        // close.
        if (Vector2.Distance(spawnPosition, playerTransform.position) < safeDistanceFromPlayer)
        {
            return;
        }

        Instantiate(enemyPrefab, new Vector3(spawnPosition.x, spawnPosition.y, 0f), Quaternion.identity);
    }

    Vector2 GetRandomSpawnPosition()
    {
        float randomX = Random.Range(groundCollider.bounds.min.x, groundCollider.bounds.max.x);

        // The spawn point sits 0.5 units above the top edge of the ground collider.
        float spawnY = groundCollider.bounds.max.y + 0.5f;
        return new Vector2(randomX, spawnY);
    }
}
