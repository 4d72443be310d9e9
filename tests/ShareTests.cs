/*
 * Checks both share paths from level selection: a Facebook link share that needs the internet, and
 * a text share through the Android share intent.
 */
using System;
using UnityEngine;
using Xunit;

public class ShareTests : GameTest
{
    [Fact]
    public void FacebookShareOnlinePostsTheGamesLinkOnceAndOfflineOnlySaysSo()
    {
        ToLevelSelection();
        Assert.True(Host.Click("FBShare"));
        // Exactly one link, equal to ShareLink, is shared, and the share leaves the user logged
        // in.
        Assert.Equal(new[] { new Uri(FB_Kaabil.Instance.ShareLink) }, Facebook.Unity.FB.SharedLinks);
        Assert.True(Facebook.Unity.FB.IsLoggedIn);

        // Offline, the share list stays at one and a "Sorry" / "No Internet" dialog is created
        // instead.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.True(Host.Click("FBShare"));
        Assert.Single(Facebook.Unity.FB.SharedLinks);
        Assert.Contains(AndroidMessage.Created, m => m.Title == "Sorry" && m.Message == "No Internet");
        NoErrors();
    }

    [Fact]
    public void ShareTextReachesTheShareIntentAndItsCallbackRunsOncePerShare()
    {
        ToLevelSelection();
        Assert.True(Host.Click("ShareText"));
        Assert.True(Host.Click("ShareText"));
        Assert.Equal(2, AndroidSocialGate.Shared.Count);
        Assert.Contains(FB_Kaabil.Instance.ShareLink, AndroidSocialGate.Shared[0].Message);
        // Counts callback log lines so that each of the two shares yields exactly one.
        Assert.Equal(2, Host.LogLines.FindAll(l => l.StartsWith("[HandleOnShareIntentCallback] True")).Count);
        NoErrors();
    }
}
