/*
 * Slider handler that scales the slider value by 1/800 for tower sounds through towerBase and for
 * the AudioSource on the main camera's first child, then plays that source as a sample.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Slider))]
public class controllerVolume : MonoBehaviour
{

    Slider _slider;
    AudioSource audioData;
    
    private void Awake()
    {
        _slider = GetComponent<Slider>();
        audioData = Camera.main.transform.GetChild(0).GetComponent<AudioSource>();
    }

    public void controlVolumeTower()
    {
        towerBase.changeVolumeTower(_slider.value / 800);
        float newVolume = _slider.value / 800;
        // Example: a slider value of 400 gives 0.5, while 1000 gives 1.25, capped to 1 here even
        // though towerBase still receives 1.25.
        audioData.volume = (newVolume <= 1) ? (newVolume) : 1;
        audioData.Play();
    }
}
