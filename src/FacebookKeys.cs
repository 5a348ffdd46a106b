/// <summary>
/// String constants used as keys for Facebook player data; since they are const, their values are
/// copied into callers, and changing one after data was saved under it leaves that data under the
/// old string.
/// </summary>
public static class FacebookKeys {

	public const string KEY_FIRST_NAME = "_first_name";
	public const string KEY_CURRENT_LEVEL = "_current_level";
	public const string KEY_LEVEL_SCORE_PREFIX = "_level_score";
	public const string KEY_LEVEL_STARS_PREFIX = "_level_stars";
	public const string KEY_PICTURE_DATA = "_fb_pic";
	public const string KEY_LAST_LOGIN_ID = "fb_last_login_id";
	public const string KEY_ME_FACEBOOK_ID = "fb_me_id";
	public const string KEY_FRIEND_COUNT = "fb_friend_count";
	public const string KEY_FRIEND_FACEBOOK_ID = "_fb_friend_id";

}
