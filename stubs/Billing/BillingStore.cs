// Stand-in for the app store's billing service: nothing is paid here, so a purchase answers not bought.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
    public static class BillingStore
    {
        static readonly List<string> bought = new List<string>();

        /// <summary>
        /// Only for a test's own call: the store has no way to pay, so nothing else marks a product
        /// bought.
        /// </summary>
        public static void MarkBought(string productId)
        {
            if (!bought.Contains(productId))
            {
                bought.Add(productId);
            }
        }

        /// <summary>
        /// Only for a test's own call: a new account, with nothing bought.
        /// </summary>
        public static void Clear()
        {
            bought.Clear();
        }

        public static void Purchase(string productId, Action<bool> done)
        {
            bool isBought = bought.Contains(productId);
            Debug.Log("BillingStore: purchase " + productId + (isBought ? " bought" : " not bought"));
            done(isBought);
        }

        public static void Restore(Action<string> restored)
        {
            Debug.Log("BillingStore: restore, " + bought.Count + " bought");
            foreach (string productId in bought.ToArray())
            {
                restored(productId);
            }
        }
    }
}
