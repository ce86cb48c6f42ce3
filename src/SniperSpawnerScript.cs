/*
 * Spawns snipers at a fixed height spawnYCoordinate and a random x across the ground collider's
 * width. A spawn is tried every spawnInterval seconds, halved at night, once the world day reaches
 * startDay. A position is rejected if it is within safeDistanceFromPlayer of the player or if any
 * collider lies within 1 unit of it.
 */
using UnityEngine;

public class SniperSpawnerScript : MonoBehaviour
{
    public GameObject sniperPrefab;
    public float spawnYCoordinate = 5f; 
    public float spawnInterval = 5f;
    public Transform playerTransform;
    public WorldTime worldTime; 
    public float safeDistanceFromPlayer = 5f;
    public int startDay = 1;

    private float lastSpawnTime;
    public BoxCollider2D groundCollider; 

    void Update()
    {
        float dynamicSpawnInterval = spawnInterval;

        if (worldTime.IsNightTime())
        {
            dynamicSpawnInterval /= 2f; 
        }

        // lastSpawnTime is updated even when no valid position was found, so the next attempt
        // waits a full interval.
        if (Time.time >= lastSpawnTime + dynamicSpawnInterval && worldTime.GetCurrentDay() >= startDay)
        {
            SpawnSniper();
            lastSpawnTime = Time.time;
        }
    }

    Vector2 GetRandomSpawnPosition()
    {
   
        float randomX = Random.Range(groundCollider.bounds.min.x, groundCollider.bounds.max.x);
        return new Vector2(randomX, spawnYCoordinate);
    }

    void SpawnSniper()
    {
        Vector2 spawnPosition = GetRandomSpawnPosition();
        int maxAttempts = 10;
        int currentAttempt = 0;

        // There are up to 10 re-rolls after the first pick. Each re-roll repeats both the distance
        // test and the occupancy test.
        while ((Vector2.Distance(spawnPosition, playerTransform.position) < safeDistanceFromPlayer || IsPositionOccupied(spawnPosition)) && currentAttempt < maxAttempts)
        {
            spawnPosition = GetRandomSpawnPosition();
            currentAttempt++;
        }

        // Both conditions are checked again, because the loop can end on its attempt limit with a
        // rejected position.
        if (Vector2.Distance(spawnPosition, playerTransform.position) >= safeDistanceFromPlayer && !IsPositionOccupied(spawnPosition))
        {
            Instantiate(sniperPrefab, new Vector3(spawnPosition.x, spawnYCoordinate, 0f), Quaternion.identity);
        }
    }

    bool IsPositionOccupied(Vector2 position)
    {
        float checkRadius = 1f; 
        // Any collider on any layer counts, including the ground and the player. If the ground's
        // collider comes within 1 unit of spawnYCoordinate, every position is occupied and no
        // sniper spawns.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(position, checkRadius);

        if (hitColliders.Length > 0)
        {
            return true;
        }

        return false;
    }
}
