/*
 * Gating provider contract for level gates: checks whether a level is gated or unlocked, gives
 * gate name keys, requirements and current helper friends, requests unlocks by method or help from
 * friends, and registers listeners called with an int.
 */
using System;
using System.Collections.Generic;
using com.brataren.gating.gatingrequirement;

namespace com.brataren.gating
{
	interface Gating : Provider
	{
		bool IsNotGatedOrGateUnlocked (int level);

		string GetGateNameKey (int level);

		GatingRequirement GetRequirement (GateRequirementType gateRequirementType);

		List<IFacebookPerson> GetCurrentHelperFriends ();

		bool TryProvideFriend (IFacebookPerson friend);

		bool RequestOpenGate (int level, GateUnlockMethod method);

		void RequestGateHelpFromFriends ();

		void AddGateOpenListener (Action<int> listener);

		void RemoveGateOpenListener (Action<int> listener);
	}

	/// <summary>
	/// The four unlock methods that RequestOpenGate accepts.
	/// </summary>
	public enum GateUnlockMethod
	{
		FRIENDS,
		STARS,
		PAYMENT,
		FORCEUNLOCK
	}
}
