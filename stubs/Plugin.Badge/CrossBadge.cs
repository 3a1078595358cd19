// Stand-in for Plugin.Badge (not served here): the app icon's badge is a device part, so this
// keeps its number where the screen stand-in shows it.
namespace Plugin.Badge.Abstractions
{
    public interface IBadge
    {
        void SetBadge(int badgeNumber, string title = null);
        void ClearBadge();
    }
}

namespace Plugin.Badge
{
    using Plugin.Badge.Abstractions;

    public class AppIconBadge : IBadge
    {
        /// <summary>The number the icon shows; 0 when cleared.</summary>
        public int Count { get; private set; }

        public void SetBadge(int badgeNumber, string title = null) => Count = badgeNumber;

        public void ClearBadge() => Count = 0;
    }

    public static class CrossBadge
    {
        public static IBadge Current { get; } = new AppIconBadge();
    }
}
