// Stand-in for the Facebook SDK (static FB API): sign-in as the seed user and a small local graph of friends, requests and posts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook {
	public enum HttpMethod { GET, DELETE }
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
}

public class FBResult {
	public string Text;
	public string Error;
}

public static class FB {
	// The seed (the user, the friends, the first requests) ships beside the binaries; the live graph is kept under persistentDataPath.
	const string SEED = "facebook-graph.json";
	const string STATE = "facebook-state.json";
	static JObject seed, state;

	static FB() {
		Engine.OnReset += () => {
			IsLoggedIn = false;
			state = null;
		};
	}

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? (string)Seed["me"]["id"] : ""; } }
	public static string AccessToken { get { return IsLoggedIn ? (string)Seed["access_token"] : ""; } }
	public static string AppId { get { return (string)Seed["app_id"]; } }

	static JObject Seed { get { return seed ?? (seed = PluginFiles.Seed(SEED)); } }
	static JObject State {
		get {
			if(state == null) {
				state = PluginFiles.Load(STATE) ?? new JObject { ["requests"] = Seed["requests"].DeepClone(), ["posts"] = new JArray(), ["next_id"] = Seed["next_id"] };
			}
			return state;
		}
	}

	// Answers on the next frame, as the SDK does once it is ready.
	public static void Init(InitDelegate onInitComplete) {
		LeanTween.delayedCall(0f, () => onInitComplete());
	}

	public static void Login(string scope, FacebookDelegate callback) {
		// Signs in at once with no dialog and calls back synchronously, unlike the SDK, whose
		// login dialog answers later and can be cancelled.
		IsLoggedIn = true;
		callback(new FBResult { Text = new JObject { ["is_logged_in"] = true, ["user_id"] = UserId, ["access_token"] = AccessToken }.ToString() });
	}

	public static void Logout() {
		IsLoggedIn = false;
	}

	// GET me, me/friends and me/apprequests (with ?fields=...), DELETE <request id>.
	public static void API(string query, HttpMethod method, FacebookDelegate callback) {
		FBResult result = new FBResult();
		string path = Regex.Replace(query.Split('?')[0], @"^/?(v\d+\.\d+/)?", "");
		string fields = Regex.Match(query, @"[?&]fields=([^&]*)").Groups[1].Value;
		JArray requests = (JArray)State["requests"];
		if(!IsLoggedIn) {
			result.Error = "not logged in";
		} else if(method == HttpMethod.DELETE) {
			JToken request = requests.FirstOrDefault(r => (string)r["id"] == path);
			if(request == null) {
				result.Error = "unknown object " + path;
			} else {
				request.Remove();
				PluginFiles.Save(STATE, State);
				result.Text = "{\"success\":true}";
			}
		} else if(path == "me") {
			result.Text = person(Seed["me"], fields).ToString();
		} else if(path == "me/friends") {
			result.Text = new JObject { ["data"] = new JArray(Seed["friends"].Select(f => person(f, fields))) }.ToString();
		} else if(path == "me/apprequests") {
			result.Text = new JObject { ["data"] = new JArray(requests.Where(r => (string)r["to"] == UserId).Select(r => new JObject {
				["id"] = r["id"], ["data"] = r["data"], ["message"] = r["message"], ["created_time"] = r["created_time"],
				["from"] = person(find((string)r["from"]), "id,name"), ["to"] = person(find((string)r["to"]), "id,name")
			})) }.ToString();
		} else {
			// Any other path gives an error here, while the real Graph API serves many more.
			result.Error = "unsupported query " + query;
		}
		callback(result);
	}

	// One request per recipient (every friend when to is null); answers {"request":id,"to":[ids]} when the dialog closes.
	public static void AppRequest(string message, string[] to = null, string data = "", string title = "", FacebookDelegate callback = null) {
		FBResult result = new FBResult();
		if(!IsLoggedIn) {
			result.Error = "not logged in";
		} else {
			string[] ids = to ?? Seed["friends"].Select(f => (string)f["id"]).ToArray();
			string id = nextId();
			foreach(string recipient in ids) {
				((JArray)State["requests"]).Add(new JObject { ["id"] = id + "_" + recipient, ["data"] = data, ["message"] = message, ["title"] = title, ["from"] = UserId, ["to"] = recipient, ["created_time"] = now() });
			}
			PluginFiles.Save(STATE, State);
			result.Text = new JObject { ["request"] = id, ["to"] = new JArray(ids) }.ToString();
			Debug.Log("Facebook: request " + data + " to " + string.Join(",", ids));
		}
		answer(callback, result);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null) {
		FBResult result = new FBResult();
		if(!IsLoggedIn) {
			result.Error = "not logged in";
		} else {
			// Posts at once with no dialog or confirmation, unlike the SDK's feed dialog, which
			// the user can cancel.
			string id = UserId + "_" + nextId();
			((JArray)State["posts"]).Add(new JObject { ["id"] = id, ["from"] = UserId, ["to"] = string.IsNullOrEmpty(toId) ? UserId : toId, ["link"] = link, ["name"] = linkName, ["caption"] = linkCaption, ["description"] = linkDescription, ["picture"] = picture, ["created_time"] = now() });
			PluginFiles.Save(STATE, State);
			result.Text = new JObject { ["id"] = id }.ToString();
			Debug.Log("Facebook: feed post " + id + ": " + linkDescription);
		}
		answer(callback, result);
	}

	// A dialog answers once it closes, on a later frame.
	static void answer(FacebookDelegate callback, FBResult result) {
		if(callback != null) LeanTween.delayedCall(0f, () => callback(result));
	}

	static JToken find(string id) {
		return Seed["friends"].Prepend(Seed["me"]).FirstOrDefault(p => (string)p["id"] == id) ?? new JObject { ["id"] = id };
	}

	// The fields asked for; a picture points at the blank image shipped beside the binaries.
	static JObject person(JToken p, string fields) {
		JObject o = new JObject();
		foreach(string field in (fields == "" ? "id,name" : fields).Split(',')) {
			string name = Regex.Match(field, @"^\w+").Value;
			if(name == "picture") {
				o["picture"] = new JObject { ["data"] = new JObject {
					["is_silhouette"] = false, ["url"] = new Uri(Path.Combine(AppContext.BaseDirectory, "fb-blank.jpg")).AbsoluteUri,
					["width"] = size(field, "width"), ["height"] = size(field, "height")
				} };
			} else if(p[name] != null) {
				o[name] = p[name];
			}
		}
		return o;
	}

	static int size(string field, string key) {
		Match m = Regex.Match(field, key + @"\((\d+)\)");
		return m.Success ? int.Parse(m.Groups[1].Value) : 50;
	}

	static string nextId() {
		long id = (long)State["next_id"];
		State["next_id"] = id + 1;
		return id.ToString();
	}

	static string now() { return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'"); }
}
