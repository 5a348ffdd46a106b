/*
 * UI-side receiver of GameEvent values with a string-keyed parameter dictionary; the mirror of
 * GameBase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public interface UIBase {
	void OnGameEvent(GameEvent e,IDictionary<string,object> param);
}
