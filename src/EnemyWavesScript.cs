/*
 * Spawns three fixed waves of enemies along one shared path, one enemy every 0.5 s, with the A key
 * starting each wave. Update launches wave 1 while no wave has been prepared yet, and a later wave
 * only once killedEnemies equals totalEnemies and fewer than nbWaves waves have run. PrepareWave
 * picks the current wave's array and resets killedEnemies, then SpawnWave instantiates one prefab
 * per entry under folderEnnemy and gives it the path. This class only ever sets killedEnemies to
 * 0, so the move to a next wave depends on whatever else writes that public field.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyWavesScript : MonoBehaviour
{
    private int nbWaves = 3;
    private int wave = 1;
    /// <summary>
    /// Starts far above any wave size, so the next-wave check in Update cannot pass before the
    /// first wave has set a real count.
    /// </summary>
    private int totalEnemies = 99999;
    /// <summary>
    /// Each entry is one spawn: 1 picks enemyLevel1, 2 enemyLevel2 and 3 enemyLevel3. The array length is
    /// the wave's enemy count.
    /// </summary>
    private int[] firstWaveEnemies = {1, 1, 1, 1, 2, 1, 1, 1, 1, 3};
    private int[] secondWaveEnemies = {1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2, 1, 2};
    private int[] thirdWaveEnemies = {1, 2, 3, 1, 2, 3, 1, 2, 3, 1, 2, 3, 1, 2, 3, 1, 2, 3, 1, 2, 3, 1, 2, 3, 1, 2, 3, 1, 2, 3};
    public int killedEnemies = 0;
    private int[] enemies;
    public GameObject enemyLevel1;
    public GameObject enemyLevel2;
    public GameObject enemyLevel3;
    [SerializeField] private Path _path;
    [SerializeField] private Transform folderEnnemy;


    private void Start(){
    }
    void Update(){
        // The first A launches the first wave; later ones go through the next-wave check below.
        if (enemies == null && Input.GetKeyDown(KeyCode.A))
        {
            // StartCoroutine runs SpawnWave up to its first yield at once, so PrepareWave sets
            // enemies in this same frame and later presses skip this branch.
            StartCoroutine(SpawnWave());
        }
        // Example: after wave 1, totalEnemies is 10, so 10 recorded kills plus a press of A start
        // wave 2; with nbWaves at 3, no press goes past wave 3.
        if (totalEnemies == killedEnemies && wave < nbWaves && Input.GetKeyDown(KeyCode.A))
        {
            wave++;
            StartCoroutine(SpawnWave());
        }
    }

    private void PrepareWave()
    {
        killedEnemies = 0;
        switch(wave)
        {
            case 1:
                totalEnemies = firstWaveEnemies.Length;
                enemies = firstWaveEnemies;
                break;
            case 2:
                totalEnemies = secondWaveEnemies.Length;
                enemies = secondWaveEnemies;
                break;
            case 3:
                totalEnemies = thirdWaveEnemies.Length;
                enemies = thirdWaveEnemies;
                break;
            // Any wave number other than 1, 2 or 3 gives an empty wave.
            default:
                totalEnemies = 0;
                enemies = new int[0];
                break;
        }
    }
    private IEnumerator SpawnWave()
    {
        PrepareWave();
        for (int i = 0; i < totalEnemies; i++)
        {
            // Values other than 1, 2 or 3 spawn nothing but still take a 0.5 s slot.
            switch (enemies[i])
            {
                case 1:
                    GameObject g1=Instantiate(enemyLevel1, Vector3.zero, Quaternion.identity);
                    g1.transform.SetParent(folderEnnemy);
                    // SetPath runs right after Instantiate and before the new object's Start, so
                    // FollowPath starts out on this path.
                    g1.GetComponent<FollowPath>().SetPath(_path);
                    break;
                case 2:
                    GameObject g2=Instantiate(enemyLevel2, Vector3.zero, Quaternion.identity);
                    g2.transform.SetParent(folderEnnemy);
                    g2.GetComponent<FollowPath>().SetPath(_path);
                    break;
                case 3:
                    GameObject g3=Instantiate(enemyLevel3, Vector3.zero, Quaternion.identity);
                    g3.transform.SetParent(folderEnnemy);
                    g3.GetComponent<FollowPath>().SetPath(_path);
                    break;
            
            }
            yield return new WaitForSeconds(0.5f);
        }

    }
}
