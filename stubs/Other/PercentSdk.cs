// Stand-in for the Percent SDK (the maker's tracker): no game id, no stored UUID, and a tracker that only logs.
using UnityEngine;

namespace Percent
{
    public static class Config
    {
        public const int GAME_ID = 0;
    }

    public static class UUIDLoader
    {
        // No UUID is ever stored.
        public static bool hasUUID()
        {
            return false;
        }

        public static string tryGetUUID()
        {
            return string.Empty;
        }
    }
}

namespace Percent.Event
{
    public class PercentTracker : MonoBehaviour
    {
        public void triggerInAppPurchase(string itemName)
        {
            Debug.Log("PercentTracker: in-app purchase " + itemName);
        }
    }
}
