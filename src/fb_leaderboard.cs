/*
 * Runs a Facebook-linked leaderboard screen in Unity. The Facebook SDK logs the player in and
 * fetches the profile. App42 then creates or authenticates a user, saves scores and returns
 * friend, world, country or city rankings, which fill an NGUI grid. Control moves through chained
 * callbacks: FB.Init, OnInitComplete, FB.Login, LoginCallback, the profile request,
 * APIInfoCallback and createuser. Every App42 request reports back through OnSuccess or
 * OnException, and both branch on the shared `action` string set just before the request. A new
 * request sent before the previous reply arrives replaces that key. Static fields hold the
 * profile, token, login flag and a pending score across instances, so a score made before login
 * can be resent afterwards.
 */
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;
using System.Linq;
using System.Collections;
using System;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.buddy;
using com.shephertz.app42.paas.sdk.csharp.social;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;

/// <summary>
/// Implements App42CallBack so that every App42 service call made with `this` returns its result to
/// OnSuccess, or its failure to OnException.
/// </summary>
public class fb_leaderboard : MonoBehaviour, App42CallBack
{

	/// <summary>
	/// Copied from FB.AccessToken once login succeeds. It is passed to the App42 friends-ranking
	/// query and appended to each Graph user lookup made while filling ranked rows.
	/// </summary>
	public static string fbtoken = string.Empty;
	/// <summary>
	/// Set to FB.UserId and used as the App42 user name when saving scores and sending push
	/// messages, so ranked score lists carry Facebook ids as user names.
	/// </summary>
	public static string fbusername = string.Empty;
	/// <summary>
	/// Rebuilt on each friends-ranking reply as one three-string row per score: rank, display name
	/// and score value.
	/// </summary>
	public static List<object> fList = new List<object> ();
	/// <summary>
	/// Dispatch key read by OnSuccess and OnException; it must be assigned before each App42
	/// request so the reply reaches the matching branch.
	/// </summary>
	public 	string action= string.Empty;
	public string ApiQuery = string.Empty;
	/// <summary>
	/// Passed to the Android push plugin as the callback method name, so it has to match the
	/// StoreDeviceId method below.
	/// </summary>
	public const string UnityRegistrationMethod="StoreDeviceId";
	bool flag=true;
	/// <summary>
	/// Receives the user name of every row shown from a rank query; entries are only appended,
	/// never removed.
	/// </summary>
	IList<string> ids = new List<string>();
	public static List<string> facebookIds = new List<string> ();
	/// <summary>
	/// Counts the rows in the latest list and serves as the divisor when calculateposition turns
	/// the player's row into a scroll value.
	/// </summary>
	private int totalplayers = 0;
	/// <summary>
	/// 1-based position of the player's own row in the latest list, found by matching the row's
	/// user name against the profile id.
	/// </summary>
	private int yourrank = 0;
	/// <summary>
	/// Added to each row index when numbering world, country and city rows, so rows show absolute
	/// ranks when a later page was fetched.
	/// </summary>
	private int rankoffset = 0;
	private bool isInit;
	/// <summary>
	/// Becomes true once the profile is parsed in APIInfoCallback; until then savescore keeps
	/// scores locally in submitscore instead of sending them.
	/// </summary>
	public static bool fblogin;
	/// <summary>
	/// Highest score waiting to be sent to App42; zero means nothing is pending. It is filled while
	/// offline or after a failed save, and cleared when a save is sent or succeeds.
	/// </summary>
	public static int submitscore = 0;
	/// <summary>
	/// Last score handed to savescore; OnSuccess stores it as the new high score and sharescore
	/// puts it in the feed post.
	/// </summary>
	public int lastscore=0;
	private com.shephertz.app42.paas.sdk.csharp.ServiceAPI sp;
	AppConstant constants = new AppConstant ();
	
	private com.shephertz.app42.paas.sdk.csharp.game.GameService gameService;
	private com.shephertz.app42.paas.sdk.csharp.game.ScoreBoardService scoreService;
	private com.shephertz.app42.paas.sdk.csharp.social.SocialService socialService;
	private com.shephertz.app42.paas.sdk.csharp.user.UserService userService;
	private PushNotificationService pushService;
	/// <summary>
	/// Filled from the Graph "/me" JSON and then extended with "email", "country", "city" and
	/// "fulllocation" keys that later steps read directly through the indexer.
	/// </summary>
	public static Dictionary<string, object> FBprofile = new Dictionary<string,object>();//a simple empty dictionary
	public Dictionary<string, object> FBprofilelocation = new Dictionary<string,object>();//a simple empty dictionary
	public User userlogged;
	public string name;
	/// <summary>
	/// When true, login also asks for location permission and city and country come from the
	/// profile location; otherwise only the country is set, from the CountryDetection component.
	/// </summary>
	private bool cityenabled;
	/// <summary>
	/// Parent whose children are the leaderboard rows; each ranking reply reassigns it to the
	/// object named "ScrollView" before clearing and refilling it.
	/// </summary>
	public GameObject grid;
	public GameObject fbgrid;
	public IList<com.shephertz.app42.paas.sdk.csharp.game.Game.Score> scoreList;
	private GameObject invitebutton;
	private GameObject sharebutton;
	private GameObject hsfriendsbutton;
	private GameObject hsworldbutton;
	private GameObject hscountrybutton;
	private GameObject hscitybutton;
	/// <summary>
	/// Plugin instance and current Android activity, kept from RegisterForPush after the JNI class
	/// handles are disposed.
	/// </summary>
	private AndroidJavaObject pushServiceObject;
	private AndroidJavaObject playerActivityContext;

	// fbconnect vars
	public string FriendSelectorTitle = string.Empty;
	public string FriendSelectorMessage = "Derp";
	/// <summary>
	/// JSON array string handed straight to FB.AppRequest as the friend selector filters.
	/// </summary>
	public string FriendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
	// custom data dictionary
	public string FriendSelectorData = "{}";
	/// <summary>
	/// Comma-separated ids to leave out of the selector; an empty string sends null, meaning no
	/// exclusions.
	/// </summary>
	public string FriendSelectorExcludeIds = string.Empty;
	/// <summary>
	/// Recipient limit as text; empty or unparsable text leaves the limit null, meaning no limit.
	/// </summary>
	public string FriendSelectorMax = string.Empty;
	
	/// <summary>
	/// Country table searched by GetCountryIDn. A profile country name must equal the name field of
	/// one entry, compared exactly, to be turned into its two-letter code.
	/// </summary>
	public CountryInfo[] countryInfo = new CountryInfo[]{
		new CountryInfo("AD","Andorra","Europe",1.6f,42.5f,new string[]{"ca"}),
		new CountryInfo("AE","United Arab Emirates","Asia",54f,24f,new string[]{"ar-AE","fa","en","hi","ur"}),
		new CountryInfo("AF","Afghanistan","Asia",65f,33f,new string[]{"fa-AF","ps","uz-AF","tk"}),
		new CountryInfo("AG","Antigua and Barbuda","North America",-61.8f,17.05f,new string[]{"en-AG"}),
		new CountryInfo("AI","Anguilla","North America",-63.1667f,18.25f,new string[]{"en-AI"}),
		new CountryInfo("AL","Albania","Europe",20f,41f,new string[]{"sq","el"}),
		new CountryInfo("AM","Armenia","Asia",45f,40f,new string[]{"hy"}),
		new CountryInfo("AN","Netherlands Antilles","North America",-68.75f,12.25f,new string[]{"nl-AN","en","es"}),
		new CountryInfo("AO","Angola","Africa",18.5f,-12.5f,new string[]{"pt-AO"}),
		new CountryInfo("AQ","Antarctica","Antarctica",0f,-90f,new string[]{""}),
		new CountryInfo("AR","Argentina","South America",-64f,-34f,new string[]{"es-AR","en","it","de","fr","gn"}),
		new CountryInfo("AS","American Samoa","Oceania",-170f,-14.3333f,new string[]{"en-AS","sm","to"}),
		new CountryInfo("AT","Austria","Europe",13.3333f,47.3333f,new string[]{"de-AT","hr","hu","sl"}),
		new CountryInfo("AU","Australia","Oceania",133f,-27f,new string[]{"en-AU"}),
		new CountryInfo("AW","Aruba","North America",-69.9667f,12.5f,new string[]{"nl-AW","es","en"}),
		new CountryInfo("AX","Ã…land","Europe",0f,0f,new string[]{"sv-AX"}),
		new CountryInfo("AZ","Azerbaijan","Asia",47.5f,40.5f,new string[]{"az","ru","hy"}),
		new CountryInfo("BA","Bosnia and Herzegovina","Europe",18f,44f,new string[]{"bs","hr-BA","sr-BA"}),
		new CountryInfo("BB","Barbados","North America",-59.5333f,13.1667f,new string[]{"en-BB"}),
		new CountryInfo("BD","Bangladesh","Asia",90f,24f,new string[]{"bn-BD","en"}),
		new CountryInfo("BE","Belgium","Europe",4f,50.8333f,new string[]{"nl-BE","fr-BE","de-BE"}),
		new CountryInfo("BF","Burkina Faso","Africa",-2f,13f,new string[]{"fr-BF"}),
		new CountryInfo("BG","Bulgaria","Europe",25f,43f,new string[]{"bg","tr-BG"}),
		new CountryInfo("BH","Bahrain","Asia",50.55f,26f,new string[]{"ar-BH","en","fa","ur"}),
		new CountryInfo("BI","Burundi","Africa",30f,-3.5f,new string[]{"fr-BI","rn"}),
		new CountryInfo("BJ","Benin","Africa",2.25f,9.5f,new string[]{"fr-BJ"}),
		new CountryInfo("BM","Bermuda","North America",-64.75f,32.3333f,new string[]{"en-BM","pt"}),
		new CountryInfo("BN","Brunei","Asia",114.6667f,4.5f,new string[]{"ms-BN","en-BN"}),
		new CountryInfo("BO","Bolivia","South America",-65f,-17f,new string[]{"es-BO","qu","ay"}),
		new CountryInfo("BQ","Bonaire","North America",0f,0f,new string[]{"nl","pap","en"}), 
		new CountryInfo("BR","Brazil","South America",-55f,-10f,new string[]{"pt-BR","es","en","fr"}),
		new CountryInfo("BS","Bahamas","North America",-76f,24.25f,new string[]{"en-BS"}),
		new CountryInfo("BT","Bhutan","Asia",90.5f,27.5f,new string[]{"dz"}),
		new CountryInfo("BV","Bouvet Island","Antarctica",3.4f,-54.4333f,new string[]{""}),
		new CountryInfo("BW","Botswana","Africa",24f,-22f,new string[]{"en-BW","tn-BW"}),
		new CountryInfo("BY","Belarus","Europe",28f,53f,new string[]{"be","ru"}),
		new CountryInfo("BZ","Belize","North America",-88.75f,17.25f,new string[]{"en-BZ","es"}),
		new CountryInfo("CA","Canada","North America",-95f,60f,new string[]{"en-CA","fr-CA","iu"}),
		new CountryInfo("CC","Cocos [Keeling] Islands","Asia",96.8333f,-12.5f,new string[]{"ms-CC","en"}),
		new CountryInfo("CD","Congo","Africa",25f,0f,new string[]{"fr-CD","ln","kg"}),
		new CountryInfo("CF","Central African Republic","Africa",21f,7f,new string[]{"fr-CF","sg","ln","kg"}),
		new CountryInfo("CG","Republic of the Congo","Africa",15f,-1f,new string[]{"fr-CG","kg","ln-CG"}),
		new CountryInfo("CH","Switzerland","Europe",8f,47f,new string[]{"de-CH","fr-CH","it-CH","rm"}),
		new CountryInfo("CI","Ivory Coast","Africa",-5f,8f,new string[]{"fr-CI"}),
		new CountryInfo("CK","Cook Islands","Oceania",-159.7667f,-21.2333f,new string[]{"en-CK","mi"}),
		new CountryInfo("CL","Chile","South America",-71f,-30f,new string[]{"es-CL"}),
		new CountryInfo("CM","Cameroon","Africa",12f,6f,new string[]{"en-CM","fr-CM"}),
		new CountryInfo("CN","China","Asia",105f,35f,new string[]{"zh-CN","yue","wuu","dta","ug","za"}),
		new CountryInfo("CO","Colombia","South America",-72f,4f,new string[]{"es-CO"}),
		new CountryInfo("CR","Costa Rica","North America",-84f,10f,new string[]{"es-CR","en"}),
		new CountryInfo("CU","Cuba","North America",-80f,21.5f,new string[]{"es-CU"}),
		new CountryInfo("CV","Cape Verde","Africa",-24f,16f,new string[]{"pt-CV"}),
		new CountryInfo("CW","Curacao","North America",0f,0f,new string[]{"nl","pap"}),
		new CountryInfo("CX","Christmas Island","Asia",105.6667f,-10.5f,new string[]{"en","zh","ms-CC"}),
		new CountryInfo("CY","Cyprus","Europe",33f,35f,new string[]{"el-CY","tr-CY","en"}),
		new CountryInfo("CZ","Czechia","Europe",15.5f,49.75f,new string[]{"cs","sk"}),
		new CountryInfo("DE","Germany","Europe",9f,51f,new string[]{"de"}),
		new CountryInfo("DJ","Djibouti","Africa",43f,11.5f,new string[]{"fr-DJ","ar","so-DJ","aa"}),
		new CountryInfo("DK","Denmark","Europe",10f,56f,new string[]{"da-DK","en","fo","de-DK"}),
		new CountryInfo("DM","Dominica","North America",-61.3333f,15.4167f,new string[]{"en-DM"}),
		new CountryInfo("DO","Dominican Republic","North America",-70.6667f,19f,new string[]{"es-DO"}),
		new CountryInfo("DZ","Algeria","Africa",3f,28f,new string[]{"ar-DZ"}),
		new CountryInfo("EC","Ecuador","South America",-77.5f,-2f,new string[]{"es-EC"}),
		new CountryInfo("EE","Estonia","Europe",26f,59f,new string[]{"et","ru"}),
		new CountryInfo("EG","Egypt","Africa",30f,27f,new string[]{"ar-EG","en","fr"}),
		new CountryInfo("EH","Western Sahara","Africa",-13f,24.5f,new string[]{"ar","mey"}),
		new CountryInfo("ER","Eritrea","Africa",39f,15f,new string[]{"aa-ER","ar","tig","kun","ti-ER"}),
		new CountryInfo("ES","Spain","Europe",-4f,40f,new string[]{"es-ES","ca","gl","eu","oc"}),
		new CountryInfo("ET","Ethiopia","Africa",38f,8f,new string[]{"am","en-ET","om-ET","ti-ET","so-ET","sid"}),
		new CountryInfo("FI","Finland","Europe",26f,64f,new string[]{"fi-FI","sv-FI","smn"}),
		new CountryInfo("FJ","Fiji","Oceania",175f,-18f,new string[]{"en-FJ","fj"}),
		new CountryInfo("FK","Falkland Islands","South America",-59f,-51.75f,new string[]{"en-FK"}),
		new CountryInfo("FM","Micronesia","Oceania",158.25f,6.9167f,new string[]{"en-FM","chk","pon","yap","kos","uli","woe","nkr","kpg"}),
		new CountryInfo("FO","Faroe Islands","Europe",-7f,62f,new string[]{"fo","da-FO"}),
		new CountryInfo("FR","France","Europe",2f,46f,new string[]{"fr-FR","frp","br","co","ca","eu","oc"}),
		new CountryInfo("GA","Gabon","Africa",11.75f,-1f,new string[]{"fr-GA"}),
		new CountryInfo("GB","United Kingdom","Europe",-2f,54f,new string[]{"en-GB","cy-GB","gd"}),
		new CountryInfo("GD","Grenada","North America",-61.6667f,12.1167f,new string[]{"en-GD"}),
		new CountryInfo("GE","Georgia","Asia",43.5f,42f,new string[]{"ka","ru","hy","az"}),
		new CountryInfo("GF","French Guiana","South America",-53f,4f,new string[]{"fr-GF"}),
		new CountryInfo("GG","Guernsey","Europe",-2.56f,49.5f,new string[]{"en","fr"}),
		new CountryInfo("GH","Ghana","Africa",-2f,8f,new string[]{"en-GH","ak","ee","tw"}),
		new CountryInfo("GI","Gibraltar","Europe",-5.3667f,36.1833f,new string[]{"en-GI","es","it","pt"}),
		new CountryInfo("GL","Greenland","North America",-40f,72f,new string[]{"kl","da-GL","en"}),
		new CountryInfo("GM","Gambia","Africa",-16.5667f,13.4667f,new string[]{"en-GM","mnk","wof","wo","ff"}),
		new CountryInfo("GN","Guinea","Africa",-10f,11f,new string[]{"fr-GN"}),
		new CountryInfo("GP","Guadeloupe","North America",-61.5833f,16.25f,new string[]{"fr-GP"}),
		new CountryInfo("GQ","Equatorial Guinea","Africa",10f,2f,new string[]{"es-GQ","fr"}),
		new CountryInfo("GR","Greece","Europe",22f,39f,new string[]{"el-GR","en","fr"}),
		new CountryInfo("GS","South Georgia and the South Sandwich Islands","Antarctica",-37f,-54.5f,new string[]{"en"}),
		new CountryInfo("GT","Guatemala","North America",-90.25f,15.5f,new string[]{"es-GT"}),
		new CountryInfo("GU","Guam","Oceania",144.7833f,13.4667f,new string[]{"en-GU","ch-GU"}),
		new CountryInfo("GW","Guinea-Bissau","Africa",-15f,12f,new string[]{"pt-GW","pov"}),
		new CountryInfo("GY","Guyana","South America",-59f,5f,new string[]{"en-GY"}),
		new CountryInfo("HK","Hong Kong","Asia",114.1667f,22.25f,new string[]{"zh-HK","yue","zh","en"}),
		new CountryInfo("HM","Heard Island and McDonald Islands","Antarctica",72.5167f,-53.1f,new string[]{""}),
		new CountryInfo("HN","Honduras","North America",-86.5f,15f,new string[]{"es-HN"}),
		new CountryInfo("HR","Croatia","Europe",15.5f,45.1667f,new string[]{"hr-HR","sr"}),
		new CountryInfo("HT","Haiti","North America",-72.4167f,19f,new string[]{"ht","fr-HT"}),
		new CountryInfo("HU","Hungary","Europe",20f,47f,new string[]{"hu-HU"}),
		new CountryInfo("ID","Indonesia","Asia",120f,-5f,new string[]{"id","en","nl","jv"}),
		new CountryInfo("IE","Ireland","Europe",-8f,53f,new string[]{"en-IE","ga-IE"}),
		new CountryInfo("IL","Israel","Asia",34.75f,31.5f,new string[]{"he","ar-IL","en-IL",""}),
		new CountryInfo("IM","Isle of Man","Europe",-4.55f,54.23f,new string[]{"en","gv"}),
		new CountryInfo("IN","India","Asia",77f,20f,new string[]{"en-IN","hi","bn","te","mr","ta","ur","gu","kn","ml","or","pa","as","bh","sat","ks","ne","sd","kok","doi","mni","sit","sa","fr","lus","inc"}),
		new CountryInfo("IO","British Indian Ocean Territory","Asia",71.5f,-6f,new string[]{"en-IO"}),
		new CountryInfo("IQ","Iraq","Asia",44f,33f,new string[]{"ar-IQ","ku","hy"}),
		new CountryInfo("IR","Iran","Asia",53f,32f,new string[]{"fa-IR","ku"}),
		new CountryInfo("IS","Iceland","Europe",-18f,65f,new string[]{"is","en","de","da","sv","no"}),
		new CountryInfo("IT","Italy","Europe",12.8333f,42.8333f,new string[]{"it-IT","de-IT","fr-IT","sc","ca","co","sl"}),
		new CountryInfo("JE","Jersey","Europe",-2.13f,49.21f,new string[]{"en","pt"}),
		new CountryInfo("JM","Jamaica","North America",-77.5f,18.25f,new string[]{"en-JM"}),
		new CountryInfo("JO","Jordan","Asia",36f,31f,new string[]{"ar-JO","en"}),
		new CountryInfo("JP","Japan","Asia",138f,36f,new string[]{"ja"}),
		new CountryInfo("KE","Kenya","Africa",38f,1f,new string[]{"en-KE","sw-KE"}),
		new CountryInfo("KG","Kyrgyzstan","Asia",75f,41f,new string[]{"ky","uz","ru"}),
		new CountryInfo("KH","Cambodia","Asia",105f,13f,new string[]{"km","fr","en"}),
		new CountryInfo("KI","Kiribati","Oceania",173f,1.4167f,new string[]{"en-KI","gil"}),
		new CountryInfo("KM","Comoros","Africa",44.25f,-12.1667f,new string[]{"ar","fr-KM"}),
		new CountryInfo("KN","Saint Kitts and Nevis","North America",-62.75f,17.3333f,new string[]{"en-KN"}),
		new CountryInfo("KP","North Korea","Asia",127f,40f,new string[]{"ko-KP"}),
		new CountryInfo("KR","South Korea","Asia",127.5f,37f,new string[]{"ko-KR","en"}),
		new CountryInfo("KW","Kuwait","Asia",47.6581f,29.3375f,new string[]{"ar-KW","en"}),
		new CountryInfo("KY","Cayman Islands","North America",-80.5f,19.5f,new string[]{"en-KY"}),
		new CountryInfo("KZ","Kazakhstan","Asia",68f,48f,new string[]{"kk","ru"}),
		new CountryInfo("LA","Laos","Asia",105f,18f,new string[]{"lo","fr","en"}),
		new CountryInfo("LB","Lebanon","Asia",35.8333f,33.8333f,new string[]{"ar-LB","fr-LB","en","hy"}),
		new CountryInfo("LC","Saint Lucia","North America",-61.1333f,13.8833f,new string[]{"en-LC"}),
		new CountryInfo("LI","Liechtenstein","Europe",9.5333f,47.1667f,new string[]{"de-LI"}),
		new CountryInfo("LK","Sri Lanka","Asia",81f,7f,new string[]{"si","ta","en"}),
		new CountryInfo("LR","Liberia","Africa",-9.5f,6.5f,new string[]{"en-LR"}),
		new CountryInfo("LS","Lesotho","Africa",28.5f,-29.5f,new string[]{"en-LS","st","zu","xh"}),
		new CountryInfo("LT","Lithuania","Europe",24f,56f,new string[]{"lt","ru","pl"}),
		new CountryInfo("LU","Luxembourg","Europe",6.1667f,49.75f,new string[]{"lb","de-LU","fr-LU"}),
		new CountryInfo("LV","Latvia","Europe",25f,57f,new string[]{"lv","ru","lt"}),
		new CountryInfo("LY","Libya","Africa",17f,25f,new string[]{"ar-LY","it","en"}),
		new CountryInfo("MA","Morocco","Africa",-5f,32f,new string[]{"ar-MA","fr"}),
		new CountryInfo("MC","Monaco","Europe",7.4f,43.7333f,new string[]{"fr-MC","en","it"}),
		new CountryInfo("MD","Moldova","Europe",29f,47f,new string[]{"ro","ru","gag","tr"}),
		new CountryInfo("ME","Montenegro","Europe",19f,42f,new string[]{"sr","hu","bs","sq","hr","rom"}),
		new CountryInfo("MF","Saint Martin","North America",-63.05f,18.016666f,new string[]{"fr"}),
		new CountryInfo("MG","Madagascar","Africa",47f,-20f,new string[]{"fr-MG","mg"}),
		new CountryInfo("MH","Marshall Islands","Oceania",168f,9f,new string[]{"mh","en-MH"}),
		new CountryInfo("MK","Macedonia","Europe",22f,41.8333f,new string[]{"mk","sq","tr","rmm","sr"}),
		new CountryInfo("ML","Mali","Africa",-4f,17f,new string[]{"fr-ML","bm"}),
		new CountryInfo("MM","Myanmar [Burma]","Asia",98f,22f,new string[]{"my"}),
		new CountryInfo("MN","Mongolia","Asia",105f,46f,new string[]{"mn","ru"}),
		new CountryInfo("MO","Macao","Asia",113.55f,22.1667f,new string[]{"zh","zh-MO","pt"}),
		new CountryInfo("MP","Northern Mariana Islands","Oceania",145.75f,15.2f,new string[]{"fil","tl","zh","ch-MP","en-MP"}),
		new CountryInfo("MQ","Martinique","North America",-61f,14.6667f,new string[]{"fr-MQ"}),
		new CountryInfo("MR","Mauritania","Africa",-12f,20f,new string[]{"ar-MR","fuc","snk","fr","mey","wo"}),
		new CountryInfo("MS","Montserrat","North America",-62.2f,16.75f,new string[]{"en-MS"}),
		new CountryInfo("MT","Malta","Europe",14.5833f,35.8333f,new string[]{"mt","en-MT"}),
		new CountryInfo("MU","Mauritius","Africa",57.55f,-20.2833f,new string[]{"en-MU","bho","fr"}),
		new CountryInfo("MV","Maldives","Asia",73f,3.25f,new string[]{"dv","en"}),
		new CountryInfo("MW","Malawi","Africa",34f,-13.5f,new string[]{"ny","yao","tum","swk"}),
		new CountryInfo("MX","Mexico","North America",-102f,23f,new string[]{"es-MX"}),
		new CountryInfo("MY","Malaysia","Asia",112.5f,2.5f,new string[]{"ms-MY","en","zh","ta","te","ml","pa","th"}),
		new CountryInfo("MZ","Mozambique","Africa",35f,-18.25f,new string[]{"pt-MZ","vmw"}),
		new CountryInfo("NA","Namibia","Africa",17f,-22f,new string[]{"en-NA","af","de","hz","naq"}),
		new CountryInfo("NC","New Caledonia","Oceania",165.5f,-21.5f,new string[]{"fr-NC"}),
		new CountryInfo("NE","Niger","Africa",8f,16f,new string[]{"fr-NE","ha","kr","dje"}),
		new CountryInfo("NF","Norfolk Island","Oceania",167.95f,-29.0333f,new string[]{"en-NF"}),
		new CountryInfo("NG","Nigeria","Africa",8f,10f,new string[]{"en-NG","ha","yo","ig","ff"}),
		new CountryInfo("NI","Nicaragua","North America",-85f,13f,new string[]{"es-NI","en"}),
		new CountryInfo("NL","Netherlands","Europe",5.75f,52.5f,new string[]{"nl-NL","fy-NL"}),
		new CountryInfo("NO","Norway","Europe",10f,62f,new string[]{"no","nb","nn","se","fi"}),
		new CountryInfo("NP","Nepal","Asia",84f,28f,new string[]{"ne","en"}),
		new CountryInfo("NR","Nauru","Oceania",166.9167f,-0.5333f,new string[]{"na","en-NR"}),
		new CountryInfo("NU","Niue","Oceania",-169.8667f,-19.0333f,new string[]{"niu","en-NU"}),
		new CountryInfo("NZ","New Zealand","Oceania",174f,-41f,new string[]{"en-NZ","mi"}),
		new CountryInfo("OM","Oman","Asia",57f,21f,new string[]{"ar-OM","en","bal","ur"}),
		new CountryInfo("PA","Panama","North America",-80f,9f,new string[]{"es-PA","en"}),
		new CountryInfo("PE","Peru","South America",-76f,-10f,new string[]{"es-PE","qu","ay"}),
		new CountryInfo("PF","French Polynesia","Oceania",-140f,-15f,new string[]{"fr-PF","ty"}),
		new CountryInfo("PG","Papua New Guinea","Oceania",147f,-6f,new string[]{"en-PG","ho","meu","tpi"}),
		new CountryInfo("PH","Philippines","Asia",122f,13f,new string[]{"tl","en-PH","fil"}),
		new CountryInfo("PK","Pakistan","Asia",70f,30f,new string[]{"ur-PK","en-PK","pa","sd","ps","brh"}),
		new CountryInfo("PL","Poland","Europe",20f,52f,new string[]{"pl"}),
		new CountryInfo("PM","Saint Pierre and Miquelon","North America",-56.3333f,46.8333f,new string[]{"fr-PM"}),
		new CountryInfo("PN","Pitcairn Islands","Oceania",-127.4f,-24.7f,new string[]{"en-PN"}),
		new CountryInfo("PR","Puerto Rico","North America",-66.5f,18.25f,new string[]{"en-PR","es-PR"}),
		new CountryInfo("PS","Palestine","Asia",35.25f,32f,new string[]{"ar-PS"}),
		new CountryInfo("PT","Portugal","Europe",-8f,39.5f,new string[]{"pt-PT","mwl"}),
		new CountryInfo("PW","Palau","Oceania",134.5f,7.5f,new string[]{"pau","sov","en-PW","tox","ja","fil","zh"}),
		new CountryInfo("PY","Paraguay","South America",-58f,-23f,new string[]{"es-PY","gn"}),
		new CountryInfo("QA","Qatar","Asia",51.25f,25.5f,new string[]{"ar-QA","es"}),
		new CountryInfo("RE","RÃ©union","Africa",55.6f,-21.1f,new string[]{"fr-RE"}),
		new CountryInfo("RO","Romania","Europe",25f,46f,new string[]{"ro","hu","rom"}),
		new CountryInfo("RS","Serbia","Europe",21f,44f,new string[]{"sr","hu","bs","rom"}),
		new CountryInfo("RU","Russia","Europe",100f,60f,new string[]{"ru","tt","xal","cau","ady","kv","ce","tyv","cv","udm","tut","mns","bua","myv","mdf","chm","ba","inh","tut","kbd","krc","ava","sah","nog"}),
		new CountryInfo("RW","Rwanda","Africa",30f,-2f,new string[]{"rw","en-RW","fr-RW","sw"}),
		new CountryInfo("SA","Saudi Arabia","Asia",45f,25f,new string[]{"ar-SA"}),
		new CountryInfo("SB","Solomon Islands","Oceania",159f,-8f,new string[]{"en-SB","tpi"}),
		new CountryInfo("SC","Seychelles","Africa",55.6667f,-4.5833f,new string[]{"en-SC","fr-SC"}),
		new CountryInfo("SD","Sudan","Africa",30f,15f,new string[]{"ar-SD","en","fia"}),
		new CountryInfo("SE","Sweden","Europe",15f,62f,new string[]{"sv-SE","se","sma","fi-SE"}),
		new CountryInfo("SG","Singapore","Asia",103.8f,1.3667f,new string[]{"cmn","en-SG","ms-SG","ta-SG","zh-SG"}),
		new CountryInfo("SH","Saint Helena","Africa",-5.7f,-15.9333f,new string[]{"en-SH"}),
		new CountryInfo("SI","Slovenia","Europe",15f,46f,new string[]{"sl","sh"}),
		new CountryInfo("SJ","Svalbard and Jan Mayen","Europe",20f,78f,new string[]{"no","ru"}),
		new CountryInfo("SK","Slovakia","Europe",19.5f,48.6667f,new string[]{"sk","hu"}),
		new CountryInfo("SL","Sierra Leone","Africa",-11.5f,8.5f,new string[]{"en-SL","men","tem"}),
		new CountryInfo("SM","San Marino","Europe",12.4167f,43.7667f,new string[]{"it-SM"}),
		new CountryInfo("SN","Senegal","Africa",-14f,14f,new string[]{"fr-SN","wo","fuc","mnk"}),
		new CountryInfo("SO","Somalia","Africa",49f,10f,new string[]{"so-SO","ar-SO","it","en-SO"}),
		new CountryInfo("SR","Suriname","South America",-56f,4f,new string[]{"nl-SR","en","srn","hns","jv"}),
		new CountryInfo("SS","South Sudan","Africa",31.6f,4.85f,new string[]{"en"}),
		new CountryInfo("ST","SÃ£o TomÃ© and PrÃ\u00adncipe","Africa",31.6f,4.85f,new string[]{"pt-ST"}),
		new CountryInfo("SV","El Salvador","North America",-88.9167f,13.8333f,new string[]{"es-SV"}),
		new CountryInfo("SX","Sint Maarten","North America",-63.05f,18.016666f,new string[]{"nl","en"}),
		new CountryInfo("SY","Syria","Asia",38f,35f,new string[]{"ar-SY","ku","hy","arc","fr","en"}),
		new CountryInfo("SZ","Swaziland","Africa",31.5f,-26.5f,new string[]{"en-SZ","ss-SZ"}),
		new CountryInfo("TC","Turks and Caicos Islands","North America",-71.5833f,21.75f,new string[]{"en-TC"}),
		new CountryInfo("TD","Chad","Africa",19f,15f,new string[]{"fr-TD","ar-TD","sre"}),
		new CountryInfo("TF","French Southern Territories","Antarctica",67f,-43f,new string[]{"fr"}),
		new CountryInfo("TG","Togo","Africa",1.1667f,8f,new string[]{"fr-TG","ee","hna","kbp","dag","ha"}),
		new CountryInfo("TH","Thailand","Asia",100f,15f,new string[]{"th","en"}),
		new CountryInfo("TJ","Tajikistan","Asia",71f,39f,new string[]{"tg","ru"}),
		new CountryInfo("TK","Tokelau","Oceania",-172f,-9f,new string[]{"tkl","en-TK"}),
		new CountryInfo("TL","East Timor","Oceania",125.5167f,-8.55f,new string[]{"tet","pt-TL","id","en"}),
		new CountryInfo("TM","Turkmenistan","Asia",60f,40f,new string[]{"tk","ru","uz"}),
		new CountryInfo("TN","Tunisia","Africa",9f,34f,new string[]{"ar-TN","fr"}),
		new CountryInfo("TO","Tonga","Oceania",-175f,-20f,new string[]{"to","en-TO"}),
		new CountryInfo("TR","Turkey","Asia",35f,39f,new string[]{"tr-TR","ku","diq","az","av"}),
		new CountryInfo("TT","Trinidad and Tobago","North America",-61f,11f,new string[]{"en-TT","hns","fr","es","zh"}),
		new CountryInfo("TV","Tuvalu","Oceania",178f,-8f,new string[]{"tvl","en","sm","gil"}),
		new CountryInfo("TW","Taiwan","Asia",121f,23.5f,new string[]{"zh-TW","zh","nan","hak"}),
		new CountryInfo("TZ","Tanzania","Africa",35f,-6f,new string[]{"sw-TZ","en","ar"}),
		new CountryInfo("UA","Ukraine","Europe",32f,49f,new string[]{"uk","ru-UA","rom","pl","hu"}),
		new CountryInfo("UG","Uganda","Africa",32f,1f,new string[]{"en-UG","lg","sw","ar"}),
		new CountryInfo("UM","U.S. Minor Outlying Islands","Oceania",166.6f,19.2833f,new string[]{"en-UM"}),
		new CountryInfo("US","United States","North America",-97f,38f,new string[]{"en-US","es-US","haw","fr"}),
		new CountryInfo("UY","Uruguay","South America",-56f,-33f,new string[]{"es-UY"}),
		new CountryInfo("UZ","Uzbekistan","Asia",64f,41f,new string[]{"uz","ru","tg"}),
		new CountryInfo("VA","Vatican City","Europe",12.45f,41.9f,new string[]{"la","it","fr"}),
		new CountryInfo("VC","Saint Vincent and the Grenadines","North America",-61.2f,13.25f,new string[]{"en-VC","fr"}),
		new CountryInfo("VE","Venezuela","South America",-66f,8f,new string[]{"es-VE"}),
		new CountryInfo("VG","British Virgin Islands","North America",-64.5f,18.5f,new string[]{"en-VG"}),
		new CountryInfo("VI","U.S. Virgin Islands","North America",-64.8333f,18.3333f,new string[]{"en-VI"}),
		new CountryInfo("VN","Vietnam","Asia",106f,16f,new string[]{"vi","en","fr","zh","km"}),
		new CountryInfo("VU","Vanuatu","Oceania",167f,-16f,new string[]{"bi","en-VU","fr-VU"}),
		new CountryInfo("WF","Wallis and Futuna","Oceania",-176.2f,-13.3f,new string[]{"wls","fud","fr-WF"}),
		new CountryInfo("WS","Samoa","Oceania",-172.3333f,-13.5833f,new string[]{"sm","en-WS"}),
		new CountryInfo("XK","Kosovo","Europe",0f,0f,new string[]{"sq","sr"}),
		new CountryInfo("YE","Yemen","Asia",48f,15f,new string[]{"ar-YE"}),
		new CountryInfo("YT","Mayotte","Africa",45.1667f,-12.8333f,new string[]{"fr-YT"}),
		new CountryInfo("ZA","South Africa","Africa",24f,-29f,new string[]{"zu","xh","af","nso","en-ZA","tn","st","ts","ss","ve","nr"}),
		new CountryInfo("ZM","Zambia","Africa",30f,-15f,new string[]{"en-ZM","bem","loz","lun","lue","ny","toi"}),
		new CountryInfo("ZW","Zimbabwe","Africa",30f,-20f,new string[]{"en-ZW","sn","nr","nd"}),
		new CountryInfo("XX", "Unknown", "Unknown", 0, 0, new string[]{ "en"})
	};


	/// <summary>
	/// Caches the leaderboard buttons by scene name and hides the share, invite and score buttons
	/// until a login completes. A player who connected before re-enters the Facebook init and login
	/// chain at once.
	/// </summary>
	void Start () {
		sharebutton = GameObject.Find ("FB Share Score");
		invitebutton = GameObject.Find ("Invite FB Friends");
		hsfriendsbutton = GameObject.Find ("Friends Scores");
		hsworldbutton = GameObject.Find ("World Scores");
		hscountrybutton = GameObject.Find ("Country Scores");
		hscitybutton = GameObject.Find ("City Scores");
		NGUITools.SetActive (invitebutton, false);
		NGUITools.SetActive (sharebutton, false);
		disablehsbuttons ();

		Debug.Log("connected ? "+PlayerPrefs.GetInt("facebookconnected"));
		// The "facebookconnected" flag is written as 1 by OnInitComplete and LoginCallback, so a
		// returning player is logged in again without pressing Connect.
		if (PlayerPrefs.GetInt ("facebookconnected") == 1) {
			FB.Init (OnInitComplete, OnHideUnity);	
		} else if(AppConstant.GetSaved ()) {
			AppConstant.SetSaved (false);
			if(FBprofile.ContainsKey("email")){
			}

			fList = new List<object> ();

		}
	}
	/// <summary>
	/// Starts Facebook init; login, if needed, follows from OnInitComplete.
	/// </summary>
	public void CallFBInit() {
		FB.Init(OnInitComplete, OnHideUnity);
	}
	/// <summary>
	/// Shows the friends and world buttons and shows country and city only when the profile has
	/// those keys. It then marks the last chosen leaderboard, stored under "hslastselct", in red;
	/// any other stored value marks friends.
	/// </summary>
	void enablehsbuttons() {
		NGUITools.SetActive (hsfriendsbutton, true);
		NGUITools.SetActive (hsworldbutton, true);
		if (FBprofile.ContainsKey ("country")) {
			NGUITools.SetActive (hscountrybutton, true);
		} 
		if (FBprofile.ContainsKey ("city")) {
			NGUITools.SetActive (hscitybutton, true);
		}
		Debug.Log("enabled next");
		// Reads FBprofile["country"] through the indexer, so the profile must already hold a
		// country key or Dictionary throws KeyNotFoundException.
		hscountrybutton.transform.Find("countryimg").GetComponent<loadcountryimage>().loadflag(FBprofile["country"].ToString());
			
		Debug.Log ("enabled");

		//set othe rbuttons whites
		hscountrybutton.GetComponent<UISprite> ().color = hscountrybutton.GetComponent<UIButton> ().defaultColor;
		hscitybutton.GetComponent<UISprite> ().color = hscitybutton.GetComponent<UIButton> ().defaultColor;
		hsworldbutton.GetComponent<UISprite> ().color = hsworldbutton.GetComponent<UIButton> ().defaultColor;
		hsfriendsbutton.GetComponent<UISprite> ().color = hsfriendsbutton.GetComponent<UIButton> ().defaultColor;


		if(PlayerPrefs.GetString("hslastselct")=="country"){
			hscountrybutton.GetComponent<UISprite> ().color = Color.red;
		}
		else if(PlayerPrefs.GetString("hslastselct")=="city"){
			hscitybutton.GetComponent<UISprite> ().color = Color.red;
		}
		else if(PlayerPrefs.GetString("hslastselct")=="world"){
			hsworldbutton.GetComponent<UISprite> ().color = Color.red;
		} else {
			hsfriendsbutton.GetComponent<UISprite> ().color = Color.red;
		}

	
	}
	/// <summary>
	/// Called before each leaderboard request, so no second board can be chosen until the reply
	/// calls enablehsbuttons again.
	/// </summary>
	void disablehsbuttons() {
		NGUITools.SetActive (hsfriendsbutton, false);
		NGUITools.SetActive (hsworldbutton, false);
		NGUITools.SetActive (hscountrybutton, false);
		NGUITools.SetActive (hscitybutton, false);
	}
	/// <summary>
	/// Treats the player as logged in only if the SDK session is active and FBprofile already has
	/// an email key, which APIInfoCallback guarantees after a profile load. Otherwise it starts
	/// FB.Login, and the profile is fetched through LoginCallback.
	/// </summary>
	private void OnInitComplete()
	{
		Debug.Log("FB.Init completed: Is user logged in? ");
		if (FB.IsLoggedIn && FBprofile.ContainsKey("email")) {
		    PlayerPrefs.SetInt ("facebookconnected", 1);
			fbusername = FB.UserId;
			fbtoken = FB.AccessToken;
			Debug.Log(" info "+fbusername);
			NGUITools.SetActive (GameObject.Find ("Connect FB"), false);
			NGUITools.SetActive (invitebutton, true);
			NGUITools.SetActive (sharebutton, true);
			// A pending score above the stored high score is sent again through the delayed
			// coroutine. For example, 800 pending against a stored 600 is resubmitted, while 500
			// pending is not.
			if(submitscore>0 && PlayerPrefs.GetInt("shighscore"+AppConstant.GameName)<submitscore){
				StartCoroutine(submitlatescore());
			}
		} else {
			if (cityenabled) {
				FB.Login ("email,user_friends,user_location", LoginCallback);
			} else {
				FB.Login ("email,user_friends", LoginCallback);
			}
		}
		// Records that FB.Init finished, whichever branch ran.
		isInit = true;
	}

	/// <summary>
	/// Requests the top 25 scores among the player's Facebook friends using the stored token; the
	/// reply is handled by the "getfacebookscores" branch of OnSuccess.
	/// </summary>
	public void loadfriendscores()
	{
		disablehsbuttons ();

		PlayerPrefs.SetString ("hslastselct", "friends");
		action= "getfacebookscores";
		sp = AppConstant.GetServce ();
		scoreService = AppConstant.GetScoreService (sp);
		scoreService.GetTopNRankersFromFacebook (AppConstant.GameName, fbtoken, 25, this);


	}
	/// <summary>
	/// Passing "0" gives rankoffset -3 in loadcountryrank, which is below 25 and so resets to 0, so
	/// the first page of country scores is loaded.
	/// </summary>
	public void loadcountryscores()
	{
		disablehsbuttons ();
		PlayerPrefs.SetString ("hslastselct", "country");
		loadcountryrank ("0");
	}
	/// <summary>
	/// Sends a push message to the App42 user whose name is the Facebook user id.
	/// </summary>
	public void sendpushnot(string message)
	{
		sp = AppConstant.GetServce ();
		pushService = AppConstant.GetPushNotificationService (sp);
		pushService.SendPushMessageToUser (fbusername, message,this);
	}

	/// <summary>
	/// Android-only push registration through JNI. It gets the current Unity activity, asks the
	/// push plugin class for its instance, sets the project number and registers. It passes
	/// "Success", this GameObject's name and the StoreDeviceId method name as parameters.
	/// </summary>
	public void RegisterForPush()
	{
		object[] projectNo={"YOUR_GCM_PROJECT_NO"};
		object[] successMethodParams={"Success",gameObject.name,UnityRegistrationMethod};
		using(AndroidJavaClass jc= new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			playerActivityContext= jc.GetStatic<AndroidJavaObject>("currentActivity");
			using(AndroidJavaClass pushServiceClass =new AndroidJavaClass("com.shephertz.app42.android.pushservice.App42PushService"))
			{
				if(pushServiceClass!=null)
				{
					pushServiceObject =pushServiceClass.CallStatic<AndroidJavaObject>("instance",playerActivityContext);
					pushServiceObject.Call("setProjectNo",projectNo);
					pushServiceObject.Call("registerForNotification",successMethodParams);
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the Android device token for the App42 logged-in user, with "Android" as the device
	/// type; the reply comes back through OnSuccess with whatever action is current.
	/// </summary>
	public void StoreDeviceId(string deviceId){
		App42API.BuildPushNotificationService().StoreDeviceToken(App42API.GetLoggedInUser(),deviceId,"Android",this);
	}
	/// <summary>
	/// Logs any non-null message the plugin sends to the Success method.
	/// </summary>
	public void Success(string msg){
		if(msg!=null){
			Debug.Log("Push Message is Here: "+msg);
		}
	}

	/// <summary>
	/// Loads the first page of city scores and stores "city" as the last chosen board for
	/// enablehsbuttons to highlight.
	/// </summary>
	public void loadcityscores()
	{
		disablehsbuttons ();
		loadcityrank ("0");
		PlayerPrefs.SetString ("hslastselct", "city");

	}
	/// <summary>
	/// World scores take two requests: GetUserRanking first finds the player's own rank, then the
	/// "processworldfacebookscores" branch passes that rank to loadwordrank to fetch the page
	/// around it.
	/// </summary>
	public void loadworldscores()
	{
		disablehsbuttons ();
		PlayerPrefs.SetString ("hslastselct", "world");
		action= "processworldfacebookscores";
		sp = AppConstant.GetServce ();
		scoreService = AppConstant.GetScoreService (sp);
		scoreService.GetUserRanking (AppConstant.GameName, fbusername, this);
		
		
	}

	/// <summary>
	/// Reloads whichever board "hslastselct" names. The token argument is used only by the friends
	/// branch, which asks for 15 rows here against 25 in loadfriendscores. Unlike loadworldscores,
	/// the world branch does not hide the buttons or rewrite the stored choice.
	/// </summary>
	public void SocialConnectWithApp42(string fbAccessToken)
	{
		Debug.Log("SocialConnectWithApp42");
		sp =AppConstant.GetServce();
		scoreService = AppConstant.GetScoreService (sp);
		if(PlayerPrefs.GetString ("hslastselct")=="country"){
			loadcountryscores();
		}
		else if(PlayerPrefs.GetString ("hslastselct")=="city"){
			loadcityscores();
		}
		else if(PlayerPrefs.GetString ("hslastselct")=="world"){
			action= "processworldfacebookscores";
			scoreService.GetUserRanking (AppConstant.GameName, fbusername, this);
		}
		else{
			action= "getfacebookscores";
			scoreService.GetTopNRankersFromFacebook (AppConstant.GameName, fbAccessToken, 15, this);
		}
	}

	/// <summary>
	/// Callback FB.Init requires for showing or hiding the game view; here it only logs.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}
	/// <summary>
	/// Same call as CallFBInit; login happens through OnInitComplete when no usable session exists.
	/// </summary>
	public void CallFBLogin() {
		FB.Init(OnInitComplete, OnHideUnity);
	}
	/// <summary>
	/// Handles three outcomes: an SDK error, a cancelled login where no session exists, or success.
	/// Success marks the player as connected, copies the id and token, shows the share and invite
	/// buttons and requests the profile.
	/// </summary>
	void LoginCallback(FBResult result) 
	{

		
		if (result.Error != null) {
			Debug.Log("Error Response:\n" + result.Error);
		} else if (!FB.IsLoggedIn) {
			Debug.Log("Login cancelled by Player");
		} else {
			PlayerPrefs.SetInt ("facebookconnected", 1);
			Debug.Log("Login was successful! Id? " + FB.UserId);
			fbtoken = FB.AccessToken;
			fbusername = FB.UserId;
			
			
			Debug.Log(" info "+fbusername);
			NGUITools.SetActive (GameObject.Find ("Connect FB"), false);
			NGUITools.SetActive (invitebutton, true);
			NGUITools.SetActive (sharebutton, true);
			// One Graph request returns the basic identity fields, location, email and up to 100
			// friends with first name and id. APIInfoCallback parses all of it.
			FB.API ("/me?fields=id,name,last_name,location,gender,first_name,friends.limit(100).fields(first_name,id),email", HttpMethod.GET, APIInfoCallback);
		}
	}

	/// <summary>
	/// Turns the profile JSON into FBprofile, fills in email and location keys, sets fblogin and
	/// starts App42 user creation. On an error it logs and stops, so the chain ends there.
	/// </summary>
	void APIInfoCallback(FBResult result){
		
		if (result.Error != null)
		{
			Debug.Log (result.Error);
			return;
		} else{
			Debug.Log("APICallback "+result.Text);
			// When city data is wanted but the reply has no location, it logs in again asking for
			// user_location, which leads back through LoginCallback to a fresh profile request.
			if(!result.Text.Contains("location")&& cityenabled){
				FB.Login ("email,user_friends,user_location", LoginCallback);
			}
			else {
				FBprofile = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
				// An empty email is added when none was returned, so later email reads and the
				// check in OnInitComplete work for players without an email.
				if(!FBprofile.ContainsKey("email")) FBprofile["email"] = string.Empty;

				if(cityenabled){
					FBprofile["fulllocation"] = FButils.DeserializeJSONLocation(result.Text);
					// The location text is split on ", ", city first and country name second. For
					// example "Paris, France" gives city "Paris" and country name "France", which
					// GetCountryIDn turns into "FR".
					string[] temp =FBprofile["fulllocation"].ToString().Split (new string[]{", "},StringSplitOptions.None );
					FBprofile["country"] = GetCountryIDn(temp [1]);
					FBprofile["city"] = temp [0];

				} else {
					// Without city data, the country code comes from the CountryDetection
					// component on the "countryinfo" object.
					FBprofile["country"] = GameObject.Find("countryinfo").GetComponent<CountryDetection>().countryCode;
				}

				Debug.Log("location loaded "+FBprofile["country"]);


				fblogin = true;

				// Sends a "Logged in" analytics event with the email as label before creating the
				// App42 user.
				Analytics.gua.sendEventHit("Logged in", FBprofile["email"].ToString(), null, -1);
				createuser();
			}
		}

	}

	/// <summary>
	/// Scans countryInfo in order for an exact, case-sensitive name match and returns the first
	/// code found. "France" returns "FR"; a name not in the table returns "U".
	/// </summary>
	public string GetCountryIDn(string cc)
	{
		Debug.Log ("check country "+cc);
		for( int i = 0; i < countryInfo.Length ; i++)
		{
			if (countryInfo[i].countryName == cc)
			{
				return countryInfo[i].countryCode;
			}
		}
		return "U";
	}


	/// <summary>
	/// Opens the Facebook friend selector using the inspector fields. A FriendSelectorMax of "10"
	/// limits it to 10 recipients, while "abc" logs the parse error and leaves no limit.
	/// InviteCallback receives the result.
	/// </summary>
	public void CallAppRequestAsFriendSelector() {
		int? maxRecipients;
		maxRecipients = null;
		
		if (FriendSelectorMax != string.Empty) {
			try {
				maxRecipients = int.Parse(FriendSelectorMax);
			} catch(Exception e) {
				Debug.Log(e.Message);
			}
		}
		
		
		string[] excludedIds = (FriendSelectorExcludeIds == string.Empty) ? null : FriendSelectorExcludeIds.Split(',');

		FB.AppRequest(
			FriendSelectorMessage,
			null,
			FriendSelectorFilters,
			excludedIds,
			maxRecipients,
			FriendSelectorData,
			FriendSelectorTitle,
			InviteCallback
			);

	}

	/// <summary>
	/// Posts a feed story with the last score and game name only when lastscore is above zero; with
	/// 0 nothing is posted. ShareCallBack receives the result.
	/// </summary>
	public void sharescore ()
	{
		if(lastscore>0)
		FB.Feed (
						string.Empty,
						"https://play.google.com/store/apps/details?id=com.example.RoadTripHillClimbRacer",
						"Road Trip Hill Climb Racer",
						"I just scored " + lastscore + " in  " + AppConstant.GameName + " of Road Trip Hill Climb Racer!",
						"Start upgrading your cars in order to perform awesome stunts and risk it all with this awesome hill racing game!",
						"https://lh6.ggpht.com/ozaqbtgM8tg-U2Qu3WquX4_YvPDxRbaHsW1z-8qamKkHTpiowstvvDSrp40_UCmzvhYe=h300",
						string.Empty,
						string.Empty,
						string.Empty,
						string.Empty,
						null,
						ShareCallBack
						);
	}
	/// <summary>
	/// On success, records a "Shared Score" analytics event with the player's email, so FBprofile
	/// must hold an email by then.
	/// </summary>
	private void ShareCallBack(FBResult response) {
		if (!string.IsNullOrEmpty(response.Error)) {
			Debug.Log("Error Response:\n" + response.Error);
		} else {
			Analytics.gua.sendEventHit("Shared Score", FBprofile["email"].ToString(), null, -1);
			Debug.Log(response.Text);
		}
	}

	/// <summary>
	/// Saves a score only if it beats the high score stored under "shighscore" plus the game name.
	/// With a stored 500 and a score of "700", a logged-in player sends 700, while a player who is
	/// not logged in keeps 700 as submitscore. A score of "300" only refreshes the current board.
	/// int.Parse throws FormatException on text that is not a number.
	/// </summary>
	public void savescore(string score)
	{
		Debug.Log (" SAVE SCORE "+score+" + "+PlayerPrefs.GetInt ("shighscore"+AppConstant.GameName));
		lastscore = int.Parse (score);
		//score stored if score is > previous score
		//if not logged in submit score for later
		if (PlayerPrefs.GetInt ("shighscore"+AppConstant.GameName) < int.Parse (score)) {
			if (fblogin) {
				Debug.Log("saving score");
				action= "savescore";
				sp = AppConstant.GetServce ();
				scoreService = AppConstant.GetScoreService (sp);
				// Attaches the player's country, and city if known, as a JSON object named
				// "country" in the "PLAYERS" database. loadcountryrank and loadcityrank later
				// filter scores on these same keys.
				if(FBprofile.ContainsKey("country")){
					App42API.SetDbName ("PLAYERS");
					Dictionary<string,object> location = new Dictionary<string, object> ();								
					location.Add ("country",FBprofile ["country"].ToString());
					if(FBprofile.ContainsKey("city")){					
						location.Add ("city",FBprofile ["city"].ToString());
					}			
					scoreService.AddJSONObject ("country", location);
				}
				// Cleared before the request; if the save fails, OnException puts lastscore back
				// here so it can be resent later.
				submitscore = 0;
				scoreService.SaveUserScore (AppConstant.GameName, fbusername, Convert.ToDouble (score), this);
				
			} else {
				if(submitscore<int.Parse (score)){
					submitscore = int.Parse (score);
					Debug.Log("submitscore temp "+submitscore);
				}
			}
		} else if(fblogin){
			SocialConnectWithApp42 (fbtoken);
		}
	}
	
	/// <summary>
	/// On success, records an "Invite Friends" analytics event with the player's email.
	/// </summary>
	private void InviteCallback(FBResult result) {
		if (!string.IsNullOrEmpty(result.Error)) {
			Debug.Log("Error Response:\n" + result.Error);
		} else {
			Analytics.gua.sendEventHit("Invite Friends", FBprofile["email"].ToString(), null, -1);
			Debug.Log("Success Response:\n");
		}
	}
	
	/// <summary>
	/// Walks the rows App42Console.GetFList returns, each cast to a string list, and logs the
	/// second element of each row.
	/// </summary>
	public void loadscoreboard() {
		Debug.Log("list coint "+App42Console.GetFList().Count());
		if(App42Console.GetFList().Count()!=0){
			for(int i=0;i<App42Console.GetFList().Count();i++)
			{
				
				IList<string> list = (IList<string>)App42Console.GetFList()[i]; 
				Debug.Log("list[0] "+list[1]);
			}
		}
	}
	
	/// <summary>
	/// Creates an App42 user named after the Facebook display name, using the Facebook id as
	/// password plus the email. If the name already exists, OnException authenticates with the same
	/// name and id instead.
	/// </summary>
	private void createuser() {
		Debug.Log("Prepaire account created");

		string name = FBprofile["name"].ToString ();
		string fbid = FBprofile["id"].ToString ();

		string email = FBprofile["email"].ToString ();
		sp =AppConstant.GetServce();
		userService = AppConstant.GetUserService (sp);
		action="createuser";
		userService.CreateUser(name,fbid,email,this);
		
	}
	
	void Update () {
		
	}
	/// <summary>
	/// The loop stops only when childCount drops, so it depends on NGUITools.Destroy removing each
	/// child from grid straight away.
	/// </summary>
	private void clearlist()
	{
		while(grid.transform.childCount>0){
			NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
		}
	}
	/// <summary>
	/// Builds one row from the "fbscoresgrid" resource under grid and fills its rank, name and
	/// score labels. It is named "hsgrid" plus the id so APIUserCallback can find it later. Friend
	/// rows pass no id, so they are all named "hsgrid".
	/// </summary>
	private void addhsuser(string rank,string fbimage,string username,string score, string fbid=null)
	{
		var alistitem  = Instantiate(Resources.Load("fbscoresgrid"), grid.transform.position,Quaternion.identity) as GameObject;
		alistitem.name = "hsgrid" + fbid;
		//reset alistitem instance transform parent to this gameobject transform
		alistitem.transform.parent = grid.transform;
		// Reset to unit scale after reparenting, so the row takes its size from the grid instead
		// of the world scale it was created with.
		alistitem.transform.localScale = new Vector3(1, 1, 1);
		
		//update the text fields
		alistitem.transform.Find("score").GetComponent<UILabel>().text = score;
		alistitem.transform.Find("Rank").GetComponent<UILabel>().text=rank;
		alistitem.transform.Find("player").GetComponent<UILabel>().text=username;
		//diff color for current user
		if(username == FBprofile["name"].ToString()){
			Debug.Log("color change for user");
			alistitem.transform.Find("score").GetComponent<UILabel>().color=UnityEngine.Color.red;
			alistitem.transform.Find("Rank").GetComponent<UILabel>().color=UnityEngine.Color.red;
			alistitem.transform.Find("player").GetComponent<UILabel>().color=UnityEngine.Color.red;
		}

		alistitem.transform.Find ("fbpicture").gameObject.GetComponent<fbloadimage> ().loadimage (fbimage);
		grid.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Scrolls the list toward the player's row. Rank 10 of 25 gives 10 / 25 = 0.4. Ranks 1 to 3
	/// scroll to the top at 0, since those rows are already visible.
	/// </summary>
	private void calculateposition()
	{
		if(yourrank>3){
			// Both values are cast to float before dividing, so the result is a fraction and not
			// an integer quotient of 0.
			float barposition =(float) yourrank/ (float)totalplayers ;
			Debug.Log("set scoll value "+yourrank+" "+totalplayers+" "+barposition);
			GameObject.Find("FBfriendsScroll Bar").GetComponent<UIScrollBar>().scrollValue =barposition;
			GameObject.Find("FBfriendsScroll Bar").GetComponent<UIScrollBar>().ForceUpdate();
			GameObject.Find("ScrollViewfb").GetComponent<UIScrollView>().UpdatePosition();
		} else {
			GameObject.Find("FBfriendsScroll Bar").GetComponent<UIScrollBar>().scrollValue =0f;
			GameObject.Find("FBfriendsScroll Bar").GetComponent<UIScrollBar>().ForceUpdate();
			GameObject.Find("ScrollViewfb").GetComponent<UIScrollView>().UpdatePosition();
		}
	}

	/// <summary>
	/// Waits one second, then sends the pending score through savescore, which compares it against
	/// the stored high score again.
	/// </summary>
	IEnumerator submitlatescore()
	{
		yield return new WaitForSeconds(1f);
		Debug.Log("submit score");
		savescore (submitscore.ToString());
	}

	/// <summary>
	/// Handles each Graph lookup requested for a ranked row. It writes the user's name into the row
	/// named "hsgrid" plus that id and turns the row red when the name equals the player's own
	/// name. GameObject.Find only finds active objects, so the row must still exist and be active
	/// when the reply arrives.
	/// </summary>
	private void APIUserCallback(FBResult result){

		Dictionary<string, object> FBuser = new Dictionary<string, object>();
		FBuser = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
		GameObject.Find("hsgrid"+FBuser ["id"].ToString()).transform.Find("player").GetComponent<UILabel>().text=FBuser ["name"].ToString();
		if(FBuser ["name"].ToString()==FBprofile["name"].ToString()){
			Debug.Log("color change for user");
			GameObject.Find("hsgrid"+FBuser ["id"].ToString()).transform.Find("score").GetComponent<UILabel>().color=UnityEngine.Color.red;
			GameObject.Find("hsgrid"+FBuser ["id"].ToString()).transform.Find("Rank").GetComponent<UILabel>().color=UnityEngine.Color.red;
			GameObject.Find("hsgrid"+FBuser ["id"].ToString()).transform.Find("player").GetComponent<UILabel>().color=UnityEngine.Color.red;
		}
	}

	/// <summary>
	/// Fetches 25 world scores starting three ranks above the player. Rank 40 gives offset 37, so
	/// rows are numbered from 38 and the player appears third (2 + 1 + 37 = 40). Rank 20 gives 17,
	/// which is below 25, so the first page is loaded with offset 0 and rank 20 is already on it.
	/// </summary>
	private void loadwordrank(string rank)
	{
		action= "getworldfacebookscores";
		sp = AppConstant.GetServce ();
		scoreService = AppConstant.GetScoreService (sp);
		rankoffset = int.Parse (rank) - 3;
		if (rankoffset < 25) {
			rankoffset = 0;
		} else {
			scoreService.SetPageOffset (rankoffset);
		}

		scoreService.GetTopNRankers (AppConstant.GameName, 25, this);
	}

	/// <summary>
	/// Loads the top 25 scores whose attached "country" JSON has a "city" equal to the player's
	/// city, in the "PLAYERS" database written by savescore. Rows are drawn by the
	/// "getworldfacebookscores" branch.
	/// </summary>
	private void loadcityrank(string rank)
	{
		MonoBehaviour.print("get "+FBprofile["city"]+" country scores");
		action= "getworldfacebookscores";
		sp = AppConstant.GetServce ();
		scoreService = AppConstant.GetScoreService (sp);
		rankoffset = int.Parse (rank) - 3;
		if (rankoffset < 25) {
			rankoffset = 0;
		} else {
			scoreService.SetPageOffset (rankoffset);
		}
		
		// The query targets the JSON object savescore stored under the name "country", which holds
		// both the country and city fields.
		Query q1 = QueryBuilder.Build ("city", FBprofile ["city"], Operator.EQUALS);
		App42API.SetDbName ("PLAYERS");
		scoreService.SetQuery ("country",q1);
		scoreService.GetTopNTargetRankers (AppConstant.GameName, 25, this);

	}

	/// <summary>
	/// Same paging rule as loadwordrank, but filtered to scores whose attached JSON country code
	/// equals the player's country.
	/// </summary>
	private void loadcountryrank(string rank)
	{
		MonoBehaviour.print("get "+FBprofile["country"]+" country scores");
		action= "getworldfacebookscores";
		sp = AppConstant.GetServce ();
		scoreService = AppConstant.GetScoreService (sp);
		rankoffset = int.Parse (rank) - 3;
		if (rankoffset < 25) {
			rankoffset = 0;
		} else {
			scoreService.SetPageOffset (rankoffset);
		}

		Query q1 = QueryBuilder.Build ("country", FBprofile ["country"], Operator.EQUALS);
		App42API.SetDbName ("PLAYERS");
		scoreService.SetQuery ("country",q1);
		scoreService.GetTopNTargetRankers (AppConstant.GameName, 25, this);
	}
	
	/// <summary>
	/// Dispatches each App42 reply on `action`. Several branches set a new action and send the next
	/// request, which forms the chains: create or authenticate user, then update profile, then save
	/// or reload scores. Board replies clear and refill the grid, then re-enable the buttons and
	/// scroll to the player.
	/// </summary>
	public void OnSuccess(object response) {

		Debug.Log("Execute action: "+action);
		if (action == "createuser") {
			userlogged = (User)response;
			Debug.Log("emailId is "+userlogged.GetEmail()+"  "+userlogged.GetUserName());
			// Copies gender, first name, last name and country from the Facebook profile into the
			// App42 profile. These keys must all be in FBprofile or the indexer throws.
			User.Profile user=new User.Profile(userlogged);
			user.SetSex(FBprofile["gender"].ToString());
			user.SetFirstName(FBprofile["first_name"].ToString ());
			user.SetLastName(FBprofile["last_name"].ToString ());
			user.SetCountry(FBprofile["country"].ToString ());
			sp = AppConstant.GetServce ();
			userService = AppConstant.GetUserService (sp);
			action="updateuser";
			userService.CreateOrUpdateProfile(userlogged,this);
			// Push registration starts right after the profile update is sent, without waiting for
			// its reply.
			RegisterForPush();
		}
			
		else if (action == "getworldfacebookscores"){
			// This branch serves world, country and city boards. Rows start with a blank name and
			// a Graph picture URL built from the id, and each row's name is filled in later by
			// APIUserCallback.
			grid = GameObject.Find("ScrollView");
			
			if(response is Game){
				clearlist();
				Game game =(Game)response;
				IList<com.shephertz.app42.paas.sdk.csharp.game.Game.Score> scorelist= game.GetScoreList();
				totalplayers = 0;
				Debug.Log("scorelist " + scorelist.Count);
				for (int i = 0; i < scorelist.Count; i++) {
					totalplayers ++;
					string fbid = scorelist[i].GetUserName();
					ids.Add(fbid.ToString());

					// Shown rank is the list index plus one plus rankoffset, so a page fetched at
					// offset 37 numbers its first row 38.
					addhsuser((i+1+rankoffset).ToString(),"https://graph.facebook.com/" + fbid.ToString() + "/picture/",string.Empty,scorelist[i].GetValue().ToString(), fbid.ToString());

					// Score user names are Facebook ids because scores are saved under FB.UserId,
					// so the player's row is found by comparing with the profile id.
					if(scorelist[i].GetUserName().ToString()==FBprofile["id"].ToString()){
						yourrank = i+1;
					}
					// One Graph request per row; each reply is handled separately by
					// APIUserCallback.
					FB.API("/"+fbid.ToString()+"?fields=name,id,picture&access_token="+fbtoken, HttpMethod.GET, APIUserCallback,null);
				}
				enablehsbuttons();
				calculateposition();
			}
		} else if (action == "processworldfacebookscores"){
			// The GetUserRanking reply holds the player's ranking; each returned rank starts a
			// world page request centred near that rank.
			Game list=(Game)response;
			for (int j = 0; j < list.GetScoreList().Count; j++) {
					Debug.Log("rank ? "+list.GetScoreList () [j].GetRank());
					loadwordrank(list.GetScoreList () [j].GetRank());
			}
		}else if (action == "processcountryfacebookscores"){
			Game list=(Game)response;

			for (int j = 0; j < list.GetScoreList().Count; j++) {
				Debug.Log("rank ? "+list.GetScoreList () [j].GetRank());
				loadcountryrank (list.GetScoreList () [j].GetRank());
			}
		}
		else if (action == "createleaderboard" || action == "updateuser"){
			if(submitscore>0){
				StartCoroutine(submitlatescore());
			} else {
				SocialConnectWithApp42 (fbtoken);
			}
		} else if (action == "getfacebookscores"){
			//remove the current list
			grid = GameObject.Find("ScrollView");
			if(response is Game){
				clearlist();
				fList.Clear();
				Game game =(Game)response;
				IList<com.shephertz.app42.paas.sdk.csharp.game.Game.Score> scorelist= game.GetScoreList();
				Debug.Log("scorelist"+scorelist);
				totalplayers = 0;
				for (int i = 0; i < scorelist.Count; i++) {
					totalplayers++;
					Debug.Log("score ?n "+scorelist[i].GetValue().ToString());

					string userName = scorelist[i].GetFacebookProfile().GetName();
					Debug.Log("userNamen "+userName+" "+scorelist[i].GetFacebookProfile().GetPicture());
					addhsuser((i+1).ToString(),scorelist[i].GetFacebookProfile().GetPicture(),userName,scorelist[i].GetValue().ToString(),null);

					if(scorelist[i].GetUserName().ToString()==FBprofile["id"].ToString()){
						yourrank = i+1;
					}

					IList<string> list =  new List<string>();
					string rankx = (i+1).ToString ();
					list.Add (rankx);
					list.Add (userName);
					list.Add (scorelist [i].GetValue ().ToString());
					fList.Add(list);



					Debug.Log("userName stop "+userName);
					

				}
				enablehsbuttons();
				calculateposition();
			}
		}
		else if (action == "savescore"){
			// The high score is stored only after App42 confirms the save, so a failed save leaves
			// the stored high score as it was.
			PlayerPrefs.SetInt ("shighscore"+AppConstant.GameName, lastscore);
			submitscore = 0;
			SocialConnectWithApp42 (fbtoken);
		}
		else if (action == "authenticate"){
				// An existing user signed in after a failed create gets the same profile update
				// and push registration as a newly created one.
				userlogged = (User)response;
				Debug.Log("Loggedin "+userlogged.GetUserName()+" "+userlogged.GetSessionId());

			User.Profile user=new User.Profile(userlogged);
			user.SetSex(FBprofile["gender"].ToString());
			user.SetFirstName(FBprofile["first_name"].ToString ());
			user.SetLastName(FBprofile["last_name"].ToString ());
			user.SetCountry(FBprofile["country"].ToString ());
			sp = AppConstant.GetServce ();
			userService = AppConstant.GetUserService (sp);
			action="updateuser";
			userService.CreateOrUpdateProfile(userlogged,this);
			RegisterForPush();
			}
		
	}
	
	/// <summary>
	/// Recovers from two known App42 failures by message text. A missing game is created, and the
	/// player's score is kept pending with the stored high score reset to 0 so it passes the
	/// comparison again. For example, lastscore 700 against a stored 900 sets the stored value to
	/// 0, creates the game, and then createleaderboard in OnSuccess resubmits 700.
	/// </summary>
	public void OnException(System.Exception e) {
		if(e.ToString().Contains("Game with the name") &&e.ToString().Contains("does not exist")){
			action = "createleaderboard";
			submitscore = lastscore;
			PlayerPrefs.SetInt ("shighscore"+AppConstant.GameName, 0);
			sp = AppConstant.GetServce ();
			gameService = AppConstant.GetGameService (sp);
			gameService.CreateGame (AppConstant.GameName, "highscore", this);
		} else if(action == "createuser" && e.ToString().Contains("already exists")){
			Debug.Log("User already exist");
			sp = AppConstant.GetServce ();
			userService = AppConstant.GetUserService (sp);
			action="authenticate";
			userService.Authenticate(FBprofile["name"].ToString(),FBprofile["id"].ToString(),this);
			Debug.Log("submitscore "+submitscore);

		} else if(action =="savescore"){
			submitscore = lastscore;
		} else{
			// Any other failure is only logged, and the flow of requests stops there.
			Debug.Log("Exception Occurred : "+ e.ToString());
		}
	}

	}
