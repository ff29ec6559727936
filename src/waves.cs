using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Runs one wave per child Spawner, in child order. A launches the next wave and queues its index
/// in wavesSpawning. Each frame, the oldest queued wave is checked and, once finished, gets a
/// fading message. Victory shows once every wave is launched, the last has finished and EnemyScript
/// reports no live enemies.
/// </summary>
public class waves : MonoBehaviour
{
    [SerializeField] private PrintWave _print;
    [SerializeField] private FaddingMessage _waveComplete;
    private List<Spawner> _waves;
    [SerializeField] private GameObject _victory;
    private int _currentWave;
    private int _printWaveComplete;
    
    private List<int> wavesSpawning;
    IEnumerator Start()
    {
        // Start runs up to its first yield before the first Update, so both lists exist by then;
        // only the wave label and the message hiding wait 0.1 s.
        wavesSpawning = new List<int>();
        _waves = new List<Spawner>();
        for (int i = 0; i < transform.childCount; i++)
        {
            _waves.Add(transform.GetChild(i).GetComponent<Spawner>()); 
        }
        _victory.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        _print.ChangeWave(0, _waves.Count);
        _waveComplete.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            LaunchWaves();
        }
        // Only the oldest launched wave is checked, so messages come in launch order even when a
        // later wave finishes first.
        if ((wavesSpawning.Count> 0)&&(_waves[wavesSpawning[0]].isWaveFinish))
        {
            _printWaveComplete++;
            _waveComplete.gameObject.SetActive(true);
            _waveComplete.ActiveAndFade("Vague " + _printWaveComplete.ToString() + " complétée !");
            wavesSpawning.RemoveAt(0);
        }
        // The activeSelf check makes the victory screen and its time text get set only once.
        if ((_currentWave == _waves.Count) && (_waves[_currentWave-1].isWaveFinish) && (EnemyScript.isEnnemyKill())&&(!_victory.activeSelf))
        {
            _victory.SetActive(true);
            _victory.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Vous avez gagné en : " + Mathf.Round(Timing.GetTIme()).ToString() + " secondes";
        }
    }

    void LaunchWaves()
    {
        if( _currentWave < _waves.Count)
        {
            wavesSpawning.Add(_currentWave);
            _waves[_currentWave].StartSpawning();
            _currentWave++;
            // The label is 1-based: the first launch shows 1 of N, after Start showed 0.
            _print.ChangeWave(_currentWave, _waves.Count);
        }
    }
}
