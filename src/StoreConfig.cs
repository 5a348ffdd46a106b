/*
 * Maps store product ids to StoreItemType values and each type to an action that grants the
 * matching gold amount and reports the sale. A purchase handler looks up the type by product id
 * and then runs its action. trackRevenue sends the purchase to analytics and Upsight, and sends a
 * first-purchase event only while the stored first-purchase flag is still unset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using com.brataren.tentenworld.finance.transactions;
using com.brataren.analytics;

internal static class StoreConfig
{
    public const string GOOGLE_STOREKEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    /// <summary>
    /// A product id that is not a key here has no StoreItemType, so it reaches no reward action.
    /// </summary>
    public static readonly Dictionary<string, StoreItemType> storeItems = new Dictionary<string, StoreItemType>
    {
        {"1010w_gold_140", StoreItemType.GOLD_140},
        {"1010w_gold_800", StoreItemType.GOLD_800},
        {"1010w_gold_1700", StoreItemType.GOLD_1700},
        {"1010w_gold_4500", StoreItemType.GOLD_4500},
        {"1010w_gold_9500", StoreItemType.GOLD_9500},
    };

    public static readonly Dictionary<StoreItemType, Action> itemFunction = new Dictionary<StoreItemType, Action>
    {
        { StoreItemType.GOLD_140,  () => { Locator.GetFinance().Reward(Reason.PURCHASED, 140);  trackRevenue("gold140",  StoreItemType.GOLD_140,  140);  }},
        { StoreItemType.GOLD_800,  () => { Locator.GetFinance().Reward(Reason.PURCHASED, 800);  trackRevenue("gold800",  StoreItemType.GOLD_800,  800);  }},
        { StoreItemType.GOLD_1700, () => { Locator.GetFinance().Reward(Reason.PURCHASED, 1700); trackRevenue("gold1700", StoreItemType.GOLD_1700, 1700); }},
        { StoreItemType.GOLD_4500, () => { Locator.GetFinance().Reward(Reason.PURCHASED, 4500); trackRevenue("gold4500", StoreItemType.GOLD_4500, 4500); }},
        { StoreItemType.GOLD_9500, () => { Locator.GetFinance().Reward(Reason.PURCHASED, 9500); trackRevenue("gold9500", StoreItemType.GOLD_9500, 9500); }}
    };

    private static void trackRevenue(string itemName, StoreItemType itemType, int amt)
    {
        Locator.GetAnalytics().TrackEvent(AnalyticEvent.PURCHASE, new Dictionary<string, string>
        {
            {"reward", amt.ToString()},
            {"level",     Locator.GetLevelProgress().GetCurrentLevel().ToString()}
        });

        Locator.GetAnalytics().TrackRevenue(getPrice(itemType));

        // The price becomes a whole number of cents for Upsight, e.g. 1.99f * 100 rounds to 199;
        // rounding rather than casting keeps float error from dropping a cent.
        int localAmount = (int)Mathf.Round((getPrice(itemType) * 100));
        Locator.GetUpsight().TrackEvent("iap", "purchase", "gold", itemName, localAmount.ToString());
        Locator.GetUpsight().TrackRevenue(localAmount);

        // The cent amount is passed as a string, so the first-purchase event carries the same
        // value as the purchase event.
        checkAndFireFirstPurchase(itemName, localAmount.ToString());
    }

    // A player's first purchase
    private const string IS_FIRST_PURCHASE_KEY = "purchase_is_first_purchase";
    private static void checkAndFireFirstPurchase(string itemName, string amt)
    {
        // The flag reads false when it was never stored; it is set before the event is sent, so
        // every later purchase skips this branch.
        bool isFirst = Locator.GetDB().GetBool(IS_FIRST_PURCHASE_KEY, false);

        if (!isFirst)
        {
            Locator.GetDB().SetBool(IS_FIRST_PURCHASE_KEY, true);
            Locator.GetUpsight().TrackEvent("iap", "first_purchase", "gold", itemName, amt);
        }
    }

    private static float getPrice(StoreItemType itemType)
    {
        switch (itemType)
        {
            case StoreItemType.GOLD_140:
                return 1.99f;
            case StoreItemType.GOLD_800:
                return 9.99f;
            case StoreItemType.GOLD_1700:
                return 19.99f;
            case StoreItemType.GOLD_4500:
                return 49.99f;
            case StoreItemType.GOLD_9500:
                return 99.99f;
        }

        // Any type not listed yields 0, which trackRevenue then reports as zero revenue.
        return 0.0f;
    }
}
