using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Engine.Network;

/// <summary>
/// Requests to the platform service, over HTTP, made before the game connection exists.
/// </summary>
public static class RxPlatformRequest
{
    public delegate void OnGameLaunchResponse(bool success, JsonObject result);

    /// <summary>
    /// Asks the launch service, at the build's GAME_LAUNCH_URL, where and how to connect: it
    /// answers with the player's identity and access token, the game and chat servers and the
    /// content URL (see GameLaunchData). The request is a form POST of the device channel, the
    /// device's unique identity, the access token of the last launch (omitted when null) and the
    /// client's build number and type. The callback gets false and null when no JSON reply came
    /// back; a refused launch is a reply whose "success" is false.
    /// </summary>
    public static void GameLaunchRequest(string channelId, string uniqueIdentity, string existingAccessTokenOrNull, OnGameLaunchResponse callback)
    {
        CoroutineExecutor.StartCoroutine(SendGameLaunchRequest(channelId, uniqueIdentity, existingAccessTokenOrNull, callback));
    }

    private static IEnumerator SendGameLaunchRequest(string channelId, string uniqueIdentity, string existingAccessTokenOrNull, OnGameLaunchResponse callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("channelId", channelId);
        form.AddField("uniqueIdentity", uniqueIdentity);
        if (existingAccessTokenOrNull != null)
        {
            form.AddField("accessToken", existingAccessTokenOrNull);
        }
        form.AddField("clientBuildVersion", VelmeTix.GetBuildNumber());
        form.AddField("clientType", VelmeTix.GetClientType());

        string url = BuildConfig.GetStrConfigValue("GAME_LAUNCH_URL");
        JsonObject result = null;
        using (UnityWebRequest request = UnityWebRequest.Post(url, form))
        {
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                RxLog.Warning("Game launch request failed: " + request.error, RxLog.ReportingMethod.LocalOnly);
            }
            else
            {
                try
                {
                    result = new JsonObject(request.downloadHandler.text);
                }
                catch (Exception e)
                {
                    RxLog.Error("Unable to read the game launch reply: " + e.Message, RxLog.ReportingMethod.LocalAndRemote);
                }
            }
        }

        callback(result != null, result);
    }
}
