/*
 * Sends client log messages to a remote logging endpoint. ReportClientMessage builds a form from
 * the last login connect status, fixed build, device and server fields, and any caller data, then
 * posts it from a coroutine on this object. The component exposes itself through a static
 * Instance, which is set in Awake.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.Screen_Management;
using Engine.Network;
using Assets.Scripts.Game;
using UnityEngine.Events;

public class RxLoggly : MonoBehaviour
{
	public static RxLoggly Instance { get; private set; }
	
	private void Awake()
	{
		// Whichever instance wakes last becomes the shared Instance.
		Instance = this;
	}

	/// <summary>
	/// Fields are added in a fixed order: every non-null entry from the last connect status, then
	/// the standard fields, then the caller's non-null entries.
	/// </summary>
	private WWWForm ConstructForm(string logString, string stackTrace, LogType type, Dictionary<string, string> data = null)
	{
		WWWForm form = new WWWForm();
		Engine.Network.JsonObject loginStatus = LoginManager.Instance.LastConnectStatus;
		if (loginStatus != null)
		{
			foreach (string key in loginStatus.Keys)
			{
				if (loginStatus[key].NonNull())
				{
					form.AddField(key, loginStatus[key].ToString());
				}
			}
		}
		form.AddField("type", type.ToString());
		form.AddField("message", logString);
		// An empty or null stack trace is sent as "n/a".
		form.AddField("stack", stackTrace.IsNullOrEmpty() ? "n/a" : stackTrace);
		form.AddField("rumPlayer", TelemetryFields.GetFieldValueForFieldName("account_id") as string);
		form.AddField("time", DateTime.UtcNow.ToString());
		// The server address is read only while logged in; otherwise "n/a" is sent.
		form.AddField("server", LoginManager.Instance.IsLoggedIn ? LoginManager.Instance.LastServerConnectionData.GameServerAddress : "n/a");
		form.AddField("version", VelmeTix.GetBuildNumber());
		form.AddField("canvasURL", "https://game.example/");
		form.AddField("clientType", VelmeTix.GetClientType());
		form.AddField("deviceType", VelmeTix.GetDeviceType());
		form.AddField("clientIP", Network.player.ipAddress);
		form.AddField("advertisingID", VelmeTix.GetUniqueDeviceId());
		form.AddField("osVersion", VelmeTixAndroidDeviceInfoAdditions.getOSVersion());

		// The country is sent only when server connection data exists.
		if (LoginManager.Instance.LastServerConnectionData != null)
		{
			form.AddField("country", LoginManager.Instance.LastServerConnectionData.CountryCode);
		}

		if (data != null)
		{
			foreach (var key in data.Keys)
			{
				if (data[key].NonNull())
				{
					form.AddField(key, data[key]);
				}
			}
		}

		return form;
	}

	/// <summary>
	/// The log type defaults to Assert when the caller gives none.
	/// </summary>
	public void ReportClientMessage(string logString, string stackTrace, LogType type = LogType.Assert, Dictionary<string, string> data = null)
	{
		var form = ConstructForm(logString, stackTrace, type, data);
		
		var w = UnityEngine.Networking.UnityWebRequest.Post("https://logs-01.loggly.com/inputs/YOUR_LOGGLY_TOKEN/tag/al-client/", form);
		
		StartCoroutine(SendWebRequest(w));
	}

	/// <summary>
	/// Waits for the request to finish. The response is not inspected.
	/// </summary>
	IEnumerator SendWebRequest(UnityEngine.Networking.UnityWebRequest httpRequest)
	{
		yield return httpRequest.SendWebRequest();
	}
}
