/*
 * Forwards a named custom event, with optional values, to Unity Analytics.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public static class MyAnalytics
{
    public static void CustomEvent(string name, Dictionary<string, object> values = null)
    {
        Analytics.CustomEvent(name, values);
    }
}
