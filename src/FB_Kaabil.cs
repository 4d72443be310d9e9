/*
 * Shares the game's store link on Facebook from one instance that is kept across scene loads.
 * PostMessage is re-entered as the callback of each missing step: once the SDK is initialised it
 * runs again and may start a login, and a login that neither failed nor was cancelled runs it once
 * more, which then shares.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Posts the game's share link on Facebook, initialising the SDK and logging in first where
/// needed.
/// </summary>
public class FB_Kaabil : MonoBehaviour
{
    public static FB_Kaabil Instance;

    public string ShareTitle = "KAABIL: The Official Game";
    public string ShareLink = "https://play.google.com/store/apps/details?id=com.dorrotec.kaabil";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }

    public void PostMessage()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(PostMessage);
            return;
        }
        if (!FB.IsLoggedIn)
        {
            FB.LogInWithPublishPermissions(new List<string> { "publish_actions" }, OnLoggedIn);
            return;
        }
        FB.ShareLink(new Uri(ShareLink), ShareTitle, string.Empty, null, OnShared);
    }

    void OnLoggedIn(ILoginResult result)
    {
        // A failed or cancelled login ends the attempt without sharing or any message, and only a
        // good login retries the share.
        if (result.Error == null && !result.Cancelled)
            PostMessage();
    }

    void OnShared(IShareResult result)
    {
        Debug.Log("FB share: " + (result.Error ?? "posted"));
    }
}
