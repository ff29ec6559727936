/*
 * On Start, sets the AudioSource volume from a static value shared by every instance and set
 * through ChangeVolume, falling back to 0.125 while that value is 0.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class VolumeMusic : MonoBehaviour
{
    static float _volume;
    AudioSource _audioSource;

    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
        // A value of 0 means none was set, so ChangeVolume(0) also gives 0.125 here.
        if(_volume != 0 )
        {
            Debug.Log("volume ? "+_volume.ToString());
            _audioSource.volume = _volume;
        }else
        {
            Debug.Log("on mets a0.125 ? " + _audioSource?.ToString());
            _audioSource.volume = 0.125f;
        }

    }

    public static void ChangeVolume(float value)
    {
        _volume = value;
    }

}
