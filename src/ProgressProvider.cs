/*
 * Loads the current level and the per-level best score and star maps from the DB in Start, keeps
 * them in memory, and writes all three back through save after each change. Start must run before
 * any getter, since scores and stars stay null until then. SetProgress raises bests only when they
 * improve, moves the current level on when the played level equals it, saves, and only then calls
 * the score, star and level listeners in that order. OverwriteProgress replaces everything and
 * saves without telling listeners or achievements.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Level progress kept in the DB: the current level, and each level's best score and stars as JSON
/// maps keyed by level id. Every change is flushed.
/// </summary>
internal class ProgressProvider : LevelProgress, Provider {

	/// <summary>
	/// Renaming these keys leaves progress that was already saved under the old names unread.
	/// </summary>
	private const string CURRENT_LEVEL_KEY = "progress_current_level";
	private const string SCORES_KEY = "progress_scores";
	private const string STARS_KEY = "progress_stars";

	private int currentLevel;
	private Dictionary<int, int> scores;
	private Dictionary<int, int> stars;

	private List<Action<int>> levelListeners = new List<Action<int>>();
	private List<Action<int, int>> scoreListeners = new List<Action<int, int>>();
	private List<Action<int, int>> starListeners = new List<Action<int, int>>();

	public void Start() {
		DB db = Locator.GetDB();
		// The default of 1 means a fresh player has completed nothing, because HasCompleted needs
		// a level below 1.
		currentLevel = db.GetInt(CURRENT_LEVEL_KEY, 1);
		// A missing key falls back to "{}", which deserializes to an empty map, so lookups start
		// at 0.
		scores = JsonConvert.DeserializeObject<Dictionary<int, int>>(db.GetString(SCORES_KEY, "{}"));
		stars = JsonConvert.DeserializeObject<Dictionary<int, int>>(db.GetString(STARS_KEY, "{}"));
	}

	public void Destroy() {
		levelListeners.Clear();
		scoreListeners.Clear();
		starListeners.Clear();
	}

	public int GetCurrentLevel() { return currentLevel; }

	/// <summary>
	/// An unplayed level reads as 0, so any positive score counts as an improvement in SetProgress.
	/// </summary>
	public int GetScore(int level) { return scores.ContainsKey(level) ? scores[level] : 0; }

	public int GetStars(int level) { return stars.ContainsKey(level) ? stars[level] : 0; }

	/// <summary>
	/// Sums the best stars over all levels; for stars {1: 3, 2: 2} it returns 5.
	/// </summary>
	public int GetTotalStarCount() {
		int total = 0;
		foreach (int count in stars.Values) {
			total += count;
		}
		return total;
	}

	/// <summary>
	/// With currentLevel 4, levels 1 to 3 count as completed and 4 does not.
	/// </summary>
	public bool HasCompleted(int level) { return level < currentLevel; }

	/// <summary>
	/// Winning the current level unlocks the next one. Stars gained count towards the STARS
	/// achievements.
	/// </summary>
	public void SetProgress(int level, int stars, int score) {
		// The old bests are read before any write, so the comparisons and the STARS gain below use
		// the previous values.
		int oldScore = GetScore(level);
		int oldStars = GetStars(level);
		// Any call for exactly the current level advances, whatever the score; replaying an
		// earlier level never moves currentLevel.
		bool advance = level == currentLevel;
		if (score > oldScore) {
			scores[level] = score;
		}
		if (stars > oldStars) {
			// The parameter named stars hides the field, so the map must be reached through this.
			this.stars[level] = stars;
		}
		if (advance) {
			currentLevel = level + 1;
		}
		// Saved once, before any listener runs, so a listener that calls the getters already sees
		// the new values.
		save();

		if (score > oldScore) {
			// Walks a copy, so a listener may add or remove listeners during the call.
			foreach (Action<int, int> listener in scoreListeners.ToArray()) {
				listener(level, score);
			}
		}
		if (stars > oldStars) {
			// Only the gain is reported: a best raised from 1 to 3 stars triggers with 2.
			Locator.GetAchievement().Trigger(Achievements.AchievementTopic.STARS, stars - oldStars);
			foreach (Action<int, int> listener in starListeners.ToArray()) {
				listener(level, stars);
			}
		}
		if (advance) {
			foreach (Action<int> listener in levelListeners.ToArray()) {
				// Listeners get the new current level, that is level + 1.
				listener(currentLevel);
			}
		}
	}

	/// <summary>
	/// currentLevel is taken as given and may go down; no listener or achievement is told of the
	/// change.
	/// </summary>
	public void OverwriteProgress(int currentLevel, Dictionary<int, int> scores, Dictionary<int, int> stars) {
		this.currentLevel = currentLevel;
		// Copies are stored, so later changes to the caller's maps do not alter progress; a null
		// map throws from the Dictionary constructor.
		this.scores = new Dictionary<int, int>(scores);
		this.stars = new Dictionary<int, int>(stars);
		save();
	}

	private void save() {
		DB db = Locator.GetDB();
		db.SetInt(CURRENT_LEVEL_KEY, currentLevel);
		db.SetString(SCORES_KEY, JsonConvert.SerializeObject(scores));
		db.SetString(STARS_KEY, JsonConvert.SerializeObject(stars), true);
	}

	/// <summary>
	/// The same callback may be added twice and is then called twice; Remove drops one occurrence.
	/// </summary>
	public void AddLevelListener(Action<int> callback) { levelListeners.Add(callback); }

	public void RemoveLevelListener(Action<int> callback) { levelListeners.Remove(callback); }

	public void AddScoreListener(Action<int, int> callback) { scoreListeners.Add(callback); }

	public void RemoveScoreListener(Action<int, int> callback) { scoreListeners.Remove(callback); }

	public void AddStarListener(Action<int, int> callback) { starListeners.Add(callback); }

	public void RemoveStarListener(Action<int, int> callback) { starListeners.Remove(callback); }
}
