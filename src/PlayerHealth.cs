/*
 * Holds the player's health and shows it on a slider and a text label. The fill colour changes by
 * fixed health thresholds. Each WorldTime.DayChanged event heals 15, up to maxHealth. At zero or
 * below, the number of days survived is saved to PlayerPrefs and the GameOver scene loads. The
 * event handler is added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class PlayerHealth : MonoBehaviour
{
    [SerializeField] public int maxHealth = 100;

    [SerializeField] public int currentHealth;
    public Slider healthBarSlider;
    public TMP_Text healthText;

    public Color lowHealthColor = Color.red;
    public Color defaultColor = Color.green;

    public Image fillImage;  


    void Start()
    {
        currentHealth = maxHealth; 

        healthBarSlider.maxValue = maxHealth;
        healthBarSlider.value = currentHealth;
        UpdateUI();

        // The scene must contain a WorldTime, or this line throws and the player never heals on
        // new days.
        FindObjectOfType<WorldTime>().DayChanged += OnDayChanged;
    }

    private void OnDayChanged(object sender, int day)
    {
        AddHealthOnNewDay();
    }

    private void AddHealthOnNewDay()
    {
        currentHealth += 15;

        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }

        UpdateUI();
    }

    private void OnDestroy()
    {
        // During scene teardown the WorldTime may already be gone, so it is checked before
        // unsubscribing.
        if (FindObjectOfType<WorldTime>() != null)
        {
            FindObjectOfType<WorldTime>().DayChanged -= OnDayChanged;
        }
    }

    void UpdateUI()
    {
        healthBarSlider.value = currentHealth;
        healthText.text = $"{currentHealth} / {maxHealth}";

        Image fill = healthBarSlider.fillRect.GetComponent<Image>();
        if (fill != null)
        {
            // The thresholds are absolute health points, not fractions of maxHealth. With
            // maxHealth 100, 35 health shows orange and 60 shows yellow.
            if (currentHealth <= 20)
            {
                fill.color = Color.red;
            }
            else if (currentHealth <= 40)
            {
                fill.color = new Color(1f, 0.64f, 0f);
            }
            else if (currentHealth <= 70)
            {
                fill.color = Color.yellow;
            }
            else
            {
                fill.color = Color.green;
            }
        }
    }

    public void TakeDamage(int damage)
    {
        currentHealth -= damage;
        Debug.Log(currentHealth);


        // UpdateUI still runs after Die within this same call.
        if (currentHealth <= 0)
        {
            Die();
        }

        UpdateUI();
    }

    void Die()
    {
        // The saved figure is one less than the current day. Dying on day 3 stores 2.
        int finalDay = FindObjectOfType<WorldTime>().GetCurrentDay() - 1; 
        PlayerPrefs.SetInt("LastGameDaysSurvived", finalDay);
        
        SceneManager.LoadScene("GameOver");

    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Touching a Bomber-tagged trigger costs 10. This is separate from the bomber's explosion
        // damage.
        if (other.CompareTag("Bomber"))
        {
           
            TakeDamage(10); 

        }
    }
}
