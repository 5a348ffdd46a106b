/*
 * Gate requirement of a fixed star count. The provided amount is read from the player's total
 * stars on every call, so it includes stars earned later.
 */
namespace com.brataren.gating.gatingrequirement
{
    public class StarRequirement : GatingRequirement
    {
        private int requiredStars;

        public StarRequirement(int stars)
        {
            requiredStars = stars;
        }

        public int GetRequired()
        {
            return requiredStars;
        }

        public int GetProvided()
        {
            return Locator.GetLevelProgress().GetTotalStarCount();
        }
    }
}
