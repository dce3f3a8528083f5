using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Starts the Facebook SDK once and logs app activation on each load.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    private void Awake()
    {
        if (!FB.IsInitialized)
        {
            // Init runs only once; later scenes just log activation.
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Called when the SDK shows or hides its UI over the game: timeScale 0 freezes it, 1 resumes
    /// at normal speed.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
}
