/*
 * Maps character talk events to localization keys and sorts combo events by size. ToDict returns
 * the key for each listed talk type. isCombo and isBigCombo group the combo levels; COMBO_1 is in
 * neither group, and isBigCombo starts at COMBO_3.
 */
using UnityEngine;

public class CharacterTalkUtils
{
    public static Dict ToDict(CharacterTalk type)
    {
        switch (type)
        {
                case CharacterTalk.COMBO_1:
                        return Dict.CHARACTER_TALK_COMBO_1;
                case CharacterTalk.COMBO_2:
                return Dict.CHARACTER_TALK_COMBO_2;
                case CharacterTalk.COMBO_3:
                return Dict.CHARACTER_TALK_COMBO_3;
                case CharacterTalk.COMBO_4:
                return Dict.CHARACTER_TALK_COMBO_4;
                case CharacterTalk.COMBO_5:
                return Dict.CHARACTER_TALK_COMBO_5;
                case CharacterTalk.COMBO_6:
                return Dict.CHARACTER_TALK_COMBO_6;
                case CharacterTalk.GAME_WON:
                return Dict.CHARACTER_TALK_GAME_WON;
                case CharacterTalk.GAME_LOST:
                return Dict.CHARACTER_TALK_GAME_LOST;
        }
        // Any type not handled by the switch falls back to the first combo line instead of
        // failing.
        return Dict.CHARACTER_TALK_COMBO_1;
    }


    public static bool isCombo(CharacterTalk type)
    {
        // COMBO_1 is left out, so a first combo does not count as a combo here.
        return (type == CharacterTalk.COMBO_2 ||
                type == CharacterTalk.COMBO_3 ||
                type == CharacterTalk.COMBO_4 ||
                type == CharacterTalk.COMBO_5 ||
                type == CharacterTalk.COMBO_6);
    }

    public static bool isBigCombo(CharacterTalk type)
    {
        // This is a subset of isCombo: COMBO_2 counts as a combo but not a big one.
        return (type == CharacterTalk.COMBO_3 ||
                type == CharacterTalk.COMBO_4 ||
                type == CharacterTalk.COMBO_5 ||
                type == CharacterTalk.COMBO_6);
    }

}
