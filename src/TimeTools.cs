using System;
using System.Text;

public static class TimeTools
{
	/// <summary>
	/// Gets the string parts for time - will return somehting like "2" "Days"
	/// </summary>
	public static void GetStringPartsForTime(TimeSpan time, out string number, out string units)
	{
		// Thresholds run from largest to smallest and the first match wins. The cast truncates, so
		// 50 hours gives "2" "days" and 47 hours gives "47" "hrs".
		if (time.TotalDays >= 2)
		{
			number = ((int)time.TotalDays).ToString();
			units = "days";
		}
		else if (time.TotalDays >= 1)
		{
			number = ((int)time.TotalDays).ToString();
			units = "day";
		}
		else if (time.TotalHours >= 2)
		{
			number = ((int)time.TotalHours).ToString();
			units = "hrs";
		}
		else if (time.TotalHours >= 1)
		{
			number = ((int)time.TotalHours).ToString();
			units = "hr";
		}
		else if (time.TotalMinutes >= 2)
		{
			number = ((int)time.TotalMinutes).ToString();
			units = "mins";
		}
		else if (time.TotalMinutes >= 1)
		{
			number = ((int)time.TotalMinutes).ToString();
			units = "min";
		}
		else
		{
			// Anything under one minute lands here, including negative spans, since every total is
			// then below its threshold.
			number = "<1";
			units = "min";
		}
	}
	
	/// <summary>
	/// Gets the string parts for time - will return somehting like "2" "Days"
	/// This one doesn't pick greedily from days and hours, and is meant for rollover effects in the UI
	/// </summary>
	public static void GetStringPartsForTimeRolldown(TimeSpan time, out string number, out string units)
	{
		// There are no singular day or hour steps here, so 36 hours gives "36" "hrs" and 90
		// minutes gives "90" "mins".
		if (time.TotalDays >= 2)
		{
			number = ((int)time.TotalDays).ToString();
			units = "days";
		}
		else if (time.TotalHours >= 2)
		{
			number = ((int)time.TotalHours).ToString();
			units = "hrs";
		}
		else if (time.TotalMinutes >= 2)
		{
			number = ((int)time.TotalMinutes).ToString();
			units = "mins";
		}
		else if (time.TotalMinutes >= 1)
		{
			number = ((int)time.TotalMinutes).ToString();
			units = "min";
		}
		else
		{
			number = "<1";
			units = "min";
		}
	}

	public static String GetStringForPastTime(this TimeSpan time)
	{
		string number, units;
		GetStringPartsForTime(time, out number, out units);

		return GameDataManager.getLocalizedString("past_time", number, units);
	}

	public static string GetStringForFutureTime(TimeSpan time)
	{
		string number, units;
		GetStringPartsForTime(time, out number, out units);

		return GameDataManager.getLocalizedString("future_time", number, units);
	}

	public static string GetPrettyLongStringForSeconds(float seconds)
	{
		var t = TimeSpan.FromSeconds(seconds);
		string number, units;
		GetStringPartsForTimeRolldown(t, out number, out units);

		// The localization key is built from the unit, e.g. "label_hrs" or "label_days".
		return GameDataManager.getLocalizedString("label_" + units, number);
	}
	
	public static string GetPrettyStringForSeconds(float seconds)
	{
		var t = TimeSpan.FromSeconds(seconds);

		return GetPrettyStringForTime(t);
	}

	/// <summary>
	/// Finer units are dropped once a larger one is present. 1d 5h 30m gives "1d5h", 2h 5m 30s
	/// gives "2h5m", 45m 10s gives "45m10s", and zero or negative spans give "0".
	/// </summary>
	public static string GetPrettyStringForTime(TimeSpan t)
	{
		StringBuilder sb = new StringBuilder();

		if (t.Days > 0)
		{
			sb.Append(t.Days);
			sb.Append("d");
		}

		if (t.Hours > 0)
		{
			sb.Append(t.Hours);
			sb.Append("h");
		}

		if (t.Days <= 0 && t.Minutes > 0)
		{
			sb.Append(t.Minutes);
			sb.Append("m");
		}

		if (t.Days <= 0 && t.Hours <= 0 && t.Seconds > 0)
		{
			sb.Append(t.Seconds);
			sb.Append("s");
		}

		if (sb.Length == 0)
		{
			sb.Append("0");
		}
        
		return sb.ToString();
	}
	
	/// <summary>
	/// The Unix epoch in UTC.
	/// </summary>
	public static DateTime javaStartDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static DateTime DEFAULT_TIME = DateTime.MaxValue;
	
    public static DateTime JavaMillisecondsToDateTime(long milliseconds)
    {
		return javaStartDate.AddMilliseconds(milliseconds);
    }

	public static DateTime GetLastDateForDayOfWeek(DayOfWeek dow, int hour)
	{
		DateTime currentDate = ClientTime.CurrentTime().Date;
		int targetDoW = (int) dow;
		int todayDoW = (int) currentDate.DayOfWeek;

		// Example: the target is Monday (1) and today is Wednesday (3), so diff is -2 and the
		// result is this week's Monday at the given hour. On the same day before that hour, diff
		// becomes -7.
		int diff = targetDoW - todayDoW;
		//if the target date is in the future by the number of days or 
		//exactly the same day only if the target hour (decider hour) is exceeded
		if( diff > 0 ||
			( diff == 0 && ClientTime.CurrentTime().Hour < hour)
			)
		{
			diff -= 7;
		}

		DateTime result = currentDate.AddDays(diff);			
		result = result.AddHours(hour);

		return result;

	}

	public static DateTime GetNextDateForDayOfWeek(DayOfWeek dow, int hour)
	{
		DateTime currentDate = ClientTime.CurrentTime().Date;
		int targetDoW = (int) dow;
		int todayDoW = (int) currentDate.DayOfWeek;

		// If today is the target day and the hour has already been reached, diff becomes +7, which
		// gives next week's date.
		int diff = targetDoW - todayDoW;
		//if the target date is in the past by the difference of days or 
		//exactly the same day only considered if the decider hour is not yet reached
		if( diff < 0 ||
			( diff == 0 && ClientTime.CurrentTime().Hour >= hour)
			)
		{
			diff += 7;
		}

		DateTime result = currentDate.AddDays(diff);			
		result = result.AddHours(hour);

		return result;
	}

	public static int SECONDS_PER_DAY = 86400;

	public static int GetDaysForSeconds(double seconds)
	{
		// The cast applies to seconds before the integer division, so 172800.9 gives 2 and 86399
		// gives 0.
		return (int)seconds / SECONDS_PER_DAY;
	}
}
