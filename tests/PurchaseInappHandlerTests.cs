/*
 * Tests the in-app purchase handler, whose Start is run by AddComponent; Dispose destroys it and
 * resets the static instance and testPays, so each test starts with a fresh handler and an
 * unpaying store. Outcomes are read from the captured console log.
 */
using System;
using System.IO;
using OnePF;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class PurchaseInappHandlerTests : IDisposable
{
    StringWriter log = new StringWriter();
    PurchaseInappHandler handler;

    public PurchaseInappHandlerTests()
    {
        Console.SetOut(log);
        handler = new GameObject("Purchase Inapp").AddComponent<PurchaseInappHandler>();
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(handler.gameObject);
        PurchaseInappHandler.mInstance = null;
        OpenIAB.testPays = false;
    }

    [Fact]
    public void BillingStartMakesTheFirstHandlerTheOneInstance()
    {
        Assert.Contains("billingSupportedEvent", log.ToString());
        new GameObject("Purchase Inapp").AddComponent<PurchaseInappHandler>();
        Assert.Same(handler, PurchaseInappHandler.mInstance);

        log.GetStringBuilder().Clear();
        handler.Purchase(success => { }, 4.99f);
        // Split gives one piece more than the text's occurrences, so one purchase must log exactly
        // one failure despite the second handler.
        Assert.Equal(1, log.ToString().Split("purchaseFailedEvent").Length - 1);
    }

    [Fact]
    public void PaidCoinItemIsConsumedAndCalledBack()
    {
        OpenIAB.testPays = true;
        int calls = 0;
        UnityEvent bought = new UnityEvent();
        bought.AddListener(() => calls++);
        handler.Purchase(bought, 0);

        Assert.Equal(1, calls);
        Assert.Contains("consumePurchaseSucceededEvent: Purchase ", log.ToString());
        // The log ends with the consumed purchase's SKU, so coin item 0, priced $0.99, is bought
        // as a SKU ending in _product_gmp_099.
        Assert.EndsWith("_product_gmp_099", log.ToString().Trim());
    }

    [Fact]
    public void PaidPackIsBoughtByPriceAndCalledBack()
    {
        OpenIAB.testPays = true;
        bool? paid = null;
        handler.Purchase(success => paid = success, 4.99f);

        Assert.True(paid);
        Assert.Contains("consumePurchaseSucceededEvent: Purchase ", log.ToString());
        Assert.EndsWith("_pack_gmp_499", log.ToString().Trim());
    }

    [Fact]
    public void FailedPurchasesCallNothingBack()
    {
        int calls = 0;
        UnityEvent bought = new UnityEvent();
        bought.AddListener(() => calls++);
        handler.Purchase(bought, 0);
        handler.Purchase(success => calls++, 3.5f);

        // With testPays false both attempts fail, each logging one failure and calling nothing
        // back.
        Assert.Equal(0, calls);
        Assert.Equal(2, log.ToString().Split("purchaseFailedEvent").Length - 1);
    }
}
