/*
 * Damages the player by damageAmount every damageInterval seconds while they stay within
 * movementThreshold of a saved spot and their height is between minHeight and maxHeight, both
 * limits included.
 */
using UnityEngine;

public class PlayerAFKScript : MonoBehaviour
{
    public float movementThreshold = 1f;
    public float damageInterval = 3f;
    public int damageAmount = 10;
    public float minHeight = 0.5f;
    public float maxHeight = 10f;
    private Vector2 lastPosition;
    private float timer;
    void Start()
    {
        lastPosition = transform.position;
        timer = 0f;
    }

    void Update()
    {
        CheckMovement();
    }

    void CheckMovement()
    {
        // The saved spot only moves once the player has gone more than the threshold away from it.
        // Slow drifting therefore builds up until it passes 1 unit.
        if (Vector2.Distance(transform.position, lastPosition) > movementThreshold)
        {
            
            lastPosition = transform.position;
            timer = 0f;
        }
        else
        {
            timer += Time.deltaTime;
            // Outside the height band the timer keeps growing. On coming back into the band, a
            // timer that is already past the interval causes damage on the very next frame.
            if (timer >= damageInterval && InSpecificHeight())
            {
                ApplyDamage();
                timer = 0f;
            }
        }
    }

    bool InSpecificHeight()
    {
        float height = transform.position.y;
        return height >= minHeight && height <= maxHeight;
    }

    void ApplyDamage()
    {
        Debug.Log("Applying " + damageAmount + " damage to the player due to inactivity within specific height.");
        GetComponent<PlayerHealth>().TakeDamage(damageAmount);
    }
}
