namespace CyveVel.Helpers
{
    /// <summary>
    /// The count of unread notifications on the app's icon.
    /// </summary>
    public static class NotificationCls
    {
        public static void SetBadgeValue()
        {
            Badge.Plugin.CrossBadge.Current.SetBadge(Settings.BadgeNumber);
        }

        public static void ClearNotiCount()
        {
            Settings.BadgeNumber = 0;
            Badge.Plugin.CrossBadge.Current.SetBadge(0);
        }
    }
}
