/// <summary>
/// One country of the leaderboard's country list.
/// </summary>
public class CountryInfo {
	
	public string countryCode;
	public string countryName;
	public string continent;
	public float longitude;
	public float latitude;
	public string[] languages;
	
	/// <summary>
	/// The six values are stored as given, with no checks. languages keeps the caller's array
	/// rather than a copy. Note the parameter order: longitude comes before latitude.
	/// </summary>
	public CountryInfo(string countryCode, string countryName, string continent, float longitude, float latitude, string[] languages){
		this.countryCode = countryCode;
		this.countryName = countryName;
		this.continent = continent;
		this.longitude = longitude;
		this.latitude = latitude;
		this.languages = languages;
	}
}
