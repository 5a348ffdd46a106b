/*
 * Lives provider: spend, fill or reward lives, and query counts and timers. Time and life changes
 * go to separate int listeners, and a reward with no amount given adds one.
 */
using System;

interface Life : Provider {

	int GetCurrentLives();

	int GetMaxLives();

	void SpendLife();

	int GetTimeToFull();

	int GetTimeToNextLife();

	void Fill();

	bool HasLife();

	void RewardLife(int amount = 1);

	void AddTimeListener(Action<int> callback);

	void AddLifeListener(Action<int> callback);

	void RemoveTimeListener(Action<int> callback);

	void RemoveLifeListener(Action<int> callback);

}
