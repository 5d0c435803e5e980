/*
 * Persistent startup object that registers itself as Instance, survives scene loads and raises the
 * target frame rate. It initialises the FB SDK, or just reactivates it if already initialised, and
 * then opens a random level scene. GameManager.RestartLevel reuses OpenLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class GameSetUpManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so a later copy would replace it.
    /// </summary>
    public static GameSetUpManager Instance { get; set; }

    public int totalScenes;
    private void Awake()
    {
        Instance = this;

        DontDestroyOnLoad(this.gameObject);
        
        Application.targetFrameRate = 300;

        if (!FB.IsInitialized)
        {
            FB.Init(() =>
            {
                FB.ActivateApp();
                FB.Mobile.SetAutoLogAppEventsEnabled(true);
                FB.Mobile.SetAdvertiserIDCollectionEnabled(true);
            });
        }
        else
        {
            FB.ActivateApp();
            FB.Mobile.SetAutoLogAppEventsEnabled(true);
            FB.Mobile.SetAdvertiserIDCollectionEnabled(true);
        }

        OpenLevel();
    }

    

    public void OpenLevel()
    {
        // The integer overload excludes the maximum and starts at 1. With totalScenes 4 it loads
        // build index 1, 2 or 3, and never 0.
        SceneManager.LoadScene(Random.RandomRange(1, totalScenes));
    }
}
