/*
 * Currency service contract, built on Provider. Purchase reports through separate success and
 * failure actions, Reward adds an amount for a Reason, transactions can be synced or read as a
 * list, and balance listeners take an int.
 */
using System.Collections.Generic;
using System;
using com.brataren.tentenworld.finance.transactions;

interface Finance : Provider {
	
	void Purchase(Item item, Action success, Action failure);
	
	bool HasBalanceFor(Item item);

	int GetCost(Item item);

	int GetBalance();

	void Reward(Reason reason, int amount);

	void SyncTransactions(List<Transaction> newTransactions, bool cleanSync);

	List<Transaction> GetTransactions();

	void AddBalanceUpdateListener(Action<int> callback);
	
	void RemoveBalanceUpdateListener(Action<int> callback);
	
}
