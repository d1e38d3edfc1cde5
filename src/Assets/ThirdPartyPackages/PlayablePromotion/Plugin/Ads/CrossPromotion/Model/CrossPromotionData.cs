/*
 * Describes one promotion by game id, PromotionType, resource URL array, store URL and rId.
 */
namespace Percent
{
    public struct CrossPromotionData
    {
        internal int gameId;
        internal PromotionType type;
        internal string[] resourceUrl;
        internal string storeUrl;
        internal int rId;
    }
}
