/*
 * Runs each Parse request as a Unity coroutine, so the public methods return at once while the
 * work polls its Parse task once per frame until done. Each Send method sets fields on the
 * logged-in ParseUser and saves it, and a failure is only logged. The fields are name, current
 * level, per-level score and stars, transactions as strings, and gate flags. Login and
 * RequestParseUser report their results through callbacks instead. The field names written here
 * are the ones ParseUserData reads back.
 */
using com.brataren.parse.data;
using com.brataren.tentenworld.finance.transactions;
using Parse;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParseUtil : MonoBehaviour
{
    public void Login(string facebookId, string accessToken, DateTime expiration, Action<bool> callback) {
        StartCoroutine(LoginCoroutine(facebookId, accessToken, expiration, callback));
    }

    public void SendMyPersonalInfo(string firstName, string lastName) {
        StartCoroutine(SendMyPersonalInfoCoroutine(firstName, lastName));
    }

    public void SendMyCurrentLevel(int currentLevel) {
        StartCoroutine(SendMyCurrentLevelCoroutine(currentLevel));
    }

    public void SendMyLevelScore(int level, int levelScore) {
        StartCoroutine(SendMyLevelScoreCoroutine(level, levelScore));
    }

    public void SendMyLevelStars(int level, int levelStars) {
        StartCoroutine(SendMyLevelStarsCoroutine(level, levelStars));
    }

    public void SendMyTransactions(List<Transaction> transactions) {
        StartCoroutine(SendMyTransactionsCoroutine(transactions));
    }

    public void SendGateOpen(int level) {
        StartCoroutine(SendGateOpenCoroutine(level));
    }

    public void RequestParseUser(string id, Action<ParseUserData> successCallback, Action failureCallback) {
        StartCoroutine(RequestParseUserCoroutine(id, successCallback, failureCallback));
    }

    public IEnumerator LoginCoroutine(string facebookId, string accessToken, DateTime expiration, Action<bool> callback) {
        // Signs in with Facebook credentials. Only a completed task with no fault, no cancel, no
        // exception and a non-null result counts as a login.
        var signupTask = ParseFacebookUtils.LogInAsync(facebookId, accessToken, expiration);
        while (!signupTask.IsCompleted) yield return null;

        if (signupTask.IsFaulted || signupTask.IsCanceled || signupTask.Exception != null || signupTask.Result == null) {
            callback(false);
            yield break;
        }

        // The Facebook id is stored on the user only when absent, so RequestParseUser can later
        // find this user by it. A failed save reports the whole login as failed.
        if (!ParseUser.CurrentUser.ContainsKey("facebookId")) {
            ParseUser.CurrentUser["facebookId"] = facebookId;
            var facebookIdUpdateTask = ParseUser.CurrentUser.SaveAsync();
            while (!facebookIdUpdateTask.IsCompleted) yield return null;

            if (facebookIdUpdateTask.IsFaulted || facebookIdUpdateTask.IsCanceled || facebookIdUpdateTask.Exception != null) {
                callback(false);
                yield break;
            }
        }

        callback(true);
    }

    public IEnumerator SendMyPersonalInfoCoroutine(string firstName, string lastName) {
        // CurrentUser is read without a null check, so a successful Login must come first. The
        // same holds for the other Send methods except SendGateOpen.
        ParseObject parseObj = ParseUser.CurrentUser;
        parseObj["first_name"] = firstName;
        parseObj["last_name"] = lastName;

        var task = parseObj.SaveAsync();
        while (!task.IsCompleted) yield return null;

        if (task.IsFaulted || task.IsCanceled || task.Exception != null) {
            Debug.Log("ParseUtil: SendMyPersonalInfoCoroutine error: " + task);
        }
    }

    public IEnumerator SendMyCurrentLevelCoroutine(int currentLevel) {
        ParseObject parseObj = ParseUser.CurrentUser;
        parseObj["currentLevel"] = currentLevel;

        var task = parseObj.SaveAsync();
        while (!task.IsCompleted) yield return null;

        if (task.IsFaulted || task.IsCanceled || task.Exception != null) {
            Debug.Log("ParseUtil: SendMyCurrentLevelCoroutine error: " + task);
        }
    }

    public IEnumerator SendMyLevelScoreCoroutine(int level, int levelScore) {
        ParseObject parseObj = ParseUser.CurrentUser;
        // Each level gets its own field, so level 3 with score 120 sets levelScore_3 to 120.
        parseObj["levelScore_" + level] = levelScore;

        var task = parseObj.SaveAsync();
        while (!task.IsCompleted) yield return null;

        if (task.IsFaulted || task.IsCanceled || task.Exception != null) {
            Debug.Log("ParseUtil: SendMyLevelScoreCoroutine error: " + task);
        }
    }

    public IEnumerator SendMyLevelStarsCoroutine(int level, int levelStars) {
        ParseObject parseObj = ParseUser.CurrentUser;
        // Uses the same scheme as scores: levelStars_ followed by the level number.
        parseObj["levelStars_" + level] = levelStars;

        var task = parseObj.SaveAsync();
        while (!task.IsCompleted) yield return null;

        if (task.IsFaulted || task.IsCanceled || task.Exception != null) {
            Debug.Log("ParseUtil: SendMyLevelStarsCoroutine error: " + task);
        }
    }

    public IEnumerator SendMyTransactionsCoroutine(List<Transaction> transactions) {
        // Each transaction is stored as its ToString text, and ParseUserData rebuilds them with
        // the Transaction(string) constructor, so the two formats must match.
        IList<object> sendObj = new List<object>();
        foreach (Transaction transaction in transactions) {
            sendObj.Add(transaction.ToString());
        }

        ParseObject parseObj = ParseUser.CurrentUser;
        // Replaces the whole transactions array on the user with the given list.
        parseObj["transactions"] = sendObj;

        var task = parseObj.SaveAsync();
        while (!task.IsCompleted) yield return null;

        if (task.IsFaulted || task.IsCanceled || task.Exception != null) {
            Debug.Log("ParseUtil: SendMyTransactionsCoroutine error: " + task);
        }
    }

    public IEnumerator SendGateOpenCoroutine(int level) {
        // When no user is logged in, nothing is saved and nothing is logged.
        if (ParseUser.CurrentUser != null) {
            ParseObject parseObj = ParseUser.CurrentUser;
            // Only true is written here, so this code never clears a gate.
            parseObj["gate_" + level] = true;

            var task = parseObj.SaveAsync();
            while (!task.IsCompleted) yield return null;

            if (task.IsFaulted || task.IsCanceled || task.Exception != null) {
                Debug.Log("ParseUtil: SendGateOpenCoroutine error: " + task);
            }
        }
    }

    public IEnumerator RequestParseUserCoroutine(string facebookId, Action<ParseUserData> successCallback, Action failureCallback) {
        // Queries the user class for a user whose facebookId equals the given id and takes the
        // first match.
        var query = new ParseQuery<ParseObject>("_User").WhereEqualTo("facebookId", facebookId).FirstAsync();
        while (!query.IsCompleted) yield return null;

        // A fault, a cancel or a null result ends in failureCallback, and successCallback is not
        // called.
        if (query.IsFaulted || query.IsCanceled || query.Exception != null ||  query.Result == null) {
            failureCallback();
            yield break;
        }

        ParseObject parseUser = query.Result;
        // Copies the fields into a ParseUserData snapshot before handing it to the caller.
        ParseUserData parseUserData = new ParseUserData(parseUser);

        successCallback(parseUserData);
    }
}
