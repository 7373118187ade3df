// Stands in for in-app purchases (Unity IAP): a purchase answers not paid unless a test sets Paid.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        public static bool Paid;

        public static void Purchase(string productId, Action<bool> onResult)
        {
            Console.WriteLine("[store] purchase " + productId + ": " + (Paid ? "paid" : "not paid"));
            onResult(Paid);
        }
    }
}
