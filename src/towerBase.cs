using System.Collections;
using UnityEngine;

public class towerBase : MonoBehaviour
{
    [SerializeField] private int _value;
    [SerializeField] private float _range;
    /// <summary>
    /// Seconds between two looks for a target.
    /// </summary>
    [SerializeField] private float _fireRate;
    [SerializeField] private GameObject _projectile;
    /// <summary>
    /// Static, so the tower-volume slider sets it for every tower, built or not.
    /// </summary>
    private static float _volume = 1f;
    private AudioSource _audio;

    IEnumerator Start()
    {
        _audio = GetComponent<AudioSource>();
        while (true)
        {
            GameObject target = Target();
            // No enemy in range: no shot.
            if (target != null)
            {
                GameObject projectile = Instantiate(_projectile, transform.position, Quaternion.identity);
                projectile.GetComponent<projectileBehavior>().setFocus(target);
                _audio.volume = _volume;
                _audio.Play();
            }
            yield return new WaitForSeconds(_fireRate);
        }
    }

    /// <summary>
    /// The enemy in range that is furthest along the path, or null.
    /// </summary>
    private GameObject Target()
    {
        GameObject target = null;
        foreach (GameObject ennemy in GameObject.FindGameObjectsWithTag("ennemy"))
        {
            if (Vector3.Distance(transform.position, ennemy.transform.position) <= _range
                && (target == null || ennemy.GetComponent<FollowPath>().GetDistanceOnPath() > target.GetComponent<FollowPath>().GetDistanceOnPath()))
            {
                target = ennemy;
            }
        }
        return target;
    }

    public int GetValue()
    {
        return _value;
    }

    public static void changeVolumeTower(float volume)
    {
        _volume = volume;
    }
}
