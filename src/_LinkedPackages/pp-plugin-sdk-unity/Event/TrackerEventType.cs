/*
 * Three tracked events: an in-app purchase, an interstitial ad view and a reward ad view.
 */
namespace Percent.Event
{
    public enum TrackerEventType
    {
        IN_APP_PURCHASE,
        SEE_ADS_INTERSTITIAL,
        SEE_ADS_REWARD
    }
}
