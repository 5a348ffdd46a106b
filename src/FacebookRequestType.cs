/// <summary>
/// Four request kinds: sending or asking friends for a life or gate help.
/// </summary>
public enum FacebookRequestType {
	SEND_LIFE,
	ASK_FOR_LIFE,
	SEND_GATE_HELP,
	ASK_FOR_GATE_HELP
}
