/*
 * Checks that the AppsFlyer and Facebook event helpers turn an event name and its parameters into
 * one flat comma list and, on this target, only write that list to the log, which each test reads
 * back through Debug.History.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
    /// <summary>
    /// Resetting the host first leaves Debug.History with just this test's lines, which the
    /// exact-array asserts rely on.
    /// </summary>
    public AnalyticsTests() { Host.Reset(); Debug.Echo = false; }

    [Fact]
    public void AppsFlyerEventsAreFlattenedAndLoggedByTheStandaloneTarget()
    {
        AppsFlyerEventHelper.LogCustomEvent("levelEnd", new Dictionary<string, string> { { "a", "1" }, { "b", "2" } });
        AppsFlyerEventHelper.LogCustomEvent("gameStart");
        // A purchase becomes an af_purchase event whose revenue, content type, content id and
        // currency follow as key, value pairs in that fixed order.
        AppsFlyerEventHelper.LogPurchaseEvent(3, "ads", "removeads", "USD");
        Assert.Equal(new[]
        {
            "AppsFlyerEvent=>  parameters:levelEnd,a,1,b,2【编辑模式】",
            "AppsFlyerEvent=>  parameters:gameStart【编辑模式】",
            "AppsFlyerEvent=>  parameters:af_purchase,af_revenue,3,af_content_type,ads,af_content_id,removeads,af_currency,USD【编辑模式】",
        }, Debug.History);
    }

    [Fact]
    public void FacebookEventsAreFlattenedToOneCommaListAndLoggedByTheStandaloneTarget()
    {
        // A single key and value can be passed as two plain arguments as well as in a dictionary,
        // and both give the same list.
        FacebookEventHelper.LogCustomEvent("levelEnd", "a", "1");
        FacebookEventHelper.LogCustomEvent("levelEnd", new Dictionary<string, string> { { "a", "1" }, { "b", "2" } });
        FacebookEventHelper.LogCustomEvent("gameStart");
        FacebookEventHelper.LogPurchaseEvent("0.99", "USD");
        Assert.Equal(new[]
        {
            "eventName:levelEnd - parameters:a,1【编辑模式】",
            "eventName:levelEnd - parameters:a,1,b,2【编辑模式】",
            "eventName:gameStart - parameters:【编辑模式】",
            "price:0.99 - currency:USD【编辑模式】",
        }, Debug.History);
        // No line starts with [Java], the prefix that GameDataTests sees on native bridge calls.
        Assert.DoesNotContain(Debug.History, l => l.StartsWith("[Java]"));
    }
}
