// Stand-in for the OpenIAB plug-in's events: the stand-in store raises them.
using System;

namespace OnePF
{
    public class OpenIABEventManager
    {
        /// <summary>
        /// Plain static fields here, where OpenIAB declares these as static events.
        /// </summary>
        public static Action billingSupportedEvent;
        public static Action<string> billingNotSupportedEvent;
        public static Action<Inventory> queryInventorySucceededEvent;
        public static Action<string> queryInventoryFailedEvent;
        public static Action<Purchase> purchaseSucceededEvent;
        public static Action<int, string> purchaseFailedEvent;
        public static Action<Purchase> consumePurchaseSucceededEvent;
        public static Action<string> consumePurchaseFailedEvent;
    }
}
