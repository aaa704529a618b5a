using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen: MainMenu sets LoadSceneName and activates it, and it loads that scene.
/// </summary>
public class LoadScreen : MonoBehaviour
{
    public string LoadSceneName;

    void OnEnable()
    {
        SceneManager.LoadSceneAsync(LoadSceneName);
    }
}
