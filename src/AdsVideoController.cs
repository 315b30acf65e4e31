/*
 * Initializes the Facebook SDK, or only logs an app activation if it is already up, and the Google
 * Play Games platform. It then keeps this object alive across scene loads as a single instance.
 */
using UnityEngine;
using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GoogleMobileAds.Api;
public class AdsVideoController : MonoBehaviour
{
    static AdsVideoController singleton;
    void Awake()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }

        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        PlayGamesPlatform.Activate();
        // The SDK calls above have already run by the time a duplicate destroys itself here.
        if (singleton != null)
        {
            Destroy(gameObject);
            return;
        }
        singleton = this;
        DontDestroyOnLoad(gameObject);

    }
    void Start()
    {


    }
    private void OnHideUnity(bool isGameShown)
    {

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

}
