/*
 * Implements Provider on Parse. Start spawns a ParseManager prefab and attaches a ParseUtil
 * component, and later calls for login, sends and user requests are forwarded to it. Start must
 * therefore run before Login or any Send or Request method, since those use the parseUtil field it
 * sets. Start also fetches the remote Parse config and stores its iOS and Android version numbers
 * in the local DB. Login results fan out to every registered listener.
 */
using com.brataren.parse.data;
using com.brataren.tentenworld.finance.transactions;
using Parse;
using System;
using System.Collections.Generic;
using UnityEngine;

class ParseManagerProvider : ParseManager, Provider
{
    private const string ANDROID_VERSION_KEY = "parse_VersionAndroid";
    private const string IOS_VERSION_KEY = "parse_VersionIOS";

    private ParseUtil parseUtil;

    /// <summary>
    /// Versions are read once, when the provider is built, with the application version when
    /// nothing is stored; a value that Start fetches is seen only by a later instance.
    /// </summary>
    private int parseAndroidVersion = Locator.GetDB().GetInt(ANDROID_VERSION_KEY, Configurator.APPLICATION_VERSION);

    private int parseIOSVersion = Locator.GetDB().GetInt(IOS_VERSION_KEY, Configurator.APPLICATION_VERSION);

    /// <summary>
    /// Each callback is told whether a Login attempt succeeded. A delegate added twice is called
    /// twice, and Remove drops only its first occurrence.
    /// </summary>
    private List<Action<bool>> loginListeners = new List<Action<bool>>();

    public void Start() {
        // The prefab must sit at this path under a Resources folder, and the instance is renamed
        // so it loses Unity's "(Clone)" suffix.
        GameObject parseUtilGameObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ParseManager", typeof(GameObject))) as GameObject;
        parseUtilGameObject.name = "ParseManager";
        parseUtil = parseUtilGameObject.AddComponent<ParseUtil>();

        // ExecuteSynchronously runs this continuation on the thread that completes the fetch. On
        // failure, the config last cached on the device is used instead.
        ParseConfig.GetAsync().ContinueWith(t => {
            ParseConfig config = null;
            if (t.IsFaulted) {
                Debug.Log("Failed to fetch Config from Parse. Using cached Config.");
                config = ParseConfig.CurrentConfig;
            } else {
                config = t.Result;
            }

            int value = 0;
            // A key missing from the config leaves the stored version untouched.
            if (config.TryGetValue<int>("iOSVersion", out value)) {
                Locator.GetDB().SetInt(IOS_VERSION_KEY, value, true);
            }

            if (config.TryGetValue<int>("androidVersion", out value)) {
                Locator.GetDB().SetInt(ANDROID_VERSION_KEY, value, true);
            }
        }, System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
    }

    public void Destroy() {

    }

    /// <summary>
    /// True when the stored Android version is above the application version, the default used
    /// when no value is stored.
    /// </summary>
    public bool IsUpdateAvailable() {
        return (parseAndroidVersion > Configurator.APPLICATION_VERSION);
    }

    public void Login(string facebookId, string accessToken, DateTime expiration) {
        // The result comes later from ParseUtil's coroutine, on a following frame, not during this
        // call.
        parseUtil.Login(facebookId, accessToken, expiration, (bool result) => {
            notifyLoginListeners(result);
        });
    }

    public void Logout() {
        // Logs out through the Parse SDK directly and does not use parseUtil.
        ParseUser.LogOut();
    }

    public void SendMyPersonalInfo(string firstName, string lastName) {
        parseUtil.SendMyPersonalInfo(firstName, lastName);
    }

    public void SendMyCurrentLevel(int currentLevel) {
        parseUtil.SendMyCurrentLevel(currentLevel);
    }

    public void SendMyLevelScore(int level, int levelScore) {
        parseUtil.SendMyLevelScore(level, levelScore);
    }

    public void SendMyLevelStars(int level, int levelStars) {
        parseUtil.SendMyLevelStars(level, levelStars);
    }

    public void SendMyTransactions(List<Transaction> transactions) {
        parseUtil.SendMyTransactions(transactions);
    }

    public void SendGateOpen(int level) {
        parseUtil.SendGateOpen(level);
    }

    public void RequestParseUser(string facebookId, Action<ParseUserData> successCallback, Action failureCallback) {
        parseUtil.RequestParseUser(facebookId, successCallback, failureCallback);
    }

    public void AddLoginListener(Action<bool> listener) {
        loginListeners.Add(listener);
    }

    public void RemoveLoginListener(Action<bool> listener) {
        loginListeners.Remove(listener);
    }

    private void notifyLoginListeners(bool isSuccesful) {
        // Listeners run in the order they were added. A listener must not add or remove listeners
        // while it runs, since List enumeration throws when the list changes.
        foreach (Action<bool> listener in loginListeners) {
            listener(isSuccesful);
        }
    }
}
