// Stand-in for the local notification plug-in: it keeps the scheduled notifications in a list and logs them; nothing is delivered.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	public class Scheduled
	{
		public int id;
		public long delay;
		public string title;
		public string message;
	}

	public static List<Scheduled> scheduled = new List<Scheduled>();

	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
	{
		scheduled.RemoveAll(n => n.id == id);
		scheduled.Add(new Scheduled { id = id, delay = delay, title = title, message = message });
		Debug.Log("LocalNotification " + id + " in " + delay + " s: " + title + " - " + message);
	}

	public static void CancelNotification(int id)
	{
		scheduled.RemoveAll(n => n.id == id);
		Debug.Log("LocalNotification " + id + " cancelled");
	}
}
