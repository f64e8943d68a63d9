/*
 * Writes game log entries to the Unity console and, when asked, to the remote reporter. Every
 * public overload funnels into Write, which fills in the defaults that the short forms leave out:
 * local only, not a user action and no data. Write formats one line, picks the console level from
 * the LogType, and then forwards the entry to RxLoggly.Instance. It does that only for
 * LocalAndRemote and only while that instance exists; otherwise the entry stays local.
 */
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
	public static void Log(string msg, ReportingMethod reportingMethod) { Write(LogType.Log, msg, reportingMethod, false, null); }
	public static void Log(string msg, ReportingMethod reportingMethod, Dictionary<string, string> data) { Write(LogType.Log, msg, reportingMethod, false, data); }
	/// <summary>
	/// A three-argument call such as Log(msg, method, true) binds here and marks a user action,
	/// because C# prefers the overload that omits no optional parameter. Reaching the alert
	/// overload below takes a fourth argument, even null.
	/// </summary>
	public static void Log(string msg, ReportingMethod reportingMethod, bool isUserAction) { Write(LogType.Log, msg, reportingMethod, isUserAction, null); }

	/// <summary>
	/// Logs the entry; in a build that is not for production it is also raised as an alert when asked.
	/// </summary>
	public static void Log(string msg, ReportingMethod reportingMethod, bool showAlertInDebugMode, Dictionary<string, string> data = null)
	{
		Write(LogType.Log, msg, reportingMethod, false, data);
		// The alert is a second console line at warning level, written after the entry itself;
		// production builds skip it.
		if (showAlertInDebugMode && !BuildConfig.IS_PRODUCTION_BUILD)
		{
			Debug.LogWarning("Alert: " + msg);
		}
	}

	public static void Warning(string msg) { Write(LogType.Warning, msg, ReportingMethod.LocalOnly, false, null); }
	public static void Warning(string msg, ReportingMethod reportingMethod) { Write(LogType.Warning, msg, reportingMethod, false, null); }
	public static void Warning(string msg, ReportingMethod reportingMethod, Dictionary<string, string> data) { Write(LogType.Warning, msg, reportingMethod, false, data); }
	public static void Warning(string msg, ReportingMethod reportingMethod, bool isUserAction) { Write(LogType.Warning, msg, reportingMethod, isUserAction, null); }
	// Reports are sent as soon as they are logged, so a preempting one needs nothing more.
	public static void Warning(string msg, ReportingMethod reportingMethod, bool preempt, Dictionary<string, string> data = null) { Write(LogType.Warning, msg, reportingMethod, false, data); }

	public static void Error(string msg) { Write(LogType.Error, msg, ReportingMethod.LocalOnly, false, null); }
	public static void Error(string msg, ReportingMethod reportingMethod) { Write(LogType.Error, msg, reportingMethod, false, null); }
	public static void Error(string msg, Dictionary<string, string> data) { Write(LogType.Error, msg, ReportingMethod.LocalOnly, false, data); }
	public static void Error(string msg, ReportingMethod reportingMethod, Dictionary<string, string> data) { Write(LogType.Error, msg, reportingMethod, false, data); }
	public static void Error(string msg, ReportingMethod reportingMethod, bool preempt, Dictionary<string, string> data = null) { Write(LogType.Error, msg, reportingMethod, false, data); }

	private static void Write(LogType type, string msg, ReportingMethod method, bool isUserAction, Dictionary<string, string> data)
	{
		// The "[user action] " prefix goes on the local line only.
		StringBuilder sb = new StringBuilder(isUserAction ? "[user action] " + msg : msg);
		if (data != null)
		{
			// Pairs are appended in the dictionary's enumeration order, so "x" with {a=1, b=2} can
			// print "x | a=1 | b=2".
			foreach (KeyValuePair<string, string> pair in data)
			{
				sb.Append(" | ").Append(pair.Key).Append('=').Append(pair.Value);
			}
		}
		switch (type)
		{
			case LogType.Error:
				Debug.LogError(sb.ToString());
				break;
			case LogType.Warning:
				Debug.LogWarning(sb.ToString());
				break;
			// Of the public methods, only Log reaches this branch.
			default:
				Debug.Log(sb.ToString());
				break;
		}

		if (method == ReportingMethod.LocalAndRemote && RxLoggly.Instance != null)
		{
			// The remote report gets the bare message, with the data passed separately rather than
			// folded into the text.
			RxLoggly.Instance.ReportClientMessage(msg, string.Empty, type, data);
		}
	}
}
