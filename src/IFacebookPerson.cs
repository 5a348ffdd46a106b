/*
 * A Facebook player or friend record: name, id, picture, current level, and per-level score and
 * stars. These can be read one level at a time or as dictionaries taking an int key to an int
 * value.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IFacebookPerson {

	string GetFirstName();
	
	string GetId();
	
	Texture2D GetPicture();

	int GetCurrentLevel();

	int GetLevelScore(int level);

	int GetLevelStars(int level);

	Dictionary<int,int> GetLevelScoreDict();

	Dictionary<int,int> GetLevelStarsDict();

	void SetPicture(Texture2D picture);

	void SetCurrentLevel(int currentLevel);

	void SetLevelScore(int level,int levelScore);
	
	void SetLevelStars(int level, int levelStars);
	
}
