// Stand-in for the LocalNotification plugin: keeps scheduled notifications by id and prints them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public static Dictionary<int, (TimeSpan Delay, string Title, string Message)> Scheduled { get; } = new();

    /// <summary>
    /// Only records and prints the notification; the color, sound, vibration, lights and icon are
    /// ignored, whereas the plugin schedules a real notification on the device.
    /// </summary>
    public static void SendNotification(int id, TimeSpan delay, string title, string message, Color bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
    {
        Scheduled[id] = (delay, title, message);
        Console.WriteLine($"Notification {id} in {delay}: {title} - {message}");
    }

    public static void CancelNotification(int id)
    {
        if (Scheduled.Remove(id)) Console.WriteLine($"Notification {id} cancelled");
    }
}
