/*
 * Schedules a local Android notification through the Area730 builder, unless the user has turned
 * notifications off. The caller supplies the ticker, body and delay, while the id, title, color,
 * interval and default flags come from the static fields.
 */
using UnityEngine;

using Area730.Notifications;

public class NotificationManager : MonoBehaviour {

    static int delay = 0;
    static int flags = 0;



    public static void ScheduleNotification(string ticker, string body, int delayInSeconds)
    {
        if (!UserConfig.Notifications) return;
        // The body parameter shadows the static body field, so the caller's text is used; every
        // call passes the static id 1.
        NotificationBuilder builder =
            new NotificationBuilder(id, title, body);

        builder.setTicker(ticker)
            .setDefaults(flags)
            .setAlertOnlyOnce(false)
            .setDelay(1000 * delayInSeconds)
            .setRepeating(false)
            .setAutoCancel(false)
            .setColor(color)
            .setInterval(1000 * interval)
            .setSmallIcon("ic_stat_btn_character_51")
            .setLargeIcon("ic_launcher");

        AndroidNotifications.scheduleNotification(builder.build());
    }


    public static void ClearBadge()
    {
    }

    static string title = "Rogue Ninja";
    static string body = "A Magic Chest is waiting for you!";
    static string ticker = "New magic chest!";
    static int id = 1;
    static int interval = 1;
    static string color = "#FF004EFF";
}
