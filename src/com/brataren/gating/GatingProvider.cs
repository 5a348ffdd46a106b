/*
 * Holds the level gates read from the Gating/Gating resource and decides when a gate opens: by
 * friends' help, stars, payment or a forced unlock. Start must run first, because it creates the
 * listener list, loads the gates and subscribes to Facebook events, which Destroy unsubscribes.
 * The current gate is the locked gate at the player's current level, and friend and requirement
 * queries go through it. Opening a gate records tracking, an achievement and a server call before
 * it notifies the open listeners.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace com.brataren.gating
{
    public class GatingProvider : Gating, Provider
    {
        private List<Action<int>> listeners;
        /// <summary>
        /// Keyed by gate level, so there is one gate per level.
        /// </summary>
        private readonly global::System.Collections.Generic.Dictionary<int, Gate> gates = new global::System.Collections.Generic.Dictionary<int, Gate>();

        public GatingProvider()
        {
        }

        public void Start()
        {
            listeners = new List<Action<int>>();

            setGatingData();
            
            Locator.GetFacebookManager().AddFacebookListener(onFacebookEvent);
        }

        public void Destroy()
        {
            Locator.GetFacebookManager().RemoveFacebookListener(onFacebookEvent);
        }

        public bool IsNotGatedOrGateUnlocked(int level)
        {
            // True for levels without a gate; otherwise true only when the DB flag
            // gate_open_<level> is set.
            return !gates.ContainsKey(level) || Locator.GetDB().GetBool("gate_open_" + level, false);
        }

        public void RequestGateHelpFromFriends()
        {
            Locator.GetFacebookManager().AskForGateHelpFromFriends(delegate {});
        }

        public com.brataren.gating.gatingrequirement.GatingRequirement GetRequirement(com.brataren.gating.gatingrequirement.GateRequirementType gateRequirementType)
        {
            Gate currentGate = getCurrentGate();

            // Null when the current level has no gate or its gate is already unlocked.
            return currentGate == null ? null : currentGate.GetRequirement(gateRequirementType);
        }

        public List<IFacebookPerson> GetCurrentHelperFriends()
        {
            var helperFriends = new List<IFacebookPerson>();
            Gate currentGate = getCurrentGate();

            if (currentGate != null)
            {
                // Friend slots can be empty, so nulls are dropped.
                foreach (var helperFriend in currentGate.GetFriends())
                    if (helperFriend != null)
                        helperFriends.Add(helperFriend);
            }

            return helperFriends;
        }

        public bool TryProvideFriend(IFacebookPerson friend)
        {
            Gate currentGate = getCurrentGate();

            // Returns true once the gate accepts the friend, whether or not the friend requirement
            // is then met and the gate opens.
            if (currentGate != null && currentGate.TryProvideFriend(friend))
            {
                RequestOpenGate(currentGate.GetLevel(), GateUnlockMethod.FRIENDS);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each method opens the gate only if its matching requirement is met, except FORCEUNLOCK,
        /// which opens it unconditionally. Unknown levels and unmet requirements return false.
        /// Gate.Unlock runs before the listeners are called.
        /// </summary>
        public bool RequestOpenGate(int level, GateUnlockMethod method)
        {
            Gate gate = null;
            gates.TryGetValue(level, out gate);

            if (gate == null)
                return false;

            switch (method)
            {
                case GateUnlockMethod.FRIENDS:
                    if (gate.IsRequirementsMet(com.brataren.gating.gatingrequirement.GateRequirementType.Friend))
                    {
                        unlockGate(level);
                        notifyGateOpen(level);
                        Locator.GetUpsight().TrackEvent("player", "gate", "unlock", "friends", level.ToString());
                        return true;
                    }
                    break;
                case GateUnlockMethod.STARS:
                    if (gate.IsRequirementsMet(com.brataren.gating.gatingrequirement.GateRequirementType.Star))
                    {
                        unlockGate(level);
                        notifyGateOpen(level);
                        Locator.GetUpsight().TrackEvent("player", "gate", "unlock", "stars", level.ToString());
                        return true;
                    }
                    break;
                case GateUnlockMethod.PAYMENT:
                    if (gate.IsRequirementsMet(com.brataren.gating.gatingrequirement.GateRequirementType.Price))
                    {
                        unlockGate(level);
                        notifyGateOpen(level);
                        Locator.GetUpsight().TrackEvent("player", "gate", "unlock", "coin", level.ToString());
                        return true;
                    }
                    break;
                case GateUnlockMethod.FORCEUNLOCK:
                    unlockGate(level);
                    notifyGateOpen(level);
                    Locator.GetUpsight().TrackEvent("player", "gate", "unlock", "previous", level.ToString());
                    return true;
            }

            return false;
        }

        public string GetGateNameKey(int level)
        {
            // Throws KeyNotFoundException for a level without a gate.
            return gates[level].GetNameKey();
        }

        public void AddGateOpenListener(Action<int> listener)
        {
            listeners.Add(listener);
        }

        public void RemoveGateOpenListener(Action<int> listener)
        {
            // Removes only the first matching registration.
            listeners.Remove(listener);
        }

        private void setGatingData()
        {
            if (gates.Count > 0)
                gates.Clear();

            var gatingAsset = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Gating/Gating");
            if (gatingAsset != null)
            {
                string gatingAssetContent = gatingAsset.text;
                var gatesMetaData = JsonConvert.DeserializeObject<GatingMetaData.GatesMetaData>(gatingAssetContent);
                foreach (var gateMetaData in gatesMetaData.gates)
                    gates.Add(gateMetaData.level, new Gate(gateMetaData.level, gateMetaData.stars, gateMetaData.price, gateMetaData.name_key));
            }
        }

        private void notifyGateOpen(int level)
        {
            // Listeners run from a copy, so one may add or remove listeners during the call
            // without breaking the loop.
            var copyListeners = new List<Action<int>>();
            copyListeners.AddRange(listeners);

            foreach (var listener in copyListeners)
                listener(level);
        }

        private void unlockGate(int level)
        {
            // Tracking, the GATES achievement and the server call all run before the gate itself
            // is marked unlocked.
            Locator.GetUpsight().TrackEvent("player", "gate_funnel", String.Empty, ("gate_" + level), level.ToString());
            Locator.GetAchievement().Trigger(Achievements.AchievementTopic.GATES, level);
            
            Locator.GetParseManager().SendGateOpen(level);
            
            gates[level].Unlock();
        }

        private Gate getCurrentGate()
        {
            foreach (var gate in gates.Values)
            {
                // Stops at the gate for the current level, so if that gate is unlocked the result
                // is null and the search does not continue.
                if (gate.GetLevel() == Locator.GetLevelProgress().GetCurrentLevel())
                    return gate.IsUnlocked() ? null : gate;
            }

            return null;
        }

        private void onFacebookEvent(FacebookEvent facebookEvent)
        {
            // On logout, the helper friends of the current locked gate are deleted from the DB.
            if (facebookEvent == FacebookEvent.LOGOUT)
            {
                Gate currentGate = getCurrentGate();

                if (currentGate != null)
                    currentGate.DeleteHelperFriendsFromDB();
            }
        }
    }
}
