using System.Collections.Generic;
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// This type contains any API functions relating to the tracking of progression events.
    /// Usage: GameAnalytics.API_METHOD();
    /// This works in all C# projects that have access to UnityEngine namespace.
    /// </summary>
    public static class GA_Progression
    {
        /// <summary>
        /// Create an event to track player progression in terms of advancement through custom point per status (start, fail, complete, update?)
        /// `progression01` is your main progression identifier eg. level1, level2
        /// `fields` any custom fields you want to send, remember to adhere to the 100 distinct field name limit
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, IDictionary<string, object> fields)
        {
            // Sends the event with no secondary identifiers and no score. All overloads lead to
            // CreateEvent.
            CreateEvent(progressionStatus, progression01, null, null, null, fields);
        }

        /// <summary>
        /// Create an event to track player progression in terms of advancement through custom point per status (start, fail, complete, update?)
        /// `progression01` is your main progression identifier eg. level1, level2
        /// `progression02` is an optional secondary progression identifier eg. area1, area2
        /// `fields` any custom fields you want to send, remember to adhere to the 100 distinct field name limit
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, IDictionary<string, object> fields)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, null, fields);
        }

        /// <summary>
        /// Create an event to track player progression in terms of advancement through custom point per status (start, fail, complete, update?)
        /// `progression01` is your main progression identifier eg. level1, level2
        /// `progression02` is an optional secondary progression identifier eg. area1, area2
        /// `progression03` is an optional alternative secondary progression identifier eg. sublevel1, sublevel2
        /// `fields` any custom fields you want to send, remember to adhere to the 100 distinct field name limit
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, IDictionary<string, object> fields)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, null, fields);
        }

        /// <summary>
        /// Create an event to track player progression in terms of advancement through custom point per status (start, fail, complete, update?)
        /// `progression01` is your main progression identifier eg. level1, level2
        /// `score` is an optional score to be registered with the end of the progression attempt eg.
        /// `fields` any custom fields you want to send, remember to adhere to the 100 distinct field name limit
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, int score, IDictionary<string, object> fields)
        {
            // Passing a score here sends the event through the score variant of the wrapper call.
            CreateEvent(progressionStatus, progression01, null, null, score, fields);
        }

        /// <summary>
        /// Create an event to track player progression in terms of advancement through custom point per status (start, fail, complete, update?)
        /// `progression01` is your main progression identifier eg. level1, level2
        /// `progression02` is an optional secondary progression identifier eg. area1, area2
        /// `score` is an optional score to be registered with the end of the progression attempt eg.
        /// `fields` any custom fields you want to send, remember to adhere to the 100 distinct field name limit
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score, IDictionary<string, object> fields)
        {
            CreateEvent(progressionStatus, progression01, progression02, null, score, fields);
        }

        /// <summary>
        /// Create an event to track player progression in terms of advancement through custom point per status (start, fail, complete, update?)
        /// `progression01` is your main progression identifier eg. level1, level2
        /// `progression02` is an optional secondary progression identifier eg. area1, area2 omit with "null" if you dont have this
        /// `progression03` is an optional alternative secondary progression identifier eg. sublevel1, sublevel2
        /// `score` is an optional score to be registered with the end of the progression attempt eg.
        /// `fields` any custom fields you want to send, remember to adhere to the 100 distinct field name limit
        /// </summary>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score, IDictionary<string, object> fields)
        {
            CreateEvent(progressionStatus, progression01, progression02, progression03, score, fields);
        }

        /// <summary>
        /// The nullable score chooses the wrapper call. Without a value, the event is sent without
        /// any score, rather than with a score of zero.
        /// </summary>
        private static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int? score, IDictionary<string, object> fields)
        {
            if (score.HasValue)
            {
                GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, score.Value, fields);
            }
            else
            {
                GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03, fields);
            }
        }
    }
}
