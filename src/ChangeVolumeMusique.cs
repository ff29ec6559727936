/*
 * Divides the slider value by 400 and hands it to VolumeMusic shortly after startup and on each
 * change; changes also set the main camera's AudioSource volume.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class ChangeVolumeMusique : MonoBehaviour
{
    Slider _slider;
    AudioSource _cameraAudio;

    private System.Collections.IEnumerator Start()
    {
        _cameraAudio = Camera.main.GetComponent<AudioSource>();
        _slider = GetComponent<Slider>();
        yield return new WaitForSeconds(0.01f);
        VolumeMusic.ChangeVolume(_slider.value / 400);
    }

    public void ChangeMusicVolume()
    {
        // A slider value of 200 gives 0.5.
        VolumeMusic.ChangeVolume(_slider.value / 400);
        _cameraAudio.volume = _slider.value / 400;
        Debug.Log("on change la truc");
    }
}
