/*
 * Makes this object chase the player once the player is within followRange, and explode once it
 * gets within explosionRange. Update measures the distance every frame and moves toward the
 * player. In range, Freeze stops all further Update work and a coroutine waits explosionDelay
 * seconds before Explode. Explode damages the player only if they are still within explosionRange,
 * and it destroys the bomber either way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BomberScript : MonoBehaviour
{
    public float followRange = 5.0f;  
    public float explosionRange = 2.0f;
    public int damage = 100;
    public float speed = 3.0f;
    public float explosionDelay = 2.0f;

    private Transform player;
    private bool isFollowingPlayer = false;
    private bool isFrozen = false;
    private bool hasExploded = false;


    void Start()
    {
        // Start needs an object tagged Player in the scene, and the bomber keeps that same
        // Transform for its whole life.
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        if (!isFrozen)
        {
            
            float distanceToPlayer = Vector2.Distance(transform.position, player.position);

           
            if (distanceToPlayer < followRange)
            {
                isFollowingPlayer = true;
            }
            else
            {
                isFollowingPlayer = false;
            }

           
            if (isFollowingPlayer && !hasExploded)
            {
                transform.position = Vector2.MoveTowards(transform.position, player.position, speed * Time.deltaTime);

                if (distanceToPlayer < explosionRange)
                {
                    // Freeze has to run before the coroutine starts. With isFrozen set, the next
                    // frames skip Update's body, so the delayed explosion is started only once.
                    Freeze();
                    StartCoroutine(ExplodeWithDelay());
                }
            }
        }
    }

    IEnumerator ExplodeWithDelay()
    {
        yield return new WaitForSeconds(explosionDelay);

        if (!hasExploded) 
        {
            Explode();
        }
    }

    void Explode()
    {
        // The distance is measured again after the delay, so a player who has moved out of range
        // takes no damage.
        if (Vector2.Distance(transform.position, player.position) < explosionRange)
        {
            player.GetComponent<PlayerHealth>().TakeDamage(damage);
        }

        Destroy(gameObject);
    }

    void Freeze()
    {
        isFollowingPlayer = false;
        isFrozen = true;
    }

    private void OnDrawGizmos()
    {
        // Yellow means the bomber is chasing. Once it is frozen, the follow circle turns green.
        Gizmos.color = isFollowingPlayer ? Color.yellow : Color.green;
        Gizmos.DrawWireSphere(transform.position, followRange);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRange);
    }
}
