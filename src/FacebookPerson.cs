/*
 * Holds one player's display name, id, picture and per-level progress, filled either from live
 * data or from locally stored keys. A level that was never set reads back as zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class FacebookPerson : IFacebookPerson {
    private string firstName;
    private string id;
    /// <summary>
    /// Starts as a blank 128x128 texture until SetPicture replaces it.
    /// </summary>
    private Texture2D picture;

    private int currentLevel;
    /// <summary>
    /// Keyed by level number; only levels that were explicitly set have entries.
    /// </summary>
    private Dictionary<int, int> levelScore = new Dictionary<int, int>();
    private Dictionary<int, int> levelStars = new Dictionary<int, int>();

    public FacebookPerson(string firstName, string id)
    {
        this.firstName = firstName;
        this.id = id;
        this.picture = new Texture2D(128, 128);

        this.currentLevel = 0;
        this.levelScore = new Dictionary<int, int>();
        this.levelStars = new Dictionary<int, int>();
    }

    public string GetFirstName()
    {
        return firstName;
    }

    public string GetId()
    {
        return id;
    }

    public Texture2D GetPicture()
    {
        return picture;
    }
	
	public int GetCurrentLevel() {
		return currentLevel;
	}
	
	public int GetLevelScore(int level) {
        // A level with no entry yields 0, so callers cannot tell an unplayed level from a stored
        // zero.
        return this.levelScore.ContainsKey(level) ? levelScore[level] : 0;
    }
	
	public int GetLevelStars(int level) {
        return this.levelStars.ContainsKey(level) ? levelStars[level] : 0;
    }
	
	/// <summary>
	/// Returns the live dictionary, so changes a caller makes show up in this person.
	/// </summary>
	public Dictionary<int, int> GetLevelScoreDict() {
		return levelScore;
	}
	
	public Dictionary<int, int> GetLevelStarsDict() {
		return levelStars;
	}

    public void SetPicture(Texture2D picture)
    {
        this.picture = picture;
    }
	
	public void SetCurrentLevel(int currentLevel) {
		this.currentLevel = currentLevel;
	}
	
	public void SetLevelScore(int level, int levelScore) {
		// Indexer assignment adds or overwrites, so setting the same level twice keeps the last
		// value.
		this.levelScore[level] = levelScore;
	}
	
	public void SetLevelStars(int level, int levelStars) {
		this.levelStars[level] = levelStars;
	}
}
