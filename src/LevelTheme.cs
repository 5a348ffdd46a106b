/// <summary>
/// Six level themes, Zone_1 to Zone_6, with values 0 to 5.
/// </summary>
public enum LevelTheme {
	Zone_1,
	Zone_2,
	Zone_3,
	Zone_4,
	Zone_5,
	Zone_6
}
