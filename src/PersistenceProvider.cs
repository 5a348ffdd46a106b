using UnityEngine;

/// <summary>
/// DB over PlayerPrefs: a write is kept by PlayerPrefs until Flush saves it, or at once when flush
/// is true. Bools are stored as ints and longs as strings.
/// </summary>
internal class PersistenceProvider : DB, Provider {

	public void Start() {}

	public void Destroy() {
		Flush();
	}

	public bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

	public void SetFloat(string key, float value, bool flush = false) {
		PlayerPrefs.SetFloat(key, value);
		flushIf(flush);
	}

	public float GetFloat(string key, float def) { return PlayerPrefs.GetFloat(key, def); }

	public void SetLong(string key, long value, bool flush = false) {
		PlayerPrefs.SetString(key, value.ToString());
		flushIf(flush);
	}

	public long GetLong(string key, long def) {
		return HasKey(key) ? long.Parse(PlayerPrefs.GetString(key)) : def;
	}

	public void SetInt(string key, int value, bool flush = false) {
		PlayerPrefs.SetInt(key, value);
		flushIf(flush);
	}

	public int GetInt(string key, int def) { return PlayerPrefs.GetInt(key, def); }

	public void SetString(string key, string value, bool flush = false) {
		PlayerPrefs.SetString(key, value);
		flushIf(flush);
	}

	public string GetString(string key, string def) { return PlayerPrefs.GetString(key, def); }

	public void SetBool(string key, bool value, bool flush = false) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		flushIf(flush);
	}

	public bool GetBool(string key, bool def) { return PlayerPrefs.GetInt(key, def ? 1 : 0) != 0; }

	public void Remove(string key) { PlayerPrefs.DeleteKey(key); }

	public void Flush() { PlayerPrefs.Save(); }

	private void flushIf(bool flush) {
		if (flush) {
			Flush();
		}
	}
}
