using System.Collections.Generic;

public static class FButils {
	
	/// <summary>
	/// The location name ("City, Country") of a /me answer; empty when it has none.
	/// </summary>
	public static string DeserializeJSONLocation(string json){
		Dictionary<string, object> profile = Facebook.MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		if(profile == null || !profile.ContainsKey("location")){
			return string.Empty;
		}
		Dictionary<string, object> location = profile["location"] as Dictionary<string, object>;
		return location != null && location.ContainsKey("name") ? location["name"].ToString() : string.Empty;
	}
}
