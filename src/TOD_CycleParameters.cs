/*
 * Stores the simulated date and time as separate year, month, day and fractional hour fields. The
 * DateTime and Ticks properties convert them to and from UTC values.
 */
using System;
using UnityEngine;

/// <summary>
/// Cycle parameters determining the time of day.
/// </summary>
[Serializable]
public class TOD_CycleParameters
{
	/// <summary>
	/// Current hour of the day.
	/// </summary>
	[Tooltip("Current hour of the day.")]
	public float Hour = 12.0f;
	
	/// <summary>
	/// Current day of the month.
	/// </summary>
	[Tooltip("Current day of the month.")]
	public int Day = 15;
	
	/// <summary>
	/// Current month of the year.
	/// </summary>
	[Tooltip("Current month of the year.")]
	public int Month = 6;
	
	/// <summary>
	/// Current year.
	/// </summary>
	[Tooltip("Current year.")]
	[TOD_Range(1, 9999)]
	public int Year = 2000;
	
	/// <summary>
	/// Current date and time.
	/// </summary>
	public DateTime DateTime
	{
		get
		{
			// Offsets are added from the first of January of year 1, so out-of-range fields roll
			// over: Month 13 becomes January of the next year, Day 0 becomes the previous month's
			// last day, and Hour 25.5 becomes 01:30 on the next day. A Year outside 1 to 9999
			// throws.
			return new DateTime(0, DateTimeKind.Utc).AddYears(Year - 1).AddMonths(Month - 1).AddDays(Day - 1).AddHours(Hour);
		}
		
		set
		{
			Year = value.Year;
			Month = value.Month;
			Day = value.Day;
			// Minutes, seconds and milliseconds become a fraction of the hour, so 14:30:00 becomes
			// 14.5. Ticks written through the setter come back only to the precision of this
			// float.
			Hour = value.Hour + value.Minute / 60.0f + value.Second / 3600.0f + value.Millisecond / 3600000.0f;
		}
	}
	
	/// <summary>
	/// Current ticks (<see cref="DateTime.Ticks"/>).
	/// </summary>
	public long Ticks
	{
		get
		{
			return DateTime.Ticks;
		}
		
		set
		{
			DateTime = new DateTime(value, DateTimeKind.Utc);
		}
	}
}
