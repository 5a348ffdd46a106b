/// <summary>
/// Key strings for player data stored on Parse, used through ParseManager. The three prefix keys
/// end in an underscore, which the Facebook prefix keys do not, so the two sets cannot be swapped
/// as they stand.
/// </summary>
public static class ParseKeys {
	public const string PARSE_KEY_FACEBOOK_ID = "facebookId";
	public const string PARSE_KEY_FIRST_NAME = "first_name";
	public const string PARSE_KEY_LAST_NAME = "last_name";
	public const string PARSE_KEY_CURRENT_LEVEL = "currentLevel";
	public const string PARSE_KEY_LEVEL_SCORE_PREFIX = "levelScore_";
	public const string PARSE_KEY_LEVEL_STARS_PREFIX = "levelStars_";
	public const string PARSE_KEY_TRANSACTIONS = "transactions";
    public const string PARSE_KEY_GATE_OPEN_PREFIX = "gate_";
}
