// Stand-in for the badge plug-in (Badge.Plugin): keeps the count that the app sets on the icon.
namespace Badge.Plugin
{
    public interface IBadge
    {
        int Count { get; }
        void SetBadge(int badgeNumber, string title = null);
    }

    public static class CrossBadge
    {
        public static IBadge Current { get; } = new CountBadge();
    }

    class CountBadge : IBadge
    {
        public int Count { get; private set; }

        public void SetBadge(int badgeNumber, string title = null)
        {
            Count = badgeNumber;
        }
    }
}
