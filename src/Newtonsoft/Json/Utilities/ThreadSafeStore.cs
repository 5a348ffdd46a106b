/*
 * Caches one value per key, built on demand by the creator function. Reads use the current
 * dictionary with no lock. Writes take a lock, copy the dictionary, add the key to the copy and
 * then swap it in, so a reader never sees a dictionary that is being changed.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities {
	internal class ThreadSafeStore<TKey, TValue> {
		private Dictionary<TKey, TValue> _store;
		private readonly object _lock = new object();
		private readonly Func<TKey, TValue> _creator;

		public ThreadSafeStore(Func<TKey, TValue> creator) {
			if (creator == null)
				throw new ArgumentNullException ("creator");
			this._creator = creator;
		}

		public TValue Get(TKey key) {
			if (this._store == null) {
				return this.AddValue (key);
			}

			TValue value;
			if (!this._store.TryGetValue(key, out value)) {
				return this.AddValue (key);
			}

			return value;
		}

		private TValue AddValue(TKey key) {
			TValue value = this._creator (key);
			lock (this._lock) {
				if (this._store == null) {
					this._store = new Dictionary<TKey, TValue> ();
					this._store[key] = value;
				} else {
					TValue check;
					if (this._store.TryGetValue(key, out check)) {
						return check;
					}

					// Copying keeps the published dictionary unchanged while lock-free readers use
					// it.
					Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue> (this._store);
					dictionary [key] = value;
					this._store = dictionary;
				}

				return value;
			}
		}
	}
}
