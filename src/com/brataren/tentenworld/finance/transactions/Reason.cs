/*
 * Transaction reasons; INVALID is the default zero value.
 */
namespace com.brataren.tentenworld.finance.transactions {

	public enum Reason {
		INVALID,
		INITIAL,
		FACEBOOKCONNECT,
		ZEROBALANCE,
		PURCHASED,
		SPENT
	}

}
