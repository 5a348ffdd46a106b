/*
 * Plain classes that hold the graph's replies for a person, a picture, a friends list and app
 * requests. A person nests its picture, and a request names its sender and receiver as persons.
 */
using System.Collections.Generic;

/// <summary>
/// The graph's JSON answers as Newtonsoft reads them; field names follow the graph's keys.
/// </summary>
namespace FacebookData {

  public class FacebookPersonData {
    public string id;
    public string first_name;
    public string last_name;
    public string gender;
    public string locale;
    public string birthday;
    public float timezone;
    public bool installed;
    public FacebookPictureData picture;
  }

  public class FacebookPictureData {
    public PictureData data;
  }

  public class PictureData {
    public bool is_silhouette;
    public string url;
    public int width;
    public int height;
  }

  public class FacebookFriendsData {
    public List<FacebookPersonData> data;
  }

  public class FacebookRequestData {
    public List<RequestData> data;

    public class RequestData {
      public string id;
      public string data;
      public FacebookPersonData from;
      public FacebookPersonData to;
      public string created_time;
    }
  }

  public class FacebookRequestResponseData {
    /// <summary>
    /// Starts as an empty list, so a reply without a to key still gives a usable, empty list.
    /// </summary>
    public List<string> to = new List<string>();
  }
}
