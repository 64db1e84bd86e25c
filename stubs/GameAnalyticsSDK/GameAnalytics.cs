// Stand-in for the analytics SDK (not the real one): every event is written with all its values as
// one log line, so a person or a test can see what the game sends.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log($"Analytics resource {flowType} {currency} {amount} {itemType} {itemId}");
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log($"Analytics design {eventName} {eventValue}");
        }
    }
}

namespace GameAnalyticsSDK.Wrapper
{
    public static class GA_Wrapper
    {
        public static void AddProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, IDictionary<string, object> fields)
        {
            Debug.Log($"Analytics progression {progressionStatus} {progression01} {progression02} {progression03}{Fields(fields)}");
        }

        public static void AddProgressionEventWithScore(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score, IDictionary<string, object> fields)
        {
            Debug.Log($"Analytics progression {progressionStatus} {progression01} {progression02} {progression03} score {score}{Fields(fields)}");
        }

        static string Fields(IDictionary<string, object> fields)
        {
            return fields == null ? "" : string.Concat(fields.Select(f => $" {f.Key}={f.Value}"));
        }
    }
}
