/*
 * Parse backend contract, built on Provider. It logs in with a Facebook id, access token and
 * expiry, then pushes the player's name, current level, per-level score and stars, transactions
 * and opened gates. It can also fetch another user's ParseUserData by Facebook id through a
 * success or failure callback, and it tells listeners about login with a bool.
 */
using System;
using System.Collections.Generic;
using com.brataren.tentenworld.finance.transactions;
using com.brataren.parse.data;

interface ParseManager : Provider {
	bool IsUpdateAvailable();

	void Login(string facebookId, string accessToken, DateTime expiration);

	void Logout();

	void SendMyPersonalInfo(string firstName, string lastName);

	void SendMyCurrentLevel(int currentLevel);

	void SendMyLevelScore(int level, int levelScore);

	void SendMyLevelStars(int level, int levelStars);

	void SendMyTransactions (List<Transaction> transactions);

	void SendGateOpen(int level);

	void RequestParseUser(string facebookId, Action<ParseUserData> successCallback, Action failureCallback);

	void AddLoginListener(Action<bool> listener);

	void RemoveLoginListener(Action<bool> listener);
}
