/*
 * Loads the scene named in the inspector when Play is called, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private string _playScene;

    public void Play()
    {
        SceneManager.LoadScene(_playScene);
    }
}
