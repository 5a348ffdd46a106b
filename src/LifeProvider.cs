using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Up to MAX_LIVES lives; below the maximum one life comes back every LIFE_INTERVAL seconds. The
/// count and the time the next life started counting are kept in the DB, so lives come back across
/// restarts. Times are in seconds. While the game runs a ticker calls the time listeners once a
/// second with the time to the next life (0 when full).
/// </summary>
internal class LifeProvider : Life, Provider {

	private const string LIVES_KEY = "life_count";
	private const string TIME_KEY = "life_time";
	private const int MAX_LIVES = 5;
	private const int LIFE_INTERVAL = 30 * 60;

	private int lives;
	private long since;
	private Ticker ticker;

	private List<Action<int>> lifeListeners = new List<Action<int>>();
	private List<Action<int>> timeListeners = new List<Action<int>>();

	public void Start() {
		lives = Locator.GetDB().GetInt(LIVES_KEY, MAX_LIVES);
		since = Locator.GetDB().GetLong(TIME_KEY, Util.GetTime());
		GameObject go = new GameObject("LifeTicker");
		UnityEngine.Object.DontDestroyOnLoad(go);
		ticker = go.AddComponent<Ticker>();
		ticker.onTick = tick;
		ticker.InvokeRepeating("Tick", 1f, 1f);
	}

	public void Destroy() {
		if (ticker != null) {
			UnityEngine.Object.Destroy(ticker.gameObject);
		}
		lifeListeners.Clear();
		timeListeners.Clear();
	}

	public int GetCurrentLives() {
		regenerate();
		return lives;
	}

	public int GetMaxLives() { return MAX_LIVES; }

	public void SpendLife() {
		regenerate();
		if (lives > 0) {
			setLives(lives - 1);
		}
	}

	public int GetTimeToFull() {
		regenerate();
		return lives >= MAX_LIVES ? 0 : GetTimeToNextLife() + (MAX_LIVES - lives - 1) * LIFE_INTERVAL;
	}

	public int GetTimeToNextLife() {
		regenerate();
		return lives >= MAX_LIVES ? 0 : (int)(since + LIFE_INTERVAL - Util.GetTime());
	}

	public void Fill() { setLives(MAX_LIVES); }

	public bool HasLife() { return GetCurrentLives() > 0; }

	public void RewardLife(int amount) {
		regenerate();
		setLives(Math.Min(MAX_LIVES, lives + amount));
	}

	public void AddTimeListener(Action<int> callback) { timeListeners.Add(callback); }

	public void AddLifeListener(Action<int> callback) { lifeListeners.Add(callback); }

	public void RemoveTimeListener(Action<int> callback) { timeListeners.Remove(callback); }

	public void RemoveLifeListener(Action<int> callback) { lifeListeners.Remove(callback); }

	/// <summary>
	/// Adds the lives earned since the stored time. At the maximum the clock is held at now, so
	/// the next life counts from the moment one is spent.
	/// </summary>
	private void regenerate() {
		long now = Util.GetTime();
		if (lives >= MAX_LIVES) {
			since = now;
			return;
		}
		int earned = (int)((now - since) / LIFE_INTERVAL);
		if (earned > 0) {
			since += (long)earned * LIFE_INTERVAL;
			setLives(Math.Min(MAX_LIVES, lives + earned));
		}
	}

	private void setLives(int value) {
		lives = value;
		Locator.GetDB().SetInt(LIVES_KEY, lives);
		Locator.GetDB().SetLong(TIME_KEY, since, true);
		foreach (Action<int> listener in lifeListeners.ToArray()) {
			listener(lives);
		}
	}

	private void tick() {
		int time = GetTimeToNextLife();
		foreach (Action<int> listener in timeListeners.ToArray()) {
			listener(time);
		}
	}

	/// <summary>
	/// Hidden object that gives the provider its once-a-second tick.
	/// </summary>
	private class Ticker : MonoBehaviour {

		public Action onTick;

		void Tick() {
			onTick();
		}
	}
}
