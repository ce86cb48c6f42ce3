/*
 * Gives a bullet hit points that the player's attacks can lower. It is destroyed at zero or below.
 */
using UnityEngine;

public class BulletHealth : MonoBehaviour
{
    public int maxHealth = 3;
    private int currentHealth;

    void Start()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage;

        if (currentHealth <= 0)
        {
            Destroy(gameObject);
        }
    }
}
