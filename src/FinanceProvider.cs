/*
 * Keeps the player's coin balance. Every change is written as a transaction through TRXFacade, the
 * balance is re-read from the stored transactions, and each registered listener is called with the
 * new value. Purchases and rewards send analytics events before the balance changes. The balance
 * stays 0 until Start loads it.
 */
using System;
using System.Collections.Generic;
using com.brataren.analytics;
using com.brataren.tentenworld.finance.transactions;

internal class FinanceProvider : Finance, Provider {

    private const string FIRST_START_KEY = "finance_firstStart";
    private const int INITIAL_BALANCE = 100;

    private int balance;

	private List<Action<int>> listeners = new List<Action<int>>();
	
	public void Start() {
        // The first-start flag defaults to true, so on a fresh install it is cleared and the
        // 100-coin initial reward is granted once.
        if (Locator.GetDB().GetBool(FIRST_START_KEY, true)) {
            Locator.GetDB().SetBool(FIRST_START_KEY, false, false);
            Reward(Reason.INITIAL, INITIAL_BALANCE);
        }
        forceLoadBalance();
        updateListeners();
	}

    public void Purchase(Item item, Action successCallback, Action failureCallback)
    {
        int purchasePrice = Cost.GetCost(item);
        // Compares against the cached balance. A balance of 120 buying LIFE_REFILL at 100 succeeds
        // and leaves 20; a balance of 60 fails for that item.
        if (GetBalance() >= purchasePrice) {
            Locator.GetAnalytics().TrackEvent(AnalyticEvent.ECON_COIN_SPEND, new Dictionary<string, string>() {
                {"item", item.ToString()},
                {"level", "" + Locator.GetLevelProgress().GetCurrentLevel()}
            });
            Locator.GetUpsight().TrackEvent("economy", "gold", "sink", item.ToString().ToLower(), ""+(-purchasePrice));
            updateBalance(Reason.SPENT, -purchasePrice);
            successCallback();
        } else {
            failureCallback();
        }
    }

    /// <summary>
    /// Analytics fire even when TRXFacade drops the transaction, as it does for a zero amount or
    /// for a unique reason such as INITIAL that is already recorded.
    /// </summary>
    public void Reward(Reason reason, int amount) {
        Locator.GetAnalytics().TrackEvent(AnalyticEvent.ECON_COIN_REWARD, new Dictionary<string, string>() {
            {"reason", reason.ToString()},
            {"level", "" + Locator.GetLevelProgress().GetCurrentLevel()}
        });
        Locator.GetUpsight().TrackEvent("economy", "gold", "source", reason.ToString().ToLower(), ""+amount);
        updateBalance(reason, amount);
    }

	public bool HasBalanceFor(Item item) { return GetBalance() >= Cost.GetCost(item); }

	public int GetCost(Item item) { return Cost.GetCost(item); }
	
	public void Destroy() { }

    public void SyncTransactions(List<Transaction> newTransactions, bool cleanSync) {
        if (cleanSync) {
            TRXFacade.RemoveAllTransactions();
            // A clean sync wipes the store and refills it with only the initial 100 coins before
            // the incoming transactions are merged.
            updateBalance(Reason.INITIAL, INITIAL_BALANCE);
        }
        TRXFacade.SyncTransactions(newTransactions);
        // A negative merged total is topped up to exactly zero; a total of -30 yields a
        // ZEROBALANCE reward of 30.
        if (TRXFacade.GetBalance() < 0)
        {
            Reward(Reason.ZEROBALANCE, -TRXFacade.GetBalance());
        }
        forceLoadBalance();
        updateListeners();
	}

    public List<Transaction> GetTransactions() {
        return TRXFacade.GetTransactions();
    }

    private void updateBalance(Reason reason, int amount) {
        TRXFacade.BalanceUpdate(reason, amount);
        forceLoadBalance();
        updateListeners();
    }

    private void forceLoadBalance() {
        balance = TRXFacade.GetBalance();
    }

    private void updateListeners() {
        // Listeners run in registration order. A callback that adds or removes listeners during
        // this loop would change the list while it is being enumerated, which List<T> rejects by
        // throwing.
        foreach (Action<int> cb in listeners) {
            cb(balance);
        }
    }

    public int GetBalance() { return balance; }

    public void AddBalanceUpdateListener(Action<int> callback) {
        listeners.Add(callback);
        // A new listener is called at once with the current balance.
        callback(GetBalance());
    }

    public void RemoveBalanceUpdateListener(Action<int> callback) {
        if(listeners.Contains(callback)) {
            listeners.Remove(callback);
        }
    }
}
