/*
 * A single coin change with a random id, a reason and a signed amount, serialized as
 * id$REASON$change for storage. Both constructors validate, so a transaction that breaks the rules
 * becomes INVALID with an empty id and zero change.
 */
using System;
using System.Collections.Generic;

namespace com.brataren.tentenworld.finance.transactions {

    public class Transaction {
        public string transactionId { get; private set; }
        public Reason reason { get; private set; }
        public int change { get; private set; }

        private const char DELIMITER = '$';

        /// <summary>
        /// A zero amount or an INVALID reason makes the new transaction invalid at once.
        /// </summary>
        public Transaction(Reason reason, int amount) {
            transactionId = generateTrxId();
            this.reason = reason;
            change = amount;
            validate();
        }

        public Transaction(string serialized) {
            string[] attributes = serialized.Split(DELIMITER);
            // Only exactly three parts are accepted: "ab12$SPENT$-70" gives id ab12, reason SPENT
            // and change -70; anything else is invalidated.
            if (attributes.Length == 3) {
                transactionId = attributes[0];
                // Reasons are matched by exact name; an unknown name leaves the field at the
                // enum's default value.
                foreach (Reason r in Enum.GetValues(typeof(Reason))) {
                    if (r.ToString().Equals(attributes[1])) {
                        reason = r;
                    }
                }
                int amount = 0;
                // An amount that cannot be parsed stays 0, which validate then treats as invalid.
                int.TryParse(attributes[2], out amount);
                change = amount;
            }
            validate();
        }

        private static string generateTrxId() {
            // A GUID with its hyphens removed, which never contains the '$' delimiter.
            return Guid.NewGuid().ToString().Replace("-", string.Empty);
        }

        /// <summary>
        /// This text is both written to disk and hashed for the signature, so changing the format
        /// makes stored files fail their check.
        /// </summary>
        public override string ToString() {
            return transactionId + DELIMITER
                + reason.ToString() + DELIMITER
                + change;
        }

        public bool IsValid() {
            return (reason != Reason.INVALID)
                && transactionId != null
                && !transactionId.Equals(string.Empty)
                && change != 0;
        }

        public bool IsAppendable(List<Transaction> transactions) {
            bool unique = ReasonExtensions.IsUnique(reason);
            foreach(Transaction existing in transactions) {
                if (unique && existing.reason == reason) {
                    return false;
                }
                if (transactionId.Equals(existing.transactionId)) {
                    return false;
                }
            }
            return true;
        }

        private void validate() {
            if (!IsValid()) {
                invalidate();
            }
        }

        private void invalidate() {
            transactionId = String.Empty;
            reason = Reason.INVALID;
            change = 0;
        }

    }
}
