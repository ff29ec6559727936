/*
 * Counts seconds since Start in a static field, shows it rounded to one decimal each frame, and
 * exposes it through GetTIme.
 */
using UnityEngine;
using TMPro;

public class Timing : MonoBehaviour
{
    static float _time;
    TextMeshProUGUI _textMeshPro;
    void Start()
    {
        _time = 0;
        _textMeshPro = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        _time += Time.deltaTime;
        _textMeshPro.text = System.Math.Round(_time, 1).ToString();
    }
    public static float GetTIme()
    {
        return _time;
    }

}
