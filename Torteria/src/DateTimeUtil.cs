/*
 * Formats DateTime values as short strings, taking Korean weekday names from a Sunday-first table
 * indexed by DayOfWeek.
 */
using System;
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using Torteria;

public class DateTimeUtil : MonoBehaviour
{
	static string[] dayOfWeekKor = {"일","월","화","수","목","금","토"};
	
	public static string ToDayOfWeekKor( DayOfWeek dow)
	{
		return dayOfWeekKor[(int)dow];
	}
	
	public static	String	ToDateString( DateTime t )
	{
		// Fields are not padded, so month 3 and day 7 appear as ".3.7", followed by the weekday in
		// parentheses.
		StringBuilder	sb = new StringBuilder();

		sb.Append(t.Year);
		sb.Append(".");
		sb.Append(t.Month);
		sb.Append(".");
		sb.Append(t.Day);
		sb.Append("(");
		sb.Append(ToDayOfWeekKor(t.DayOfWeek));
		sb.Append(")");

		return	sb.ToString();
	}

	public static	String	ToTimeString( DateTime t )
	{
		StringBuilder	sb = new StringBuilder();
		// Two-digit padding: 9:05 becomes "09:05".
		sb.Append(string.Format("{0:00}",t.Hour));
		sb.Append( ":");
		sb.Append(string.Format("{0:00}",t.Minute));
		return	sb.ToString();
	}


	/// <summary>
	/// The range form does not pad, so 9:05 to 10:00 gives "9:5~10:0".
	/// </summary>
	public static	String	ToTimeString( DateTime begin, DateTime end )
	{
		StringBuilder	sb = new StringBuilder();

		sb.Append(begin.Hour);
		sb.Append( ":");
		sb.Append(begin.Minute);
		sb.Append("~");
		sb.Append(end.Hour);
		sb.Append( ":");
		sb.Append(end.Minute);
		
		return	sb.ToString();
	}
}
