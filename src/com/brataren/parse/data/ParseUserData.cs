/*
 * Builds a plain snapshot of a Parse user's game data from the fields ParseUtil writes, using
 * zero, false or empty defaults for any field that is absent.
 */
using com.brataren.tentenworld.finance.transactions;
using Parse;
using System.Collections.Generic;

namespace com.brataren.parse.data
{
	public class ParseUserData 
	{
		public string facebookId;
		public int currentLevel;
		public Dictionary<int, int> levelScore = new Dictionary<int, int>();
		public Dictionary<int, int> levelStars = new Dictionary<int, int>();
		public List<Transaction> transactions = new List<Transaction>();
		public Dictionary<int, bool> unlockedGates = new Dictionary<int, bool>();

		public ParseUserData(ParseObject parseObject) {
			if (parseObject.ContainsKey("facebookId")) {
				facebookId = parseObject.Get<string>("facebookId");
			}

			// A missing currentLevel stays 0, so both level loops below add nothing.
			if (parseObject.ContainsKey("currentLevel")) {
				currentLevel = parseObject.Get<int>("currentLevel");
			}

			// Scores and stars cover levels 1 to currentLevel-1. With currentLevel 4 that is
			// levels 1, 2 and 3, and each one is 0 when its field is missing.
			for (int i = 1; i < currentLevel; i++) {
				levelScore[i] = 0;
				if (parseObject.ContainsKey("levelScore_" + i)) {
					levelScore[i] = parseObject.Get<int>("levelScore_" + i);
				}

				levelStars[i] = 0;
				if (parseObject.ContainsKey("levelStars_" + i)) {
					levelStars[i] = parseObject.Get<int>("levelStars_" + i);
				}
			}

			if (parseObject.ContainsKey("transactions")) {
				// Each entry is cast to string to match the ToString values that
				// SendMyTransactions stores.
				IList<object> transactionList = parseObject.Get<List<object>>("transactions");
				foreach (object transaction in transactionList) {
					transactions.Add(new Transaction((string)transaction));
				}
			}

			// Gates cover one level more than scores, 1 through currentLevel. So currentLevel 4
			// gives gates 1 to 4, each false unless stored.
			for (int i = 1; i < currentLevel+1; i++) {
				unlockedGates[i] = false;
				if (parseObject.ContainsKey("gate_" + i)) {
					unlockedGates[i] = parseObject.Get<bool>("gate_" + i);
				}
			}
		}
	}
}
