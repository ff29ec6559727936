using System.Collections;
using UnityEngine;

public class HealthBarTest : MonoBehaviour
{
    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Waits briefly and then does nothing more.
        yield return new WaitForSeconds(0.01f);

    }

    void Update()
    {

    }
}
