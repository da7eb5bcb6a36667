using UnityEngine;
using System.Globalization;

/// <summary>
/// The two-letter code of the country the system is set to, or "XX" when it is unknown.
/// </summary>
public class CountryDetection : MonoBehaviour {
	
	public string countryCode = "XX";
	
	void Awake () {
		string culture = CultureInfo.CurrentCulture.Name;
		string region = culture == string.Empty ? string.Empty : new RegionInfo(CultureInfo.CreateSpecificCulture(culture).Name).TwoLetterISORegionName;
		countryCode = region.Length == 2 && region != "IV" ? region : "XX";
	}
}
