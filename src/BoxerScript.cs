/*
 * Makes this enemy walk along its own height toward the player's x position, turning to face the
 * player. It attacks in a short reach in front of itself. Update moves the enemy first and then
 * checks range, so the range test uses this frame's facing offset. The player must stay in range
 * for 0.5 s before the first hit. After that, hits repeat no faster than attackCooldown.
 */
using UnityEngine;

public class BoxerScript : MonoBehaviour
{
    Transform player;
    public float speed = 3;

    bool isPlayerInRange;
    [SerializeField] public float detectionRadius = 1.2f;
    [SerializeField] public int damage = 10;
    public float attackCooldown = 1.5f;
    private float lastAttackTime;
    private float firstDetectionTime;
    private bool firstDetectionSet;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        isPlayerInRange = false;
        // Setting this to minus the cooldown means the first attack is never held back by the
        // cooldown.
        lastAttackTime = -attackCooldown; 
        firstDetectionTime = 0;
    }

    void Update()
    {

        FollowPlayer();
        CheckPlayerInRange();

        
        if (isPlayerInRange)
        {
            if (!firstDetectionSet)
            {
                firstDetectionTime = Time.time;
                firstDetectionSet = true;
            }
            TryAttackPlayer();
        }
        else
        {
            // Leaving range resets the detection time, so coming back in starts another 0.5 s
            // wait.
            firstDetectionSet = false;
        }
    }

    public Vector3 gizmosOffset;


    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position + gizmosOffset, detectionRadius);
    }

    void FollowPlayer()
    {
        Vector3 direction = player.position - transform.position;
        // The enemy keeps its own y, so it never climbs or drops toward the player.
        Vector2 targetPosition = new Vector2(player.position.x, transform.position.y);

        transform.position = Vector2.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);

        // When the enemy is exactly level with the player in x, both its facing and its reach
        // offset stay as they were.
        if (direction.x < 0)
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            gizmosOffset = new Vector3(-0.5f, 0f, 0f);
        }
        else if (direction.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            gizmosOffset = new Vector3(0.5f, 0f, 0f);
        }
    }

    void CheckPlayerInRange()
    {
        // The range is measured from a point 0.5 units ahead of the enemy, not from its centre.
        float distance = Vector2.Distance(transform.position + gizmosOffset, player.position);
        isPlayerInRange = (distance <= detectionRadius);
    }

    void TryAttackPlayer()
    {
        // Example: the player enters range at t = 10.0. The first hit lands on the first frame at
        // or after 10.5, and the next one at or after 12.0.
        if (Time.time - lastAttackTime >= attackCooldown && isPlayerInRange && Time.time - firstDetectionTime >= 0.5f)
        {
            AttackPlayer();
            lastAttackTime = Time.time;
        }
    }
    void AttackPlayer()
    {
        player.GetComponent<PlayerHealth>().TakeDamage(damage);
    }
}
