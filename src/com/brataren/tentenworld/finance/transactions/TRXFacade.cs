/*
 * Front for the stored transaction history. Each call loads the full list through Persistence, and
 * each change writes the full list back, with no copy kept in memory. The balance is the sum of
 * all changes.
 */
using System.Collections.Generic;

namespace com.brataren.tentenworld.finance.transactions {
    public class TRXFacade {

        public static void BalanceUpdate(Reason reason, int amount) {
            addTransaction(new Transaction(reason, amount));
        }

        public static int GetBalance() {
            List<Transaction> transactions = GetTransactions();
            int balance = 0;
            // For example INITIAL 100 plus SPENT -70 gives 30.
            foreach(Transaction trx in transactions) {
                balance += trx.change;
            }
            return balance;
        }

        public static void SyncTransactions(List<Transaction> newTransactions) {
            List<Transaction> current = GetTransactions();
            foreach (Transaction trx in newTransactions) {
                // Skips a transaction whose id is already present or whose unique reason already
                // appears, so syncing the same list again adds nothing.
                if (trx.IsAppendable(current)) {
                    current.Add(trx);
                }
            }
            writeTransactions(current);
        }

        public static void RemoveAllTransactions() {
            writeTransactions(new List<Transaction>());
        }

        private static void addTransaction(Transaction trx) {
            // Null transactions, invalid ones, and ones whose unique reason is already used are
            // dropped without any error.
            if (trx != null && trx.IsValid()) {
                List<Transaction> transactions = GetTransactions();
                if (ReasonExtensions.IsAvailable(trx.reason, transactions)) {
                    transactions.Add(trx);
                    writeTransactions(transactions);
                }
            }
        }

        private static void writeTransactions(List<Transaction> transactions) {
            Persistence.PersistTransactions(transactions);
        }

        public static List<Transaction> GetTransactions() {
            return Persistence.LoadTransactions();
        }
    }
}
