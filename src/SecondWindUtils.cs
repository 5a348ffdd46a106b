/*
 * Maps a second-wind type to the localization keys for its name and its description. Only
 * RandomBombs has entries in either method; any other type gets SECONDWIND_NONE from both.
 */
using UnityEngine;
using UnityEngine.UI;

public class SecondWindUtils {

	public static Dict GetBoosterName(SecondWindType type) {
        switch (type) {
            case SecondWindType.RandomBombs:
                return Dict.SECONDWIND_RANDOMBOMB;
            default:
                break;
        }
        return Dict.SECONDWIND_NONE;
    }

    public static Dict GetBoosterDefinition(SecondWindType type) {
        switch (type) {
            case SecondWindType.RandomBombs:
                return Dict.SECONDWIND_RANDOMBOMB_DEFINITION;
            default:
                break;
        }
        return Dict.SECONDWIND_NONE;
    }
}
