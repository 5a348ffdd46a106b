/*
 * GenericEnumToggle specialised for LevelCharacter, used for LevelInfo's character selectors.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCharacterToggle : GenericEnumToggle<LevelCharacter>
{
    
}
