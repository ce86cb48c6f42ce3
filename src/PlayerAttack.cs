/*
 * On a left click while the game is not paused, damages every collider on enemyLayer inside a
 * square at the player's position plus offset. Enemy-tagged objects take damage through PBEHealth
 * and Bullet-tagged ones through BulletHealth. A combo counter resets when clicks are more than
 * comboTimeLimit apart. Every third hit in a chain deals criticalHitMultiplier times the damage
 * and then starts the count again. With the defaults, three quick clicks deal 1, 1 and 2.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    public LayerMask enemyLayer;

    public float attackRange = 1f;
    public float baseDamage = 1f;
    public float comboTimeLimit = 2f;
    public float criticalHitMultiplier = 2f;
    public Vector3 offset;

    private float lastAttackTime;
    private int comboCount;

    void Start()
    {
        // Starting one window in the past means the first click always begins a new combo.
        lastAttackTime = -comboTimeLimit;
        comboCount = 0;
        // The offset starts at zero. PlayerScript sets it to one unit left or right as the player
        // moves.
        offset = new Vector3(0, 0, 0);
    }

    void Update()
    {

        if (!PauseMenu.GameIsPaused && Input.GetMouseButtonDown(0))
        {
            if (Time.time - lastAttackTime > comboTimeLimit)
            {
                comboCount = 0;
            }

            Attack();
        }
    }

    void Attack()
    {
        comboCount++;

        float currentDamage = baseDamage;
        if (comboCount >= 3)
        {
            currentDamage *= criticalHitMultiplier;
            comboCount = 0;
        }

        // The square's sides are attackRange long and centred on the offset point. The angle is 0,
        // so the square is never rotated.
        Collider2D[] hitObjects = Physics2D.OverlapBoxAll(transform.position + offset, new Vector2(attackRange, attackRange), 0f, enemyLayer);

        foreach (Collider2D hitObject in hitObjects)
        {
            if (hitObject.CompareTag("Enemy"))
            {
                PBEHealth enemyHealth = hitObject.GetComponent<PBEHealth>();
                if (enemyHealth != null)
                {
                    // The cast drops any fraction, so a critical of 1.5 would land as 1.
                    enemyHealth.TakeDamage((int)currentDamage);
                    Debug.Log("Enemy Hit! Damage: " + currentDamage);
                }
            }
            else if (hitObject.CompareTag("Bullet"))
            {
                BulletHealth bullet = hitObject.GetComponent<BulletHealth>();
                if (bullet != null)
                {
                    bullet.TakeDamage((int)currentDamage);
                    Debug.Log("Bullet Hit! Damage: " + currentDamage);
                }
            }
        }

        // Every click counts toward the combo timing, even one that hits nothing.
        lastAttackTime = Time.time;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position + offset, attackRange);
    }
}
