/*
 * Models one level gate that opens when its requirements are met, tracking friend, star and price
 * requirements and an unlocked flag. The constructor builds the three requirements, then reloads
 * up to three helper friend ids and the open flag from the database. These keys, built from the
 * gate's level, must stay in step with TryProvideFriend, Unlock and DeleteHelperFriendsFromDB.
 */
using System.Collections.Generic;
using com.brataren.gating.gatingrequirement;

namespace com.brataren.gating {
    class Gate {
        private bool isUnlocked;

        private readonly int level;
        private readonly string nameKey;
		
		/// <summary>
		/// Holds exactly the three entries added in the constructor; a lookup for any other type
		/// throws.
		/// </summary>
		private readonly Dictionary<GateRequirementType, GatingRequirement> requirements = new Dictionary<GateRequirementType, GatingRequirement>();

        public Gate(int level, int stars, int price, string nameKey) {
            this.level = level;
            this.nameKey = nameKey;


            requirements.Add(GateRequirementType.Friend, new FriendRequirement());
            requirements.Add(GateRequirementType.Star, new StarRequirement(stars));
            requirements.Add(GateRequirementType.Price, new PriceRequirement(price));

            // Must run after the requirements are added, since it looks up the Friend requirement.
            retrieveFriendsFromDB();
            retrieveUnlockedFromDB();
        }

        public bool IsUnlocked() { return isUnlocked; }
        public int GetLevel() { return level; }
        public string GetNameKey() { return nameKey; }
        public GatingRequirement GetRequirement(GateRequirementType gateRequirementType) {
            return requirements[gateRequirementType];
        }

        public List<IFacebookPerson> GetFriends() {
            FriendRequirement friendRequirement = requirements[GateRequirementType.Friend] as FriendRequirement;
            return friendRequirement.GetFriendsList();
        }

        public void Unlock() {
            isUnlocked = true;
            // Persisted as gate_open_ plus the level, e.g. gate_open_12, which
            // retrieveUnlockedFromDB reads at construction.
            Locator.GetDB().SetBool("gate_open_" + level, true, false);
        }
        
        public bool IsRequirementsMet(GateRequirementType requirementType) {
            // Met when provided is at least required; a requirement of 30 with 30 provided counts
            // as met.
            return requirements[requirementType].GetProvided() >= requirements[requirementType].GetRequired();
        }

        public bool TryProvideFriend(IFacebookPerson facebookPerson) {
            
            FriendRequirement friendsQuest = requirements[GateRequirementType.Friend] as FriendRequirement;

            // A friend is accepted only if they are not already a helper and the friend
            // requirement is still unmet.
            if (!friendsQuest.IsDuplicateFriend(facebookPerson) && !IsRequirementsMet(GateRequirementType.Friend)) {
                // Reads slots 0 to 2 directly, so the friend list must have at least three
                // entries, with null marking a free slot.
                IFacebookPerson f1 = friendsQuest.GetFriendsList()[0];
                IFacebookPerson f2 = friendsQuest.GetFriendsList()[1];
                IFacebookPerson f3 = friendsQuest.GetFriendsList()[2];

                // The id goes to the DB key for the first free slot; for level 7 and slot 2 that
                // is 7_gate_req_friend_2_id, which retrieveFriendsFromDB reads back.
                if (f1 == null) {
                    Locator.GetDB().SetString(level + "_gate_req_friend_1_id", facebookPerson.GetId(), false );
                } else if (f2 == null) {
                    Locator.GetDB().SetString(level + "_gate_req_friend_2_id", facebookPerson.GetId(), false);
                } else if (f3 == null) {
                    Locator.GetDB().SetString(level + "_gate_req_friend_3_id", facebookPerson.GetId(), false);
                }

                friendsQuest.ProvideFriend(facebookPerson);

                return true;
            }
            return false;
        }

        public void DeleteHelperFriendsFromDB() {
            // Clears only the stored ids; friends already given to the requirement stay until the
            // gate is built again.
            Locator.GetDB().SetString(level + "_gate_req_friend_1_id", string.Empty, false );
            Locator.GetDB().SetString(level + "_gate_req_friend_2_id", string.Empty, false );
            Locator.GetDB().SetString(level + "_gate_req_friend_3_id", string.Empty, false );
        }

        private void retrieveFriendsFromDB() {
            FriendRequirement friendsQuest = requirements[GateRequirementType.Friend] as FriendRequirement;

            string id1 = Locator.GetDB().GetString(level + "_gate_req_friend_1_id", string.Empty );
            string id2 = Locator.GetDB().GetString(level + "_gate_req_friend_2_id", string.Empty );
            string id3 = Locator.GetDB().GetString(level + "_gate_req_friend_3_id", string.Empty );

            // Empty keys are skipped, and each stored id becomes a person through the Facebook
            // manager's GetFriend.
            if (!string.IsNullOrEmpty(id1)) {
                IFacebookPerson f1 = Locator.GetFacebookManager().GetFriend(id1);

                friendsQuest.ProvideFriend(f1);
            }
            if (!string.IsNullOrEmpty(id2)) {
                IFacebookPerson f2 = Locator.GetFacebookManager().GetFriend(id2);
                friendsQuest.ProvideFriend(f2);
            }
            if (!string.IsNullOrEmpty(id3)) {
                IFacebookPerson f3 = Locator.GetFacebookManager().GetFriend(id3);
                friendsQuest.ProvideFriend(f3);
            }
        }

        private void retrieveUnlockedFromDB() {
            // This only ever sets isUnlocked to true; a missing key leaves the gate locked.
            if (Locator.GetDB().GetBool("gate_open_" + level, false)) {
                isUnlocked = true;
            }
        }
    }
}
