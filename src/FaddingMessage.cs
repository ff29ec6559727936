/*
 * Shows a message over a background panel taken from the first child's Image, then fades both to
 * transparent over timeFadding seconds and hides the object; a new message restarts at full
 * opacity.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[RequireComponent(typeof(TextMeshProUGUI))]
public class FaddingMessage : MonoBehaviour
{
    [SerializeField]
    private float timeFadding;

    private TextMeshProUGUI text;
    private Image _panel;
    private float _alphaImage;
    private void Start()
    {
        _panel = transform.GetChild(0).GetComponent<Image>();
        Debug.Log("panel : " +_panel.gameObject.name);
        // The panel's starting alpha is kept so each new message can restore it.
        _alphaImage = _panel.color.a;
        text = GetComponent<TextMeshProUGUI>();
        gameObject.SetActive(false);
    }

    IEnumerator fade()
    {

        while (text.alpha >= 0)
        {
            // Each frame removes that starting alpha times deltaTime/timeFadding, so panel and
            // text reach zero together.
            _panel.color -= new Color(0,0,0,_alphaImage*Time.deltaTime/ timeFadding);
            text.alpha -= Time.deltaTime / timeFadding;
            yield return null;
        }
        gameObject.SetActive(false);

    }

    public void ActiveAndFade(string message)
    {
        gameObject.SetActive(true);
        text.text = message;
        Color temp = _panel.color;
        _panel.color = new Color(temp.r,temp.g,temp.b,_alphaImage);
        text.alpha = 1;
        // A fade still running from the last message would run beside the new one.
        StopAllCoroutines();
        StartCoroutine(fade());
    }
}
