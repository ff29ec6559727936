/*
 * Exposes a public method that quits the running application.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitGame : MonoBehaviour
{
    public void QuitterPartie()
    {
        Application.Quit();
    }
}
