// A stand-in for Unity Ads (UnityEngine.Monetization), an ad service, not Unity Ads: no ad is fetched, and a shown video ad is only logged.
namespace UnityEngine.Monetization {
    public static class Monetization {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady(string placementId) => initialized;

        public static PlacementContent GetPlacementContent(string placementId) => new ShowAdPlacementContent { placementId = placementId };
    }

    public class PlacementContent {
        public string placementId;
    }

    public class ShowAdPlacementContent : PlacementContent {
        public void Show() => Debug.Log("ad: " + placementId + " ad shown");
    }
}
