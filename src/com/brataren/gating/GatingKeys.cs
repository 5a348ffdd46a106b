/*
 * String constants for gate keys: an unlock prefix, and three underscore-led keys for the ids of
 * required friends one to three.
 */
namespace com.brataren.gating
{
	public static class GatingKeys
	{
		public const string KEY_GATE_UNLOCKED_PREFIX = "gate_open_";
		public const string KEY_GATE_REQUIREMENT_FRIEND_1_ID = "_gate_req_friend_1_id";
		public const string KEY_GATE_REQUIREMENT_FRIEND_2_ID = "_gate_req_friend_2_id";
		public const string KEY_GATE_REQUIREMENT_FRIEND_3_ID = "_gate_req_friend_3_id";
	}
}
