using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's log. Every entry is written locally through Debug; an entry marked LocalAndRemote is
/// also reported through RxLoggly, when one is running.
/// </summary>
public static class RxLog
{
	public enum ReportingMethod
	{
		LocalOnly,
		LocalAndRemote
	}

	public static void Log(string msg) { Write(LogType.Log, msg, ReportingMethod.LocalOnly, false, null); }
	public static void Log(string msg, ReportingMethod method) { Write(LogType.Log, msg, method, false, null); }
	public static void Log(string msg, ReportingMethod method, Dictionary<string, string> data) { Write(LogType.Log, msg, method, false, data); }
	public static void Log(string msg, ReportingMethod method, bool includeStackTrace) { Write(LogType.Log, msg, method, includeStackTrace, null); }
	public static void Log(string msg, ReportingMethod method, bool includeStackTrace, Dictionary<string, string> data) { Write(LogType.Log, msg, method, includeStackTrace, data); }

	public static void Warning(string msg) { Write(LogType.Warning, msg, ReportingMethod.LocalOnly, false, null); }
	public static void Warning(string msg, ReportingMethod method) { Write(LogType.Warning, msg, method, false, null); }
	public static void Warning(string msg, ReportingMethod method, Dictionary<string, string> data) { Write(LogType.Warning, msg, method, false, data); }
	public static void Warning(string msg, ReportingMethod method, bool includeStackTrace) { Write(LogType.Warning, msg, method, includeStackTrace, null); }
	public static void Warning(string msg, ReportingMethod method, bool includeStackTrace, Dictionary<string, string> data) { Write(LogType.Warning, msg, method, includeStackTrace, data); }

	public static void Error(string msg) { Write(LogType.Error, msg, ReportingMethod.LocalOnly, false, null); }
	public static void Error(string msg, ReportingMethod method) { Write(LogType.Error, msg, method, false, null); }
	public static void Error(string msg, Dictionary<string, string> data) { Write(LogType.Error, msg, ReportingMethod.LocalOnly, false, data); }
	public static void Error(string msg, ReportingMethod method, Dictionary<string, string> data) { Write(LogType.Error, msg, method, false, data); }
	public static void Error(string msg, ReportingMethod method, bool includeStackTrace) { Write(LogType.Error, msg, method, includeStackTrace, null); }
	public static void Error(string msg, ReportingMethod method, bool includeStackTrace, Dictionary<string, string> data) { Write(LogType.Error, msg, method, includeStackTrace, data); }

	private static void Write(LogType type, string msg, ReportingMethod method, bool includeStackTrace, Dictionary<string, string> data)
	{
		StringBuilder sb = new StringBuilder(msg);
		if (data != null)
		{
			foreach (KeyValuePair<string, string> pair in data)
			{
				sb.Append(" | ").Append(pair.Key).Append('=').Append(pair.Value);
			}
		}
		string stackTrace = includeStackTrace ? Environment.StackTrace : string.Empty;
		if (includeStackTrace)
		{
			sb.Append('\n').Append(stackTrace);
		}

		switch (type)
		{
			case LogType.Error:
				Debug.LogError(sb.ToString());
				break;
			case LogType.Warning:
				Debug.LogWarning(sb.ToString());
				break;
			default:
				Debug.Log(sb.ToString());
				break;
		}

		if (method == ReportingMethod.LocalAndRemote && RxLoggly.Instance != null)
		{
			RxLoggly.Instance.ReportClientMessage(msg, stackTrace, type, data);
		}
	}
}
