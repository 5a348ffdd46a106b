// Stand-in for the Parse SDK: a local object store (a JSON file under persistentDataPath), the Facebook-linked user, config from a seed file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Parse {
	public class ParseObject {
		internal JObject data = new JObject();
		public string ClassName { get; private set; }
		public string ObjectId { get; internal set; }

		internal ParseObject(string className) { ClassName = className; }

		public object this[string key] { set { data[key] = JToken.FromObject(value); } }
		public bool ContainsKey(string key) { return data[key] != null; }
		/// <summary>
		/// A key that was never set throws NullReferenceException here, whereas Parse throws
		/// KeyNotFoundException.
		/// </summary>
		public T Get<T>(string key) { return data[key].ToObject<T>(); }

		/// <summary>
		/// Writes the object to the local store file at once and returns a finished task; nothing
		/// goes to a Parse server.
		/// </summary>
		public Task SaveAsync() {
			ParseStore.Save(this);
			return Task.CompletedTask;
		}
	}

	public class ParseUser : ParseObject {
		internal ParseUser() : base("_User") {}

		public static ParseUser CurrentUser {
			get {
				string id = (string)ParseStore.Db["current_user"];
				if(ParseStore.current == null && id != null) {
					ParseStore.current = (ParseUser)ParseStore.Make("_User", id, ParseStore.Db["classes"]["_User"][id]);
				}
				return ParseStore.current;
			}
		}

		public static void LogOut() {
			ParseStore.current = null;
			ParseStore.Db["current_user"] = null;
			ParseStore.Write();
		}
	}

	public static class ParseFacebookUtils {
		// Signs in the user linked to this Facebook id, creating it on the first login.
		public static Task<ParseUser> LogInAsync(string userId, string accessToken, DateTime expiration) {
			JProperty found = ParseStore.Objects("_User").FirstOrDefault(u => (string)u.Value.SelectToken("authData.facebook.id") == userId);
			ParseUser user = found != null ? (ParseUser)ParseStore.Make("_User", found.Name, found.Value) : new ParseUser();
			user.data["authData"] = new JObject { ["facebook"] = new JObject { ["id"] = userId, ["access_token"] = accessToken, ["expiration_date"] = expiration.ToUniversalTime().ToString("o") } };
			ParseStore.current = user;
			ParseStore.Save(user);
			ParseStore.Db["current_user"] = user.ObjectId;
			ParseStore.Write();
			return Task.FromResult(user);
		}
	}

	public class ParseQuery<T> where T : ParseObject {
		string className;
		List<KeyValuePair<string, JToken>> constraints = new List<KeyValuePair<string, JToken>>();

		public ParseQuery(string className) { this.className = className; }

		public ParseQuery<T> WhereEqualTo(string key, object value) {
			constraints.Add(new KeyValuePair<string, JToken>(key, JToken.FromObject(value)));
			return this;
		}

		public Task<T> FirstAsync() {
			JProperty found = ParseStore.Objects(className).FirstOrDefault(o => constraints.All(c => JToken.DeepEquals(o.Value[c.Key], c.Value)));
			// When nothing matches, the task faults with a plain Exception rather than Parse's
			// ParseException.
			return found == null ? Task.FromException<T>(new Exception("No results matched the query.")) : Task.FromResult((T)ParseStore.Make(className, found.Name, found.Value));
		}
	}

	public class ParseConfig {
		JObject values;

		ParseConfig(JObject values) { this.values = values; }

		// The config last fetched, empty before the first fetch.
		public static ParseConfig CurrentConfig { get { return ParseStore.config ?? new ParseConfig(new JObject()); } }

		public static Task<ParseConfig> GetAsync() {
			ParseStore.config = new ParseConfig((JObject)(ParseStore.Db["config"] ?? PluginFiles.Seed(ParseStore.SEED)["config"]));
			return Task.FromResult(ParseStore.config);
		}

		public bool TryGetValue<T>(string key, out T result) {
			JToken value = values[key];
			result = value != null ? value.ToObject<T>() : default(T);
			return value != null;
		}
	}

	// The store file: {"classes": {className: {objectId: fields}}, "current_user": objectId, "config": {...}}, started from the seed's objects; without "config" the seed's config serves.
	static class ParseStore {
		internal const string SEED = "parse-seed.json";
		const string FILE = "parse-store.json";
		static JObject db;
		internal static ParseUser current;
		internal static ParseConfig config;

		static ParseStore() {
			Engine.OnReset += () => {
				db = null;
				current = null;
				config = null;
			};
		}

		internal static JObject Db {
			get { return db ?? (db = PluginFiles.Load(FILE) ?? new JObject { ["classes"] = PluginFiles.Seed(SEED)["classes"], ["current_user"] = null }); }
		}

		internal static void Write() { PluginFiles.Save(FILE, Db); }

		internal static IEnumerable<JProperty> Objects(string className) {
			return Db["classes"][className] is JObject objects ? objects.Properties() : Enumerable.Empty<JProperty>();
		}

		internal static ParseObject Make(string className, string id, JToken fields) {
			ParseObject o = className == "_User" ? new ParseUser() : new ParseObject(className);
			o.ObjectId = id;
			o.data = (JObject)fields.DeepClone();
			return o;
		}

		internal static void Save(ParseObject o) {
			JObject objects = Db["classes"][o.ClassName] as JObject;
			if(objects == null) Db["classes"][o.ClassName] = objects = new JObject();
			// Ids here are the class name without its leading underscore plus one more than the
			// stored count: with two users stored, the next new user gets "User3" rather than a
			// random server-made id.
			if(o.ObjectId == null) o.ObjectId = o.ClassName.TrimStart('_') + (objects.Count + 1);
			objects[o.ObjectId] = o.data.DeepClone();
			Write();
		}
	}
}
