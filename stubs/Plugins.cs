// Stand-ins for the three phone plug-ins the scripts call: the ad service (GoogleMobileAds.Api), the phone's own alert
// dialog (TheNextFlow.UnityPlugins.MobileNativePopups) and its notification service (Assets.SimpleAndroidNotifications).
// None reaches a phone or a server: they print what the phone would show and keep what the host may answer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api {
public static class MobileAds {
    public static void Initialize(string appId) {}
}

public class AdRequest {
    public class Builder { public AdRequest Build() => new AdRequest(); }
}

// Serves no real ad: a load always succeeds and showing it only prints that it was shown.
public class InterstitialAd {
    readonly string adUnitId;
    bool loaded;
    public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
    public void LoadAd(AdRequest request) => loaded = request != null;
    public bool IsLoaded() => loaded;
    public void Show() { if (loaded) Engine.Log("[ad] interstitial shown"); }
}
}

namespace TheNextFlow.UnityPlugins {
public static class MobileNativePopups {
    static readonly Dictionary<string, Action> open = new Dictionary<string, Action>();

    public static void OpenAlertDialog(string title, string message, string yes, string no, Action onYes, Action onNo) {
        open.Clear();
        open[yes] = onYes;
        open[no] = onNo;
        Engine.Log("[dialog] " + title + ": " + message + " [" + yes + "] [" + no + "]");
    }

    // HOST: the player taps the button with that label; false when no open dialog has it.
    public static bool Answer(string label) {
        if (!open.TryGetValue(label, out Action call)) return false;
        open.Clear();
        call?.Invoke();
        return true;
    }
}
}

namespace Assets.SimpleAndroidNotifications {
public enum NotificationIcon { Bell, Clock, Event, Heart, Message, Star }

public static class NotificationManager {
    public static readonly List<string> Scheduled = new List<string>();

    public static void Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon) {
        string line = "in " + (int)delay.TotalSeconds + " s: " + title + ": " + message;
        Scheduled.Add(line);
        Engine.Log("[notification] " + line);
    }

    public static void CancelAll() => Scheduled.Clear();
}
}
