// Stand-in for the platform's billing service (Google Play / App Store): no payment can be made
// here, so every purchase answers unpaid. Only a test's own call to AnswerPaid makes it answer paid.
using System;
using System.Collections.Generic;

public static partial class Billing
{
    static readonly HashSet<string> sPaid = new HashSet<string>();

    public static void AnswerPaid(string productId) { sPaid.Add(productId); }

    public static void Reset() { sPaid.Clear(); }

    public static void Purchase(string productId, Action<string, bool> onResult)
    {
        bool paid = sPaid.Contains(productId);
        UnityEngine.Debug.Log("[Billing] purchase " + productId + (paid ? ": paid" : ": unpaid"));
        onResult(productId, paid);
    }
}
