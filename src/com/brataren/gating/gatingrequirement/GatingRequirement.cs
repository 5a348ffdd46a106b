/*
 * Requirement that reports required and provided counts, plus the Friend, Star and Price
 * requirement types.
 */
namespace com.brataren.gating.gatingrequirement
{
	public interface GatingRequirement
	{
		int GetRequired ();
		int GetProvided ();
	}

	public enum GateRequirementType
	{
		Friend,
		Star,
		Price
	}
}
