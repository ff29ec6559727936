/*
 * Gives a static Instance pointing at the last Head to run Awake.
 */
using UnityEngine;

public class Head : MonoBehaviour
{
    public static Head Instance;

    void Awake()
    {
        Instance = this;
    }


    public Transform GetHead()
    {
        return Instance.transform;
    }
}
