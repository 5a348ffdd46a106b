/// <summary>
/// Items that Finance.Purchase, HasBalanceFor and GetCost take as their argument.
/// </summary>
public enum Item {
    RANDOM_BOOSTER,
    SW_RANDOMBOMBS,
    LIFE_REFILL,
    FACEBOOK_REWARD,
    GATE_UNLOCK,
    BOOSTER_RANDOM_BOMBS,
    BOOSTER_ADD_MOVES
}
