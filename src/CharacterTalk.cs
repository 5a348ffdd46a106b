/*
 * Talk cues: six combo steps, game won, game lost and neutral.
 */
using UnityEngine;

public enum CharacterTalk
{
    COMBO_1,
    COMBO_2,
    COMBO_3,
    COMBO_4,
    COMBO_5,
    COMBO_6,
    GAME_WON,
    GAME_LOST,
    TALK_NEUTRAL
}
