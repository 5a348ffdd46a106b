/*
 * Serializable editor tools; PENCIL is 0 and the default, RUBBER is 1.
 */
using System;

[Serializable]
public enum EditorToolType {
	PENCIL,
	RUBBER
}
