// Stand-in for Unity Cloud Analytics: each custom event is kept in UnityAnalytics.Events, where a
// test can read it, and logged; nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    public static class UnityAnalytics
    {
        /// <summary>Every event sent so far, oldest first: its name and a copy of its values.</summary>
        public static readonly List<(string Name, IDictionary<string, object> Values)> Events =
            new List<(string Name, IDictionary<string, object> Values)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var values = eventData == null
                ? new Dictionary<string, object>()
                : new Dictionary<string, object>(eventData);
            Events.Add((customEventName, values));

            var parts = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                parts.Add(pair.Key + "=" + pair.Value);
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", parts) + "}");
        }
    }
}
