/*
 * Saves Facebook people to the local key-value store and rebuilds them from it, using keys made by
 * prefixing the person's id, such as id + "_first_name". The player's own id sits under
 * "fb_me_id", and friends are found through a count plus indexed id keys. PersistFacebookPerson
 * and retrieveFacebookPersonFromLocal must agree on key names and on the level range 1 to
 * currentLevel-1. DeleteLocalDBFacebookData resets these keys for each indexed friend.
 */
using System.Collections.Generic;
using UnityEngine;

public static class FacebookUtil {
	
	public static string RetrieveFacebookIdFromLocal() {
		return Locator.GetDB().GetString("fb_me_id", string.Empty);
	}

    public static IFacebookPerson RetrieveMeFromLocal(FacebookDB db)
    {
        IFacebookPerson me = null;
        // The id is read from Locator.GetDB() while the person's fields come from the db argument,
        // so both must point at the same store for the lookup to find anything.
        string meId = Locator.GetDB().GetString("fb_me_id", string.Empty);
        
        if (!string.IsNullOrEmpty(meId))
        {
            me = retrieveFacebookPersonFromLocal(meId, db);
        }

        return me;
    }

    public static List<IFacebookPerson> RetrieveFriendsFromLocal(FacebookDB db)
    {
        int friendCount = db.GetInt("fb_friend_count", 0);
        List<IFacebookPerson> friends  = new List<IFacebookPerson>();

        // Friend slots run from 0 to fb_friend_count-1; slots holding an empty id are skipped, so
        // the result can be shorter than the count.
        for (int i = 0; i < friendCount; i++)
        {
            string id = db.GetString(i + "_fb_friend_id", string.Empty);
            if (!string.IsNullOrEmpty(id))
            {
                IFacebookPerson friend = retrieveFacebookPersonFromLocal(id, db);
                friends.Add(friend);
            }
        }

        return friends;
    }

    public static void PersistFacebookPerson(IFacebookPerson facebookPerson, FacebookDB db)
    {
        string key = facebookPerson.GetId();

        db.SetString(key + "_first_name", facebookPerson.GetFirstName(), false);

        // The picture is stored as base64 text of a JPEG at quality 25, under the same key
        // FacebookPictureUtil reads as its cache.
        db.SetString(key + "_fb_pic", System.Convert.ToBase64String(facebookPerson.GetPicture().EncodeToJPG(25)), false);

        db.SetInt(key + "_current_level", facebookPerson.GetCurrentLevel(), false);

        // Only levels below the current one are written, and only when score or stars is nonzero.
        // For current level 4 that covers levels 1, 2 and 3, and a level where both are zero keeps
        // whatever was stored before.
        for (int i = 1; i < facebookPerson.GetCurrentLevel(); i++)
        {
            if(facebookPerson.GetLevelScore(i) != 0 || facebookPerson.GetLevelStars(i) != 0)
            {
                db.SetInt(key + "_level_score" + i, facebookPerson.GetLevelScore(i), false );
                db.SetInt(key + "_level_stars" + i, facebookPerson.GetLevelStars(i), false );
            }
        }
    }

    public static void DeleteLocalDBFacebookData(FacebookDB db) {
        Locator.GetDB().SetString("fb_me_id", string.Empty, false);
        int friendCount = db.GetInt("fb_friend_count", 0);

        for (int i = 0; i < friendCount; i++) {
            string key = db.GetString(i + "_fb_friend_id", string.Empty);
            db.SetString(key + "_first_name", string.Empty, false);

            int levelCount = db.GetInt(key + "_current_level", 0);
            for (int j = 1; j < levelCount; j++) {
                db.SetInt(key + "_level_score" + j, 0, false);
                db.SetInt(key + "_level_stars" + j, 0, false);
            }

            db.SetInt(key + "_current_level", 0, false);
            db.SetString(key + "_fb_pic", string.Empty, false);
            db.SetString(key + "_fb_friend_id", string.Empty, false);
        }
        db.SetInt("fb_friend_count", 0, false );
        // All the resets above are flushed to storage once, here.
        db.Flush();
    }

    private static IFacebookPerson retrieveFacebookPersonFromLocal(string facebookId, FacebookDB db) {
        string firstName = db.GetString(facebookId + "_first_name", string.Empty);
        int currentLevel = db.GetInt(facebookId + "_current_level", 0);

        Texture2D texture2D = new Texture2D(128, 128, TextureFormat.ARGB32, false);
        string base64 = db.GetString(facebookId + "_fb_pic", string.Empty);
        texture2D.LoadImage(System.Convert.FromBase64String(base64));

        Dictionary<int, int> newLevelScore = new Dictionary<int, int>();
        Dictionary<int, int> newLevelStars = new Dictionary<int, int>();

        // Reads the same level range PersistFacebookPerson writes; levels that were never written
        // come back as 0 through the GetInt default.
        for (int i = 1; i < currentLevel; i++) {
            newLevelScore.Add(i, db.GetInt(facebookId + "_level_score" + i, 0));
            newLevelStars.Add(i, db.GetInt(facebookId + "_level_stars" + i, 0));
        }

        IFacebookPerson facebookPerson = new FacebookPerson(firstName, facebookId);
        facebookPerson.SetPicture(texture2D);
        facebookPerson.SetCurrentLevel(currentLevel);

        for (int i = 1; i < currentLevel; i++) {
            facebookPerson.SetLevelScore(i, newLevelScore[i]);
            facebookPerson.SetLevelStars(i, newLevelStars[i]);
        }

        return facebookPerson;
    }

}
