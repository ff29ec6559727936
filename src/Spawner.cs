using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one wave from two lists of spawn settings. StartSpawning makes a child folder under
/// _folderEnnemy for each entry, named after its prefab, and starts one coroutine per entry. Awake
/// counts the entries into sequenceEnnemy, and each coroutine adds one to sequenceFinish when it
/// ends. Update sets isWaveFinish once the two counts match. With both lists empty, the wave counts
/// as finished from the first Update.
/// </summary>
public class Spawner : MonoBehaviour
{
    [SerializeField] private List<SpawnEnnemyEachTime> _spawnEnnemyEachTime;
    [SerializeField] private List<SpawnEnnemyOnceAt> _spawnEnnemyOnceAt;
    [SerializeField] private Path _path;
    [SerializeField] private Transform _folderEnnemy;
    [SerializeField] private float timeSpawning;
    int sequenceEnnemy = 0;
    int sequenceFinish = 0;
    public bool isWaveFinish;


    private void Awake()
    {
        isWaveFinish = false;
        foreach (SpawnEnnemyEachTime spawnEnnemy in _spawnEnnemyEachTime)
        {
            sequenceEnnemy++;
        }
        foreach (SpawnEnnemyOnceAt spawnEnnemy in _spawnEnnemyOnceAt)
        {
            sequenceEnnemy++;
        }
    }

    private void Update()
    {
       // isWaveFinish is only ever set to true, never back to false.
       if(sequenceEnnemy == sequenceFinish)
       {
            isWaveFinish = true;
       }
    }
    public void StartSpawning()
    {
        foreach (SpawnEnnemyEachTime spawnEnnemy in _spawnEnnemyEachTime)
        {
            GameObject folder = new GameObject(spawnEnnemy.GetEnnemy().gameObject.name);
            folder.transform.SetParent(_folderEnnemy);
            folder.transform.position = Vector3.zero;

            StartCoroutine(SpawnEachTime(spawnEnnemy, folder.transform));
        }

        foreach(SpawnEnnemyOnceAt spawnEnnemy in _spawnEnnemyOnceAt)
        {
            GameObject folder = new GameObject(spawnEnnemy.GetEnnemy().gameObject.name);
            folder.transform.SetParent(_folderEnnemy);

            StartCoroutine(SpawnOnce(spawnEnnemy, folder.transform));
        }
    }

    private void Spawn(GameObject ennemy, float speed, Transform folder)
    {
        // The enemy is created under _folderEnnemy, then moved into its entry's folder; its path
        // and speed are set before its FollowPath.Start runs.
        GameObject spawnedEnnemy = Instantiate(ennemy, _folderEnnemy);
        FollowPath param = spawnedEnnemy.GetComponent<FollowPath>();

        spawnedEnnemy.transform.SetParent(folder);
        param.SetPath(_path);
        param.SetSpeed(speed);
    }

    private IEnumerator SpawnEachTime(SpawnEnnemyEachTime spawnEnnemy, Transform folder)
    {

        
        // Example: called at time 5 with start 2, end 10 and interval 1, timeStart is 7 and spawns
        // fall at about 7, 8 ... 16, ten in all, because the end value is measured from when
        // spawning begins.
        yield return new WaitForSeconds(spawnEnnemy.GetStartSpawning());

        float timeStart = Time.time;

        float time = spawnEnnemy.GetStartSpawning();
        while((spawnEnnemy._isSpawning)&&(spawnEnnemy.GetEndSpawning() > (time - timeStart)))
        {
            Spawn(spawnEnnemy.GetEnnemy(), spawnEnnemy.GetSpeed(), folder);
            yield return new WaitForSeconds(spawnEnnemy.GetTime());
            // This sets time to the current Time.time, so the loop check compares the time elapsed
            // since timeStart.
            time += (Time.time - time);
        }
        sequenceFinish++;
    }

    private IEnumerator SpawnOnce(SpawnEnnemyOnceAt spawnEnnemy, Transform folder)
    {
        // The flag is read only before the wait, so StopSpawning during the wait does not cancel
        // this spawn; an entry that has already spawned is skipped on a later StartSpawning.
        if(spawnEnnemy._isSpawning)
        {
            yield return new WaitForSeconds(spawnEnnemy.GetTime());
            Spawn(spawnEnnemy.GetEnnemy(), spawnEnnemy.GetSpeed(), folder);
            spawnEnnemy._isSpawning = false;
        }

        sequenceFinish++;
    }

    public void StopSpawning()
    {
        foreach (SpawnEnnemyEachTime spawnEnnemy in _spawnEnnemyEachTime)
        {
            spawnEnnemy._isSpawning = false;
        }

        foreach (SpawnEnnemyOnceAt spawnEnnemy in _spawnEnnemyOnceAt)
        {
            spawnEnnemy._isSpawning = false;
        }
    }

    private IEnumerator StopSpawnAt(float time)
    {
        yield return new WaitForSeconds(time);
        StopSpawning();
    }

}
