/*
 * Stores the transaction list on disk as two encrypted files: one with a line per transaction, and
 * one holding a signature line, the MD5Tool hash of all lines wrapped in a salt. LoadTransactions
 * recomputes that hash, and on any mismatch or read error it replaces the stored data with an
 * empty list, so a tampered or missing file resets the history. Both methods use the same key, IV,
 * salt and file paths, and each line comes from Transaction.ToString.
 */
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;

namespace com.brataren.tentenworld.finance.transactions
{

    public static class Persistence {

        private const string SALT = "YOUR_SIGNING_SALT";
        private const string ENCRYPTIONKEY = "99AFABBCAE58BECCC8E3F9E624DECD75";
        
        private static readonly byte[] ENCRYPTIONIV =
         new byte[] { 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0 };
        /// <summary>
        /// Both files live under Unity's persistentDataPath.
        /// </summary>
        private static readonly string FILE = Application.persistentDataPath + "/trxpers";
        private static readonly string SIGN = Application.persistentDataPath + "/trxsign";

        public static void PersistTransactions(List<Transaction> transactions) {
            StringBuilder hash = new StringBuilder();
            EncryptedLocalWriter writer = null;
            EncryptedLocalWriter signer = null;
            try {
                writer = new EncryptedLocalWriter(FILE, ENCRYPTIONKEY, ENCRYPTIONIV);
                signer = new EncryptedLocalWriter(SIGN, ENCRYPTIONKEY, ENCRYPTIONIV);
                // The salt goes before and after the serialized lines, in the same order
                // LoadTransactions rebuilds.
                hash.Append(SALT);
                foreach (Transaction trx in transactions) {
                    string serialized = trx.ToString();
                    hash.Append(serialized);
                    writer.WriteLine(serialized);
                }
                hash.Append(SALT);
                writer.Close();
                // The signature is the hash of salt + every serialized line + salt, written as a
                // single line.
                signer.WriteLine(MD5Tool.CalculateMD5Hash(hash.ToString()));
                signer.Close();
            } catch (Exception e) {
                Debug.LogError("[TRANSACTIONS] Error writing.");
                Debug.LogError(e);
            } finally {
                //Closing in case of Exception
                if (writer != null) { writer.Close(); }
                if (signer != null) { signer.Close(); }
            }
        }

        public static List<Transaction> LoadTransactions() {
            //Default placeholders are default values in case of error/inconsistency.
            List<Transaction> result = new List<Transaction>();
            string sign = string.Empty;
            StringBuilder hash = new StringBuilder();
            bool hashCheckPassed = false;
            EncryptedLocalReader reader = null;
            EncryptedLocalReader checker = null;
            try {
                reader = new EncryptedLocalReader(FILE, ENCRYPTIONKEY, ENCRYPTIONIV);
                checker = new EncryptedLocalReader(SIGN, ENCRYPTIONKEY, ENCRYPTIONIV);
                sign = checker.ReadLine();
                string line = reader.ReadLine();
                hash.Append(SALT);
                while (line != null) {
                    Transaction trx = new Transaction(line);
                    // Lines that parse as INVALID are left out of the result but still hashed, so
                    // the check covers the file exactly as written.
                    if (trx.reason != Reason.INVALID) {
                        result.Add(trx);
                    }
                    hash.Append(line);
                    line = reader.ReadLine();
                }
                hash.Append(SALT);
                // Any difference from the stored line fails the check, and a missing file ends in
                // the catch block with the check failed.
                hashCheckPassed = MD5Tool.CalculateMD5Hash(hash.ToString()).Equals(sign);
                reader.Close();
                checker.Close();
            } catch (Exception e) {
                hashCheckPassed = false;
                Debug.LogError("[TRANSACTIONS] File not found.");
                Debug.LogError(e);
            } finally {
                //Closing in case of Exception
                if (reader != null) { reader.Close(); }
                if (checker != null) { checker.Close(); }
            }
            // A failed check discards everything read and writes an empty list back over both
            // files, so the caller sees a balance of zero.
            if (!hashCheckPassed) {
                Debug.LogError("[TRANSACTIONS] Failed.");
                result = new List<Transaction>();
                PersistTransactions(result);
            }
            return result;
        }
    }
}
