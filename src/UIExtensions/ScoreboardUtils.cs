using System;
using System.Collections.Generic;
using UnityEngine;

namespace UIExtensions
{
    public static class ScoreboardUtils
    {
        private class NumericComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                // int.Parse throws on strings that aren't whole numbers.
                if (int.Parse(x) > int.Parse(y)) return 1;
                if (int.Parse(x) < int.Parse(y)) return -1;
                else return 0;
            }
        }

        /// <summary>
        /// Returns a new list holding only players with a score for levelId, sorted highest first;
        /// the input list is not changed.
        /// </summary>
        public static List<IFacebookPerson> AddPersonAndGetSortedListForLevel(
            this List<IFacebookPerson> list, 
            IFacebookPerson personToAdd,
            int levelId)
        {
            List<IFacebookPerson> playersThatPlayedTheLevel = list.FindAll(person => person.GetLevelScoreDict().ContainsKey(levelId));

            // we do not want to add the current user to scoreboard if the current user data is unavailable
            // because it would not contain useful information
            if (personToAdd != null && personToAdd.GetLevelScoreDict().ContainsKey(levelId))
            {
                playersThatPlayedTheLevel.Add(personToAdd);
            }

            // y is compared with x so the sort is descending; e.g. scores 300 and 500 come out as
            // 500, 300. List.Sort isn't stable, so equal scores may come out in any order.
            playersThatPlayedTheLevel.Sort((x, y) => y.GetLevelScoreDict()[levelId].CompareTo(x.GetLevelScoreDict()[levelId]));

            return playersThatPlayedTheLevel;
        }
    }
}
