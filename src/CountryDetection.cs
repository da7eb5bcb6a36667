using UnityEngine;
using System.Globalization;

/// <summary>
/// The two-letter code of the country the system is set to, or "XX" when it is unknown.
/// </summary>
public class CountryDetection : MonoBehaviour {
	
	public string countryCode = "XX";
	
	void Awake () {
		string region = CultureInfo.CurrentCulture.Name == string.Empty ? string.Empty : new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
		countryCode = region.Length == 2 && region != "IV" ? region : "XX";
	}
}
