/*
 * Loads a scene by name on request, and returns to MainMenuScene whenever Escape is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public void SwapScene(string scene_name)
    {
        SceneManager.LoadScene(scene_name);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("MainMenuScene");
        }
    }
}
