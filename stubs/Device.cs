// Device stand-in (not the phone's native side): ads, the store, the network check, the share sheet, analytics and
// Game Center answer here, one printed line a request. The store always answers unpaid.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using UnityEngine;

public static class NativeDevice
{
    /// <summary>The store's answer for a product: always "false" (not bought).</summary>
    public static Func<string, string> Store = product => "false";
    /// <summary>Whether a network interface other than loopback is up.</summary>
    public static Func<bool> NetworkUp = NetworkInterface.GetIsNetworkAvailable;
    /// <summary>Game Center's best score sent to each leaderboard.</summary>
    public static Dictionary<int, int> Leaderboards = new Dictionary<int, int>();

    /// <summary>Takes one request by its type name and returns the device's answer ("true"/"false", or empty).</summary>
    public static string Request(string type, string data)
    {
        string answer = "";
        if (type == "InAppNonConsumable") answer = Store(data);
        else if (type == "CheckNetConnection") answer = NetworkUp() ? "true" : "false";
        else if (type == "ShowVideoAds") answer = "true";
        Debug.Log("Device " + type + (data == "" ? "" : " \"" + data + "\"") + (answer == "" ? "" : " -> " + answer));
        return answer;
    }

    public static string GameCenter(string type, int leaderboard, int score)
    {
        int best;
        Leaderboards.TryGetValue(leaderboard, out best);
        if (type == "send_Score")
        {
            Leaderboards[leaderboard] = Math.Max(best, score);
            Debug.Log("GameCenter score " + score + " sent to leaderboard " + leaderboard);
        }
        else Debug.Log("GameCenter leaderboard " + leaderboard + ": best " + best);
        return "true";
    }
}
