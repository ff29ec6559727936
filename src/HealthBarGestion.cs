using UnityEngine;
using UnityEngine.UI;

public class HealthBarGestion : MonoBehaviour
{
    private static GameObject _defeatScreen;
    private static Image _healthbar;
    private static int _life;
    private static int _maxLife;
    private void Awake()
    {
        _life = 100;
        _maxLife = _life;
        // Find only sees active objects, so DefeatScreen must be active when the scene loads. It
        // is hidden here.
        _defeatScreen = GameObject.Find("DefeatScreen");
        _defeatScreen.SetActive(false);
    }
    void Start()
    {
        // The fields are static, so only one health bar is driven at a time.
        _healthbar = GetComponent<Image>();
        SetColorOfHealthBar(1);
    }
    /// <summary>
    /// Permet de changer la couleur d'une image en fonction du pourcentage de remplissage
    /// </summary>
    /// <param name="value">Le pourcentage de remplissage</param>
    public static void SetColorOfHealthBar(float value)
    {
        _healthbar.fillAmount = value;
        // Below 0.25 the bar is red, below 0.5 yellow, otherwise green.
        if (_healthbar.fillAmount < 0.25f)
        {
            SetHealthBarColor(Color.red);
        }
        else if (_healthbar.fillAmount < 0.5f)
        {
            SetHealthBarColor(Color.yellow);

        }
        else
        {
            SetHealthBarColor(Color.green);

        }
    }
    /// <summary>
    /// Permet de changer la couleur d'une image
    /// </summary>
    /// <param name="healthColor">La couleur que l'on souhaite pour l'image</param>
    public static void SetHealthBarColor(Color healthColor)
    {
        _healthbar.color = healthColor;
    }
    /// <summary>
    /// Renvois le remplissage actuel de l'image
    /// </summary>
    public static float GetHealthBarValue()
    {
        return _healthbar.fillAmount;
    }
    /// <summary>
    /// Affiche l'écran de défaite
    /// </summary>
    public static void IsDead()
    {
        _defeatScreen.SetActive(true);
    }
    /// <summary>
    /// Réduit des points de vie
    /// </summary>
    /// <param name="dmg">Le nombre de point de vie a réduire</param>
    public static void TakeDamage(int dmg)
    {
        _life -= dmg;
        // Sets the remaining fraction of life. With 70 of 100 life, this is 1 - 30/100 = 0.7.
        SetColorOfHealthBar(1 - (_maxLife - _life) / (float)_maxLife);
        // Defeat shows at zero or below, including overkill damage.
        if (_life <= 0)
        {
            IsDead();
        }
    }
}
