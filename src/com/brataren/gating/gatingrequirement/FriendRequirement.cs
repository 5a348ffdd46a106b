/*
 * Keeps up to three helper friends in fixed slots and reports how many slots are filled against
 * the required three.
 */
using System.Collections.Generic;

namespace com.brataren.gating.gatingrequirement
{
    public class FriendRequirement : GatingRequirement
    {
        private const int requiredFriendsCount = 3;

        /// <summary>
        /// Starts as three null slots; a null entry means an empty slot.
        /// </summary>
        private readonly List<IFacebookPerson> facebookFriends = new List<IFacebookPerson> { null, null, null };

        public int GetRequired()
        {
            return requiredFriendsCount;
        }

        public int GetProvided()
        {
            int count = 0;

            foreach (var facebookFriend in facebookFriends)
                if (facebookFriend != null)
                    count++;

            return count;
        }

        public bool IsDuplicateFriend(IFacebookPerson facebookPerson)
        {
            foreach (var personInList in facebookFriends)
            {
                // Compares by GetId, so two person objects with the same id count as duplicates; a
                // null argument throws once any slot is filled.
                if (personInList != null && personInList.GetId().Equals(facebookPerson.GetId()))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the first empty slot and ignores the friend when all three slots are taken; it
        /// does not check for duplicates itself.
        /// </summary>
        public void ProvideFriend(IFacebookPerson facebookPerson)
        {
            if (facebookFriends[0] == null)
                facebookFriends[0] = facebookPerson;

            else if (facebookFriends[1] == null)
                facebookFriends[1] = facebookPerson;

            else if (facebookFriends[2] == null)
                facebookFriends[2] = facebookPerson;
        }

        public List<IFacebookPerson> GetFriendsList()
        {
            // Returns the live slot list, nulls included.
            return facebookFriends;
        }
    }
}
