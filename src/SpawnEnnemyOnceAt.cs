using UnityEngine;

/// <summary>
/// Serializable settings for one single spawn after _spawnAt seconds; Spawner clears _isSpawning
/// once the enemy has spawned, or on StopSpawning.
/// </summary>
[System.Serializable]
public class SpawnEnnemyOnceAt
{
    [SerializeField] private float _spawnAt;
    [SerializeField] private GameObject _ennemy;
    [SerializeField] private float _speed;
    public bool _isSpawning = true;

    public GameObject GetEnnemy()
    {
        return _ennemy;
    }

    public float GetTime()
    {
        return _spawnAt;
    }

    public float GetSpeed()
    {
        return _speed;
    }
}
