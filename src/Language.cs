/// <summary>
/// Supported languages, with explicit values EN = 0 and TR = 1.
/// </summary>
public enum Language {
	EN=0,
	TR=1
}
