/// <summary>
/// One row of the city table: its nation and continent, its names in English and Korean, and its
/// latitude and longitude.
/// </summary>
[System.Serializable]
public class City
{
    public string nationName;
    public string nationKoreaName;
    public string Continent;
    public string cityName;
    public string cityKoreaName;
    public float mLati;
    public float mLong;
}
