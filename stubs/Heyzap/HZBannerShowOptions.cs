// Stand-in for Heyzap's HZBannerShowOptions (Heyzap ads SDK): where a banner is placed when shown.
namespace Heyzap
{
    public class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";

        public string Position;
    }
}
