using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;

/// <summary>
/// App42 keys and the services built from them. The keys are placeholders to be replaced by the
/// app's own.
/// </summary>
public class AppConstant {
	
	public static string apiKey = "APP42_API_KEY";
	public static string secretKey = "APP42_SECRET_KEY";
	public static string GameName = "HighScores";
	
	public static ServiceAPI GetServce(){
		return new ServiceAPI(apiKey, secretKey);
	}
	
	public static ScoreBoardService GetScoreService(ServiceAPI sp){
		return sp.BuildScoreBoardService();
	}
	
	public static UserService GetUserService(ServiceAPI sp){
		return sp.BuildUserService();
	}
	
	public static GameService GetGameService(ServiceAPI sp){
		return sp.BuildGameService();
	}
	
	public static PushNotificationService GetPushNotificationService(ServiceAPI sp){
		return sp.BuildPushNotificationService();
	}
	
	/// <summary>
	/// A saved flag, kept in PlayerPrefs.
	/// </summary>
	public static bool GetSaved(){
		return PlayerPrefs.GetInt("App42Saved") == 1;
	}
	
	public static void SetSaved(bool saved){
		PlayerPrefs.SetInt("App42Saved", saved ? 1 : 0);
	}
}
