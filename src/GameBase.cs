/*
 * Game-side receiver of UIEvent values with a string-keyed parameter dictionary; counterpart of
 * UIBase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public interface GameBase {
	void OnUIEvent(UIEvent e,IDictionary<string,object> param);
}
