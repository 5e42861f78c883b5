// Stand-in for the OpenIAB plug-in and the Google Play store behind it: a store that answers unpaid.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public class OpenIAB
    {
        // Only a test's own call sets this: the store then pays for what is bought.
        public static bool testPays = false;

        static HashSet<string> googleSkus = new HashSet<string>();
        static HashSet<Purchase> sold = new HashSet<Purchase>();
        static bool billingReady;

        /// <summary>
        /// storeSku is ignored: this stub only notes sku as known to Google Play, where OpenIAB
        /// maps sku to that store's SKU.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku)
        {
            if (storeName == OpenIAB_Android.STORE_GOOGLE)
            {
                googleSkus.Add(sku);
            }
        }

        public static void init(Options options)
        {
            billingReady = Array.IndexOf(options.availableStoreNames, OpenIAB_Android.STORE_GOOGLE) >= 0;
            if (billingReady)
            {
                OpenIABEventManager.billingSupportedEvent();
            }
            else
            {
                OpenIABEventManager.billingNotSupportedEvent("no store available");
            }
        }

        /// <summary>
        /// Answers during this call, whereas OpenIAB opens the store's purchase flow and raises its
        /// events later.
        /// </summary>
        public static void purchaseProduct(string sku)
        {
            if (!billingReady)
            {
                OpenIABEventManager.purchaseFailedEvent(1, "billing is not set up");
            }
            else if (!googleSkus.Contains(sku))
            {
                OpenIABEventManager.purchaseFailedEvent(2, "unknown sku " + sku);
            }
            else if (!testPays)
            {
                OpenIABEventManager.purchaseFailedEvent(3, "not paid for " + sku);
            }
            else
            {
                Purchase purchase = new Purchase { Sku = sku };
                sold.Add(purchase);
                OpenIABEventManager.purchaseSucceededEvent(purchase);
            }
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (sold.Remove(purchase))
            {
                OpenIABEventManager.consumePurchaseSucceededEvent(purchase);
            }
            else
            {
                OpenIABEventManager.consumePurchaseFailedEvent("not owned: " + purchase);
            }
        }
    }

    public class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "google_play";
    }
}
