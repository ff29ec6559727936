using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// In Awake, builds the waypoint list from the children's world positions, appended after any
/// serialized points, and sums the segment lengths once into _lengthPath. For example, points at
/// (0,0,0), (3,0,0) and (3,4,0) give a length of 7.
/// </summary>
public class Path : MonoBehaviour
{
    [SerializeField] private bool _editPath;
    [SerializeField] private List<Vector3> _listPoint;
    private float _lengthPath;

    private void OnDrawGizmos()
    {
        for (int i = 0; i < (_listPoint.Count - 1); i++)
        {
            Gizmos.DrawLine(_listPoint[i], _listPoint[i + 1]);
        }
    }

    //create the list of point
    private void Awake()
    {
        for(int i = 0; i < (transform.childCount); i++)
        {
            _listPoint.Add(transform.GetChild(i).position);
        }

        for (int i = 0; i < (_listPoint.Count-1); i++)
        {
            _lengthPath += Vector3.Distance(_listPoint[i], _listPoint[i + 1]);
        }
    }

    public float GetLength()
    {
        return _lengthPath;
    }

    public Vector3 GetLastPoint()
    {
        return _listPoint[_listPoint.Count - 1];
    }

    public Vector3 GetFirstPoint()
    {
        return _listPoint[0];
    }

    public Vector3 NextPoint(Vector3 currentPoint)
    {
        // IndexOf matches with Vector3.Equals, so the argument must be a value taken from this
        // list; a point not in it gives index -1 and returns the first point.
        return _listPoint[_listPoint.IndexOf(currentPoint) + 1];
    }
}
