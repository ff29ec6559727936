/*
 * Writes the wave counter as "Vague:current/max" into the attached text; ChangeWave must come
 * after Start has cached the component.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class PrintWave : MonoBehaviour
{
    TextMeshProUGUI _textMeshPro;
    // Start is called before the first frame update
    void Start()
    {
        _textMeshPro = GetComponent<TextMeshProUGUI>();
    }

    public void ChangeWave(int currentWaves, int maxWaves)
    {
        _textMeshPro.text = "Vague:" + currentWaves.ToString() + "/" + maxWaves.ToString();
    }
}
