/*
 * Enemy health. currentHealth is public and can be changed from outside, so the death check runs
 * in every physics step as well as after each TakeDamage.
 */
using UnityEngine;

public class PBEHealth : MonoBehaviour
{
    public float maxHealth = 100f;
    public float currentHealth;

    void Start()
    {
        currentHealth = maxHealth;
    }

    private void FixedUpdate()
    {
        Die();
    }

    public void TakeDamage(float damage)
    {
        currentHealth -= damage;

        Die();
    }

    private void Die()
    {
        if (currentHealth <= 0)
        {
            Destroy(gameObject);
        }
    }
}
