/*
 * Binds GenericEnumToggle to the LevelTheme enum; all behaviour comes from the generic base.
 */
using UnityEngine;

public class LevelThemeToggle : GenericEnumToggle<LevelTheme>
{
}
