/*
 * Keeps one static money total, set from startintMoney in Start and shown as "Money : N";
 * ChangeMoney applies a change only if the total stays non-negative.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class GestionArgent : MonoBehaviour
{
    [SerializeField]
    private int startintMoney;

    private static int currentMoney;

    private static TextMeshProUGUI _argent;

    private void Start()
    {
        currentMoney = startintMoney;
        _argent = GetComponent<TextMeshProUGUI>();
        _argent.SetText("Money : " + currentMoney.ToString());
    }

    public static bool ChangeMoney(int value)
    {
        // With 10 held, -15 returns false and leaves 10.
        if(currentMoney + value >= 0)
        {
            currentMoney += value;
            _argent.SetText("Money : " + currentMoney.ToString());
            return true;
        }
        else
        {
            return false;
        }
        
    }
}
