/*
 * Holds a promoted game's id, icon URL and store URL as internal fields.
 */
namespace Percent.Badge
{
    public struct BadgeData
    {
        internal int gameId;
        internal string iconUrl;
        internal string storeUrl;
    }
}
