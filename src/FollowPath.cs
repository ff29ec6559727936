/*
 * Moves an enemy along a Path at _speed units per second. On reaching the end, it takes the
 * EnemyScript's damage off the player's health and destroys the object. Start places the enemy on
 * the first point and starts MoveOnPath. Each frame, MoveOnPath steps toward the point after
 * _lastPointVisited, adds the step to _distanceOnPath, and advances _lastPointVisited once within
 * 0.001 units of it. The LookAt followed by a 180 degree turn leaves the object's back facing the
 * next point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FollowPath : MonoBehaviour
{
    [SerializeField] private Path _pathToFollow;
    [SerializeField] private float _speed;
    private float _distanceOnPath;
    private Vector3 _lastPointVisited;
    private EnemyScript _param;


    void Start()
    {
        _lastPointVisited = _pathToFollow.GetFirstPoint();
        transform.position = _lastPointVisited;
        transform.LookAt(NextPoint());
        transform.Rotate(Vector3.up, 180);
        StartCoroutine(MoveOnPath());
        _param = GetComponent<EnemyScript>();
    }
    
    private IEnumerator MoveOnPath()
    {
        while(GetDistanceOnPath()<0.999f)
        { 
            UpdateLastPoint();
            Vector3 MovePoint = Vector3.MoveTowards(transform.position, NextPoint(), _speed * Time.deltaTime);
            _distanceOnPath += Vector3.Distance(transform.position, MovePoint);
            transform.position = MovePoint;
            yield return null;
        }
        EndOfPath();
    }

    private Vector3 NextPoint()
    {
        return _pathToFollow.NextPoint(_lastPointVisited);
    }

    private void UpdateLastPoint()
    {
        if(Vector3.Distance(transform.position, NextPoint()) < (0.001f))
        {
            _lastPointVisited = NextPoint();
            transform.LookAt(NextPoint());
            transform.Rotate(Vector3.up, 180);
        }
    }

    public float GetDistanceOnPath()
    {
        // This is the fraction of the path covered: 10 units walked on a 20 unit path gives 0.5,
        // and MoveOnPath stops once it reaches 0.999.
        return _distanceOnPath / _pathToFollow.GetLength();
    }

    public void SetPath(Path path)
    {
        _pathToFollow = path;
    }

    public void SetSpeed(float speed)
    {
        _speed = speed;
    }

    private void EndOfPath()
    {
        HealthBarGestion.TakeDamage(_param.GetDamage());
        Destroy(gameObject);
    }

    public float getSpeed(){
        return _speed;
    }
}
