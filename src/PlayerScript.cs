/*
 * Reads the player's input each frame. It moves the player horizontally with Translate, turns the
 * sprite and the PlayerAttack offset, and handles the dash, the jumps and the ultimate. Update
 * counts down both cooldown timers, and the Dash and ActivateUltimate coroutines wait on those
 * timers. Update returns at once while a dash is running, so that frame has no movement, no input
 * and no cooldown countdown. Jumps are limited by jumpsRemaining, which fills back up on touching
 * Ground.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PlayerScript : MonoBehaviour
{
    public float movementSpeed = 5f;

    public float normalDamage = 10f;

    private bool canDash = true;
    private bool isDashing;
    public float dashCooldown = 2f;
    private float dashCooldownTimer;
    [SerializeField] private TMP_Text dashCooldownText;

    private bool canDoubleJump = true;

    private bool isGrounded;

    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private TrailRenderer tr;


    public float dashingPower = 18f;

    public float ultimateCooldown = 30f;
    private bool isUltimateReady = true;
    private bool isUltimateActive;
    [SerializeField] private TMP_Text ultimateCooldownText;
    private float ultimateCooldownTimer;
    public float ultimateDuration = 3f;
    public float ultimateDamage = 50f;
    [SerializeField] private GameObject particleSystemPrefab;
    private List<GameObject> activeParticleSystems = new List<GameObject>();
    public int maxJumps = 2;

    private int jumpsRemaining;


    void Start()
    {
        rb.gravityScale = 1;
        jumpsRemaining = maxJumps;

    }

    void Update()
    {
        // Because this returns early, even the ultimate cooldown stops counting down during a
        // dash.
        if (isDashing)
        {
            return;
        }
        if (dashCooldownTimer > 0)
        {
            
            dashCooldownTimer -= Time.deltaTime;
            dashCooldownText.text = $"Dash: {dashCooldownTimer:F1}s";
        }
        else
        {
            dashCooldownText.text = "Dash: Ready";

            if (Input.GetKeyDown(KeyCode.LeftShift) && canDash)
            {
                // Mathf.Sign returns 1 for an axis value of 0, so a dash with no direction held
                // goes right.
                StartCoroutine(Dash((int)Mathf.Sign(Input.GetAxis("Horizontal"))));
            }
        }

        float horizontal = Input.GetAxis("Horizontal");
        if (horizontal < 0)
        {
            GetComponent<PlayerAttack>().offset = new Vector3(-1f, 0f, 0f);
            // The facing here is the reverse of the enemies' scripts: moving left gives a positive
            // x scale, and the attack box moves one unit to the left.
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

        }
        else if (horizontal > 0)
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            GetComponent<PlayerAttack>().offset = new Vector3(1f, 0f, 0f);

        }


        // Movement changes the Transform directly and ignores the Rigidbody's velocity. GetAxis is
        // smoothed, so speed builds up and fades over a few frames.
        Vector3 movement = new Vector3(horizontal, 0, 0) * movementSpeed * Time.deltaTime;
        transform.Translate(movement);


        // If the dash above already started this frame, StartCoroutine ran Dash up to its first
        // yield, which set canDash to false. This second trigger then does nothing.
        if (Mathf.Abs(horizontal) > 0.1f && Input.GetKeyDown(KeyCode.LeftShift) && canDash)
        {
            StartCoroutine(Dash((int)Mathf.Sign(horizontal)));

        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            Jump();
        }

        if (Input.GetKeyDown(KeyCode.R) && isUltimateReady)
        {
            StartCoroutine(ActivateUltimate());
        }

        if (!isUltimateReady)
        {
            
            // This Update countdown is the only thing that lowers ultimateCooldownTimer; the loop in
            // ActivateUltimate waits on it.
            ultimateCooldownTimer -= Time.deltaTime;

            if (ultimateCooldownTimer <= 0f)
            {
                ultimateCooldownTimer = 0f;
                isUltimateReady = true;
                ultimateCooldownText.text = "R: Ready";
            }
            else
            {
                ultimateCooldownText.text = $"R: {ultimateCooldownTimer:F1}s";
            }
        }
    }

    void Jump()
    {
        // isGrounded is only set on Ground contact. In practice jumpsRemaining caps the jumps:
        // with maxJumps 2, a third press does nothing until Ground is touched again.
        if (isGrounded || canDoubleJump)
        {
            if (jumpsRemaining > 0)
            {
                // Vertical speed is cleared before the push, so a mid-air jump reaches the same
                // height whether the player is rising or falling.
                rb.velocity = new Vector2(rb.velocity.x, 0f);
                // The jump strength comes from dashingPower. With the default 18, the impulse is
                // 30.6, so changing the dash power changes the jump height too.
                rb.AddForce(Vector2.up * dashingPower * 1.7f, ForceMode2D.Impulse);

                if (!isGrounded)
                {
                    canDoubleJump = false;
                }

                jumpsRemaining--;
            }
        }
    }


    private IEnumerator Dash(int direction)
    {
        canDash = false;
        isDashing = true;
        float originalGravity = rb.gravityScale;
        // The dash sets the velocity to dashingPower in x and 0 in y for 0.5 s, then stops the
        // player dead.
        rb.velocity = new Vector2(direction * dashingPower, 0f);
        tr.emitting = true;
        yield return new WaitForSeconds(0.5f);
        rb.velocity = Vector2.zero;
        tr.emitting = false;
        rb.gravityScale = originalGravity;
        isDashing = false;
        // The cooldown starts when the dash ends, and only Update counts it down. With a 2 s
        // cooldown, two dash starts are at least 2.5 s apart.
        dashCooldownTimer = dashCooldown;
        while (dashCooldownTimer > 0f)
        {
            yield return null;
        }
        canDash = true;

    }


    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Ground"))
        {
            isGrounded = true;
            jumpsRemaining = maxJumps;
            canDoubleJump = true;
        }
        else if (col.gameObject.CompareTag("Enemy"))
        {
            if (isDashing)
            {
                // Touching an Enemy-tagged object while dashing destroys it outright, bypassing
                // its health.
                Destroy(col.gameObject);
            }
        }
    }
    IEnumerator ActivateUltimate()
    {
        isUltimateReady = false;
        isUltimateActive = true;


        // The cooldown timer is set at activation, so the ultimateDuration channel time counts
        // toward it. With a 30 s cooldown, the ultimate is ready 30 s after the press.
        ultimateCooldownTimer = ultimateCooldown;
        ultimateCooldownText.text = $"R: {ultimateCooldownTimer:F1}s";

        ActivateUltimateEffects();

        Vector3 initialPosition = transform.position; 
        float moveTimer = 0f;

        while (moveTimer < ultimateDuration)
        {
            moveTimer += Time.deltaTime;

            
            // Moving more than 0.5 units in any direction cancels the ultimate, and falling counts
            // too. No damage is dealt and the markers are removed. After the yield break, Update's
            // countdown alone makes the ultimate ready again.
            if (Vector3.Distance(initialPosition, transform.position) > 0.5f)
            {
                Debug.Log("Deactivating ultimate due to movement");
                isUltimateActive = false;
                DestroyActiveParticleSystems();
                yield break; 
            }

            yield return null;
        }

        if (isUltimateActive)
        {
            DealUltimateDamage();
        }

        // This loop only waits. The timer is lowered in Update.
        while (ultimateCooldownTimer > 0)
        {
            ultimateCooldownText.text = $"R: {ultimateCooldownTimer:F1}s";
            yield return null;
        }

        isUltimateReady = true;
        isUltimateActive = false;
        ultimateCooldownText.text = "R: Ready";
        Debug.Log("Ultimate is ready again");
    }


    IEnumerator UltimateCooldown(float elapsedTime)
    {
        ultimateCooldownTimer = ultimateCooldown;

        yield return new WaitForSeconds(ultimateCooldown - elapsedTime);

        isUltimateReady = true;
        isUltimateActive = false;
        Debug.Log("Ultimate is ready again");
    }

    void DealUltimateDamage()
    {
        // This hits every Enemy-tagged object in the scene, however far away it is. Objects
        // without PBEHealth are skipped.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject enemy in enemies)
        {
            PBEHealth enemyHealth = enemy.GetComponent<PBEHealth>();
            if (enemyHealth != null)
            {
                enemyHealth.TakeDamage(ultimateDamage);
            }
        }
        Debug.Log($"Dealing ultimate damage: {ultimateDamage}");
    }
    void ActivateUltimateEffects()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject enemy in enemies)
        {
            // The effect is made a child of the enemy, 5.5 units above it, so it moves with the
            // enemy. It is scheduled for destruction after the particle system's main duration.
            GameObject particleSystem = Instantiate(particleSystemPrefab, enemy.transform.position + Vector3.up * 5.5f, Quaternion.identity, enemy.transform);
            activeParticleSystems.Add(particleSystem);

            Destroy(particleSystem, particleSystem.GetComponent<ParticleSystem>().main.duration);
        }
    }

    void DestroyActiveParticleSystems()
    {

        foreach (GameObject particleSystem in activeParticleSystems)
        {
            // Effects that have already expired or whose enemy was destroyed compare equal to null
            // here, so they are skipped.
            if (particleSystem != null)
            {
                Destroy(particleSystem);
            }
        }
        activeParticleSystems.Clear();
    }
}
