/*
 * Stays in place, faces the player by flipping its x scale, and fires bulletPrefab at the player
 * every shootingInterval seconds. Aiming uses the player's position at the moment of firing. The
 * shooting loop starts in Start and runs for as long as the object lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SniperScript : MonoBehaviour
{
    public GameObject bulletPrefab;
    public float bulletSpeed = 5f;
    public float shootingInterval = 1f;

    private Transform player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        StartCoroutine(ShootAtPlayerInterval());
    }

    void Update()
    {
        LookAtPlayer();
    }

    IEnumerator ShootAtPlayerInterval()
    {
        while (true)
        {
            // The wait comes first, so the first shot is fired one interval after the sniper
            // spawns.
            yield return new WaitForSeconds(shootingInterval);
            ShootAtPlayer();
        }
    }

    void ShootAtPlayer()
    {
        if (player == null)
        {
            return;
        }

        // The direction is reduced to 2D before normalising, so the bullet moves at exactly
        // bulletSpeed in the plane. If the player is 3 right and 4 up, the velocity is (3, 4) at
        // speed 5.
        Vector2 direction = ((Vector2)(player.position - transform.position)).normalized;

        GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity);

        // The bullet prefab must have a Rigidbody2D. The bullet's own script handles its lifetime
        // and hits.
        Rigidbody2D bulletRigidbody = bullet.GetComponent<Rigidbody2D>();
        bulletRigidbody.velocity = direction * bulletSpeed;
    }

    void LookAtPlayer()
    {
        Vector3 direction = player.position - transform.position;

        if (direction.x < 0)
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else if (direction.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
    }
}
