/*
 * A projectile that removes itself after 3 seconds. When it touches a Player-tagged trigger, it
 * deals damage through PlayerHealth and is destroyed. It is also destroyed on Ground, and any
 * other tag lets it pass through.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public int damage = 10;
    private float lifetime = 3.0f;
    private float timeSinceCreated;

    void Start()
    {
        timeSinceCreated = 0;
    }

    void Update()
    {
        timeSinceCreated += Time.deltaTime;

        if (timeSinceCreated >= lifetime)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D hitInfo)
    {
        if (hitInfo.CompareTag("Player"))
        {
            PlayerHealth playerHealth = hitInfo.GetComponent<PlayerHealth>();

            if (playerHealth != null)
            {
                playerHealth.TakeDamage(damage);
            }

            // The bullet is destroyed even when the player object has no PlayerHealth.
            Destroy(gameObject);
        }
        else if (hitInfo.CompareTag("Ground"))
        {
            Destroy(gameObject);
        }
    }
}
