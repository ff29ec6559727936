using UnityEngine;

/// <summary>
/// Serializable settings for one repeating spawn, read by Spawner: prefab, speed, start delay, end
/// time and interval. Its _isSpawning flag is cleared by StopSpawning to end the loop.
/// </summary>
[System.Serializable]
public class SpawnEnnemyEachTime
{
    [SerializeField] private float _timeStartSpawn;
    [SerializeField] private float _timeEndSpawn;
    [SerializeField] private float _frequence;
    [SerializeField] private GameObject _ennemy;
    [SerializeField] private float _speed;
    public bool _isSpawning = true;

    public GameObject GetEnnemy()
    {
        return _ennemy;
    }

    /// <summary>
    /// Returns the interval between spawns, not a start time.
    /// </summary>
    public float GetTime()
    {
        return _frequence;
    }

    public float GetSpeed()
    {
        return _speed;
    }

    public float GetStartSpawning()
    {
        return _timeStartSpawn;
    }

    public float GetEndSpawning()
    {
        return _timeEndSpawn;
    }
}
