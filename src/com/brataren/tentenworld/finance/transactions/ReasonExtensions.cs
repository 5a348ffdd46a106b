/*
 * Marks which reasons may appear only once in the transaction history, INITIAL and
 * FACEBOOKCONNECT, and checks whether a new transaction with a given reason is still allowed.
 */
using System.Collections.Generic;

namespace com.brataren.tentenworld.finance.transactions {
    public class ReasonExtensions {

        private static Dictionary<Reason, bool> uniqueness = new Dictionary<Reason, bool>() {
            { Reason.INITIAL,           true },
            { Reason.FACEBOOKCONNECT,   true },
        };

        public static bool IsUnique(Reason reason) {
            if (uniqueness.ContainsKey(reason)) {
                return uniqueness[reason];
            }
            return false;
        }

        /// <summary>
        /// Non-unique reasons are always available; a unique one becomes unavailable once any
        /// transaction carries it.
        /// </summary>
        public static bool IsAvailable(Reason reason, List<Transaction> transactions) {
            if (IsUnique(reason)) {
                foreach (Transaction trx in transactions) {
                    if (trx.reason == reason) {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
