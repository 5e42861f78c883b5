/*
 * Handles in-app purchases through OpenIAB, with the Google store as the only store. The first
 * instance to start becomes the static instance: it subscribes to the billing events, maps the
 * SKUs, initializes billing and persists across scenes, while later instances destroy themselves.
 * Callers start a purchase with one of two Purchase overloads, which turn a price into a SKU and
 * store a success callback. When the store reports success, the purchase is consumed and the
 * stored callback runs; failures and other events are only logged.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using OnePF;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Text.RegularExpressions;

public class PurchaseInappHandler : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance whose Start runs, and used by other code to reach the handler.
    /// </summary>
    public static PurchaseInappHandler mInstance = null;
    /// <summary>
    /// After any Purchase call only one of these two callbacks is non-null, because each overload
    /// sets its own and clears the other, so a success reaches the caller of the most recent
    /// Purchase.
    /// </summary>
    private System.Action<bool> m_callbackSuccessPack;
    private UnityEvent m_callbackSuccess;
    /// <summary>
    /// Taken only in purchaseSucceededEvent, where it keeps the consume call and the reward
    /// callback together.
    /// </summary>
    private object _lock = new object();
    void Start()
    {
        // A second handler, e.g. one placed in a scene loaded later, destroys its own GameObject
        // and returns before subscribing, so each billing event is handled once.
        if (mInstance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        mInstance = this;

        // Handlers are attached before InitBilling runs, so events that come from initialization
        // find them already in place.
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

        // Map skus for different stores. Passed skus go to OpenIAB.init. You can add more than one store here is an example
        OpenIAB.mapSku("archerfight_product_gmp_099", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_099");
        OpenIAB.mapSku("archerfight_product_gmp_199", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_199");
        OpenIAB.mapSku("archerfight_product_gmp_299", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_299");
        OpenIAB.mapSku("archerfight_product_gmp_499", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_499");
        OpenIAB.mapSku("archerfight_product_gmp_599", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_599");
        OpenIAB.mapSku("archerfight_product_gmp_699", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_699");
        OpenIAB.mapSku("archerfight_product_gmp_899", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_899");
        OpenIAB.mapSku("archerfight_product_gmp_999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_999");
        OpenIAB.mapSku("archerfight_product_gmp_1399", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_1399");
        OpenIAB.mapSku("archerfight_product_gmp_1499", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_1499");
        OpenIAB.mapSku("archerfight_product_gmp_1999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_1999");
        OpenIAB.mapSku("archerfight_product_gmp_2099", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_2099");
        OpenIAB.mapSku("archerfight_product_gmp_2999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_2999");
        OpenIAB.mapSku("archerfight_product_gmp_3999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_3999");
        OpenIAB.mapSku("archerfight_product_gmp_5999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_5999");
        OpenIAB.mapSku("archerfight_product_gmp_7999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_7999");
        OpenIAB.mapSku("archerfight_product_gmp_8999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_8999");
        OpenIAB.mapSku("archerfight_product_gmp_11999", OpenIAB_Android.STORE_GOOGLE, "archerfight_product_gmp_11999");

        // There are 52 pack SKUs: 099 through 4999 in steps of 100, then 5499 and 5999. The float
        // Purchase overload builds names in this form, so a price whose digits aren't listed
        // produces a SKU not mapped here.
        OpenIAB.mapSku("archerfight_pack_gmp_099", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_099");
        OpenIAB.mapSku("archerfight_pack_gmp_199", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_199");
        OpenIAB.mapSku("archerfight_pack_gmp_299", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_299");
        OpenIAB.mapSku("archerfight_pack_gmp_399", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_399");
        OpenIAB.mapSku("archerfight_pack_gmp_499", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_499");
        OpenIAB.mapSku("archerfight_pack_gmp_599", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_599");
        OpenIAB.mapSku("archerfight_pack_gmp_699", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_699");
        OpenIAB.mapSku("archerfight_pack_gmp_799", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_799");
        OpenIAB.mapSku("archerfight_pack_gmp_899", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_899");
        OpenIAB.mapSku("archerfight_pack_gmp_999", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_999");
        OpenIAB.mapSku("archerfight_pack_gmp_1099", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_1099");
        OpenIAB.mapSku("archerfight_pack_gmp_1199", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_1199");
        OpenIAB.mapSku("archerfight_pack_gmp_1299", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_1299");
        OpenIAB.mapSku("archerfight_pack_gmp_1399", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_1399");
        OpenIAB.mapSku("archerfight_pack_gmp_1499", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_1499");
        OpenIAB.mapSku("archerfight_pack_gmp_1599", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_1599");
        OpenIAB.mapSku("archerfight_pack_gmp_1699", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_1699");
        OpenIAB.mapSku("archerfight_pack_gmp_1799", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_1799");
        OpenIAB.mapSku("archerfight_pack_gmp_1899", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_1899");
        OpenIAB.mapSku("archerfight_pack_gmp_1999", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_1999");
        OpenIAB.mapSku("archerfight_pack_gmp_2099", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_2099");
        OpenIAB.mapSku("archerfight_pack_gmp_2199", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_2199");
        OpenIAB.mapSku("archerfight_pack_gmp_2299", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_2299");
        OpenIAB.mapSku("archerfight_pack_gmp_2399", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_2399");
        OpenIAB.mapSku("archerfight_pack_gmp_2499", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_2499");
        OpenIAB.mapSku("archerfight_pack_gmp_2599", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_2599");
        OpenIAB.mapSku("archerfight_pack_gmp_2699", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_2699");
        OpenIAB.mapSku("archerfight_pack_gmp_2799", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_2799");
        OpenIAB.mapSku("archerfight_pack_gmp_2899", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_2899");
        OpenIAB.mapSku("archerfight_pack_gmp_2999", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_2999");
        OpenIAB.mapSku("archerfight_pack_gmp_3099", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_3099");
        OpenIAB.mapSku("archerfight_pack_gmp_3199", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_3199");
        OpenIAB.mapSku("archerfight_pack_gmp_3299", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_3299");
        OpenIAB.mapSku("archerfight_pack_gmp_3399", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_3399");
        OpenIAB.mapSku("archerfight_pack_gmp_3499", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_3499");
        OpenIAB.mapSku("archerfight_pack_gmp_3599", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_3599");
        OpenIAB.mapSku("archerfight_pack_gmp_3699", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_3699");
        OpenIAB.mapSku("archerfight_pack_gmp_3799", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_3799");
        OpenIAB.mapSku("archerfight_pack_gmp_3899", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_3899");
        OpenIAB.mapSku("archerfight_pack_gmp_3999", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_3999");
        OpenIAB.mapSku("archerfight_pack_gmp_4099", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_4099");
        OpenIAB.mapSku("archerfight_pack_gmp_4199", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_4199");
        OpenIAB.mapSku("archerfight_pack_gmp_4299", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_4299");
        OpenIAB.mapSku("archerfight_pack_gmp_4399", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_4399");
        OpenIAB.mapSku("archerfight_pack_gmp_4499", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_4499");
        OpenIAB.mapSku("archerfight_pack_gmp_4599", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_4599");
        OpenIAB.mapSku("archerfight_pack_gmp_4699", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_4699");
        OpenIAB.mapSku("archerfight_pack_gmp_4799", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_4799");
        OpenIAB.mapSku("archerfight_pack_gmp_4899", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_4899");
        OpenIAB.mapSku("archerfight_pack_gmp_4999", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_4999");
        OpenIAB.mapSku("archerfight_pack_gmp_5499", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_5499");
        OpenIAB.mapSku("archerfight_pack_gmp_5999", OpenIAB_Android.STORE_GOOGLE, "archerfight_pack_gmp_5999");
        
        // Billing starts only after every SKU is mapped, and DontDestroyOnLoad then keeps this
        // single instance and its subscriptions across scene loads.
        InitBilling();
        DontDestroyOnLoad(this.gameObject);
    }
    void OnDisable()
    {
        // Detaches exactly the handlers that Start attached; Start is the only place they are
        // attached.
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }
    public void InitBilling()
    {
        String key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        // The options allow only the Google store, allow 20 s for store discovery and 10 s for an
        // inventory check, and skip the inventory check at init; the key is stored under the
        // Google store name in storeKeys.
        Options options = new Options{
            discoveryTimeoutMs = 20000,
            checkInventoryTimeoutMs = 10000,
            checkInventory = false,
            verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING,
            prefferedStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE},
            availableStoreNames = new [] {OpenIAB_Android.STORE_GOOGLE},
            storeKeys = new Dictionary<string, string>()
        };
        options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, key);
        // INSTALLER_THEN_BEST_FIT looks first at the store that installed the app, then at the
        // best available match, which the lists above limit to Google.
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
        OpenIAB.init(options);
    }
    /// <summary>
    /// Stores the UnityEvent, then reads the shop item's price string by index; e.g. "$2.99"
    /// becomes "299" and the SKU ends in _product_gmp_299, one of the 18 product SKUs mapped in
    /// Start. An index outside items throws after the callback is stored but before any purchase
    /// starts.
    /// </summary>
    public void Purchase(UnityEvent _callback, int id)
    {
        m_callbackSuccess = _callback;
        m_callbackSuccessPack = null;
        // The trailing hyphen inside the class is literal, so spaces and hyphens survive along
        // with letters and digits; a price of "1 99" would keep its space in the SKU.
        Regex regex = new Regex("[^a-zA-Z0-9 -]");
        string product = "archerfight_product_gmp_" + regex.Replace(ShopCoinPref.bio.items[id].price, string.Empty);
        OpenIAB.purchaseProduct(product);
    }
    /// <summary>
    /// Builds a pack SKU from the float's string form: 4.99f prints as "4.99" and gives
    /// _pack_gmp_499, and a comma separator ("4,99") gives the same. A price printed with fewer
    /// decimals changes the digits: 5f gives "5" and 1.5f gives "15", and neither is in the pack
    /// list.
    /// </summary>
    public void Purchase(System.Action<bool> _callback, float price)
    {
        m_callbackSuccessPack = _callback;
        m_callbackSuccess = null;
        Regex regex = new Regex("[^a-zA-Z0-9 -]");
        string product = "archerfight_pack_gmp_" + regex.Replace(price.ToString(), string.Empty);
        OpenIAB.purchaseProduct(product);
    }
    /// <summary>
    /// The SKU isn't consulted; the reward goes through whichever callback the last Purchase call
    /// stored, and a pack callback always receives true. Callbacks stay set after firing, so a
    /// further success event reruns the same callback.
    /// </summary>
    void successpurchase(string sku)
    {
        if (m_callbackSuccessPack != null)
        {
            m_callbackSuccessPack(true);
        }
        else if (m_callbackSuccess != null)
        {
            m_callbackSuccess.Invoke();
        }

    }
    #region Events

    void billingSupportedEvent()
    {
        Debug.Log("billingSupportedEvent");
    }

    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    void queryInventorySucceededEvent(Inventory inventory)
    {
        Debug.Log("queryInventorySucceededEvent: " + inventory);
    }

    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    /// <summary>
    /// Consumes the purchase at once so the same item can be bought again, then rewards without
    /// waiting for consumePurchaseSucceededEvent.
    /// </summary>
    void purchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("purchaseSucceededEvent: " + purchase);
        lock (_lock)
        {
            OpenIAB.consumeProduct(purchase);
            successpurchase(purchase.Sku);
        }

    }
    void consumePurchaseSucceededEvent(Purchase purchase)
    {
        Debug.Log("consumePurchaseSucceededEvent: " + purchase);
    }
    /// <summary>
    /// A failed purchase invokes neither callback, so a pack caller never receives false and only
    /// hears back on success.
    /// </summary>
    void purchaseFailedEvent(int errorCode, string errorMessage)
    {
        Debug.Log("purchaseFailedEvent: " + errorMessage);
    }

    /// <summary>
    /// By the time a consume fails, purchaseSucceededEvent has already run the reward callback for
    /// that purchase.
    /// </summary>
    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("consumePurchaseFailedEvent: " + error);
    }
    #endregion
}
