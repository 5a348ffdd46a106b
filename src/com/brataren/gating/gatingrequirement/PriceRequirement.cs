/*
 * Gate requirement of a fixed price whose provided amount is int.MaxValue, so the provided amount
 * is never below the price.
 */
namespace com.brataren.gating.gatingrequirement
{
    public class PriceRequirement : GatingRequirement
    {
        private int price;

        public PriceRequirement(int price)
        {
            this.price = price;
        }

        public int GetRequired()
        {
            return price;
        }

        public int GetProvided()
        {
            return int.MaxValue;
        }
    }
}
