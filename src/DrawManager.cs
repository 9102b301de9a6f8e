/*
 * Loads comma-separated text assets into in-memory lists and builds UI from them. Position files
 * become Vector3 lists, the eclipse file becomes integer type codes, and the city file becomes
 * City objects that are indexed per continent in the shared CityInfo. make_Calander creates one
 * catalog entry per eclipse under content, with a three-digit name. input_Time then finds those
 * entries by name to push the date and hour, so it must run after make_Calander. DeleteCityList
 * empties CityInfo before MakeCityList and then SetCity rebuild it, and all the parse methods
 * share the line and str fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
public class DrawManager : MonoBehaviour
{

    public List<List<Vector3>> MoonPosiMainData; //정해진 위치를 변수로 저장해 놓는 곳.
    public List<List<Vector3>> EarthPosiMainData; //정해진 위치를 변수로 저장해 놓는 곳.

    /// <summary>
    /// Parallel lists indexed by eclipse number: a date as a yyyymmdd integer, an hour, and a type
    /// code of 0, 1 or 2 filled by AddH. make_Calander and input_Time read each list from index 1
    /// onward, so index 0 is never shown.
    /// </summary>
    public List<int> SolarEclipse_Date_Data;
    public List<int> SolarEclipse_Time_Data;
    public List<int> SolarEclipse_Type_Data;
    /// <summary>
    /// Each numbered Moon/Earth pair matches the numbered text assets below, and only set 3 is
    /// filled by the parse methods here.
    /// </summary>
    public List<Vector3> MoonPosiData1;
    public List<Vector3> EarthPosiData1;

    public List<Vector3> MoonPosiData2;
    public List<Vector3> EarthPosiData2;

    public List<Vector3> MoonPosiData3;
    public List<Vector3> EarthPosiData3;

    public List<Vector3> MoonPosiData4;
    public List<Vector3> EarthPosiData4;

    /// <summary>
    /// Scratch state shared by the parse methods; each call overwrites line and str.
    /// </summary>
    StreamReader reader;
    string line;
    string[] str;


    public UnityEngine.TextAsset MoonPositextAsset1;
    public UnityEngine.TextAsset EarthPositextAsset1;

    public UnityEngine.TextAsset MoonPositextAsset2;
    public UnityEngine.TextAsset EarthPositextAsset2;

    public UnityEngine.TextAsset MoonPositextAsset3;
    public UnityEngine.TextAsset EarthPositextAsset3;

    public UnityEngine.TextAsset MoonPositextAsset4;
    public UnityEngine.TextAsset EarthPositextAsset4;

    public UnityEngine.TextAsset SolarEclipseDataTextAsset;


    /// <summary>
    /// Rebuilds MoonPosiData3 from MoonPositextAsset3, one point per line. The text length minus
    /// one only caps the loop, since a text never has more lines than characters, and the null from
    /// ReadLine ends it.
    /// </summary>
    public void DrawMoon()
    {
        MoonPosiData3 = new List<Vector3>();
        str = new string[3];

        TextReader tr = new StringReader(MoonPositextAsset3.text);
        for (int i = 0; i < MoonPositextAsset3.text.Length - 1; i++)
        {
            line = tr.ReadLine();
            if (line == null)
            {
                break;
            }
            str = line.Split(',');
            MoonPosiData3.Add(new Vector3(float.Parse(str[0]), float.Parse(str[2]), float.Parse(str[1])));
        }
        Debug.Log("MOON3 COMPLETE");
    }

    /// <summary>
    /// Same parse as DrawMoon, rebuilding EarthPosiData3 from EarthPositextAsset3 with the same
    /// column swap.
    /// </summary>
    public void DrawEarth()
    {
        EarthPosiData3 = new List<Vector3>();
        str = new string[3];

        TextReader tr = new StringReader(EarthPositextAsset3.text);
        for (int i = 0; i < EarthPositextAsset3.text.Length - 1; i++)
        {
            line = tr.ReadLine();
            if (line == null)
            {
                break;
            }
            str = line.Split(',');
            EarthPosiData3.Add(new Vector3(float.Parse(str[0]), float.Parse(str[2]), float.Parse(str[1])));
        }
        Debug.Log("EARTH COMPLETE");
    }



    /// <summary>
    /// Rebuilds SolarEclipse_Type_Data from the third comma field of each line in
    /// SolarEclipseDataTextAsset. T and H both map to 0, A maps to 1 and P maps to 2, and
    /// make_Calander turns these codes into full, annular and half sun icons. Any other code adds
    /// no entry, so later positions no longer line up with SolarEclipse_Date_Data.
    /// </summary>
    public void AddH()
    {
        SolarEclipse_Type_Data.Clear();
        SolarEclipse_Type_Data = new List<int>();
        str = new string[3];
        TextReader tr = new StringReader(SolarEclipseDataTextAsset.text);
        for (int i = 0; i < SolarEclipseDataTextAsset.text.Length - 1; i++)
        {
            line = tr.ReadLine();
            if (line == null)
            {
                // At end of input the type and date counts are logged side by side.
                Debug.Log(SolarEclipse_Type_Data.Count + " " + SolarEclipse_Date_Data.Count);
                break;
            }
            str = line.Split(',');

            if (str[2] == "T")
            {
                SolarEclipse_Type_Data.Add(0);
            }
            else if (str[2] == "P")
            {
                SolarEclipse_Type_Data.Add(2);
            }
            else if (str[2] == "A")
            {
                SolarEclipse_Type_Data.Add(1);
            }
            else if (str[2] == "H")
            {
                SolarEclipse_Type_Data.Add(0);
            }
        }
    }

    public GameObject catalog;
    public GameObject content;

    /// <summary>
    /// Creates one catalog instance per eclipse from index 1 and parents it to content. Its label
    /// shows year, month and day, with month and day padded to two digits: 20170821 gives 2017 08
    /// 21, and 20170305 gives 2017 03 05.
    /// </summary>
    public void make_Calander()
    {
        for (int i = 1; i < SolarEclipse_Date_Data.Count; i++)
        {
            GameObject _object = Instantiate(catalog);
            CalanderLabelControl control = _object.GetComponent<CalanderLabelControl>();
            Debug.Log("i : " + SolarEclipse_Date_Data[i] + " / " + SolarEclipse_Time_Data[i]);


            _object.transform.parent = content.transform;
            _object.GetComponentInChildren<UILabel>().text = ((SolarEclipse_Date_Data[i] / 10000) + " ");
            if ((SolarEclipse_Date_Data[i] / 100) % 100 < 10)
            {
                _object.GetComponentInChildren<UILabel>().text += "0";
            }
            _object.GetComponentInChildren<UILabel>().text += ((SolarEclipse_Date_Data[i] / 100) % 100 + " ");
            if (SolarEclipse_Date_Data[i] % 100 < 10)
            {
                _object.GetComponentInChildren<UILabel>().text += "0";
            }
            _object.GetComponentInChildren<UILabel>().text += (SolarEclipse_Date_Data[i] % 100).ToString();

            // Names are the index padded to three digits (7 becomes 007, 42 becomes 042) so
            // input_Time can find them with the same rule; from 1000 up they have four digits.
            if (i < 10)
            {
                _object.name = "00" + i;
            }
            else if (i < 100)
            {
                _object.name = "0" + i;
            }
            else {
                _object.name = i.ToString();
            }
            // The type code picks the sprite: 0 is full, 1 is annular and 2 is half. Any other
            // value keeps the prefab's sprite.
            if (SolarEclipse_Type_Data[i] == 0)
            {
                _object.GetComponentInChildren<UISprite>().spriteName = "icon_sun_full";
            }
            if (SolarEclipse_Type_Data[i] == 1)
            {
                _object.GetComponentInChildren<UISprite>().spriteName = "icon_sun_annular";
            }
            if (SolarEclipse_Type_Data[i] == 2)
            {
                _object.GetComponentInChildren<UISprite>().spriteName = "icon_sun_half";
            }
        }

    }


    /// <summary>
    /// Looks up each entry created by make_Calander by its padded name under content, then stores
    /// the raw date and hour on its CalanderLabelControl. make_Calander must run first, because
    /// FindChild returns null for a missing child and .gameObject then throws.
    /// </summary>
    public void input_Time()
    {
        for (int i = 1; i < SolarEclipse_Date_Data.Count; i++)
        {
            string d;
            if (i < 10)
            {
                d = "00" + i;
            }
            else if(i<100)
            {
                d="0"+i;
            }
            else
            {
                d=i.ToString();
            }
            GameObject _object = content.transform.FindChild(d).gameObject;
            CalanderLabelControl control = _object.GetComponentInChildren<CalanderLabelControl>();

            control.time = SolarEclipse_Date_Data[i];
            control.hour = SolarEclipse_Time_Data[i];

        }
    }

    /// <summary>
    /// Loads the set 3 Earth positions and then the set 3 Moon positions in one call, with the same
    /// parsing and axis swap as DrawEarth and DrawMoon.
    /// </summary>
    public void Add_scene5_Data()
    {
        EarthPosiData3 = new List<Vector3>();
        str = new string[3];


        TextReader tr = new StringReader(EarthPositextAsset3.text);
        for (int i = 0; i < EarthPositextAsset3.text.Length - 1; i++)
        {
            line = tr.ReadLine();
            if (line == null)
            {
                break;
            }
            str = line.Split(',');
            EarthPosiData3.Add(new Vector3(float.Parse(str[0]), float.Parse(str[2]), float.Parse(str[1])));
        }
        Debug.Log("asdfadsf");
        MoonPosiData3 = new List<Vector3>();
        str = new string[3];

        tr = new StringReader(MoonPositextAsset3.text);
        for (int i = 0; i < MoonPositextAsset3.text.Length - 1; i++)
        {
            line = tr.ReadLine();
            if (line == null)
            {
                break;
            }
            str = line.Split(',');
            MoonPosiData3.Add(new Vector3(float.Parse(str[0]), float.Parse(str[2]), float.Parse(str[1])));
        }
        Debug.Log("MOON3 COMPLETE");
    }



    public UnityEngine.TextAsset CityTextAsset;
    /// <summary>
    /// Member names must match the continent column text exactly, because MakeCityList and SetCity
    /// compare it against Continent.X.ToString().
    /// </summary>
    public enum Continent
    {
        Asia,
        Africa,
        Europe,
        MiddleEast,
        NorthAmerica,
        SouthAmerica,
        Oceania
    }
    public CityInfo info;
    public GameObject nation;
    public SelectLabelControl control;
    /// <summary>
    /// Empties every list in the shared CityInfo so the city data can be rebuilt; without it,
    /// another MakeCityList would append to the old entries.
    /// </summary>
    public void DeleteCityList()
    {
        info.mCity.Clear();

        info.mAfricaList.Clear();
        info.mAsiaList.Clear();
        info.mNorthAmericaList.Clear();
        info.mSouthAmericaList.Clear();
        info.mOceaniaList.Clear();
        info.mMiddleEastList.Clear();
        info.mEuropeList.Clear();

        info.mAfricaNameList.Clear();
        info.mAsiaNameList.Clear();
        info.mNorthAmericaNameList.Clear();
        info.mSouthAmericaNameList.Clear();
        info.mOceaniaNameList.Clear();
        info.mMiddleEastNameList.Clear();
        info.mEuropeNameList.Clear();

        info.mAsiaLabelList.Clear();
        info.mAfricaLabelList.Clear();
        info.mSouthAmericaLabelList.Clear();
        info.mNorthAmericaLabelList.Clear();
        info.mEuropeLabelList.Clear();
        info.mMiddleEastLabelList.Clear();
        info.mOceaniaLabelList.Clear();
    }
    /// <summary>
    /// Reads CityTextAsset as CSV with a header row. Each later row becomes a City in info.mCity,
    /// and that City's index in mCity is added to its continent's list.
    /// </summary>
    public void MakeCityList()
    {

        TextReader tr = new StringReader(CityTextAsset.text);
        string[] str = new string[10];
        for (int i = 0; i < CityTextAsset.text.Length; i++)
        {
            line = tr.ReadLine();

            if (i == 0) continue;

            if (line == null)
            {
                print("i : " + i);
                break;
            }


            str = line.Split(',');

            // Columns 1 to 5 and 8 to 9 fill the nation, the names, the continent, the city and
            // the two coordinates; columns 0, 6 and 7 are not read.
            City myCity = new City();
            myCity.nationName = str[1];
            myCity.nationKoreaName = str[2];
            myCity.Continent = str[3];
            myCity.cityName = str[4];
            myCity.cityKoreaName = str[5];
            myCity.mLati = float.Parse(str[8]);
            myCity.mLong = float.Parse(str[9]);

            info.mCity.Add(myCity);



            // A continent text that matches no enum name leaves the city in mCity but in no
            // continent list.
            if (myCity.Continent == Continent.Africa.ToString())
            {
                info.mAfricaList.Add(i - 1);
            }
            else if (myCity.Continent == Continent.Asia.ToString())
            {
                info.mAsiaList.Add(i - 1);
            }
            else if (myCity.Continent == Continent.Europe.ToString())
            {
                info.mEuropeList.Add(i - 1);
            }
            else if (myCity.Continent == Continent.MiddleEast.ToString())
            {
                info.mMiddleEastList.Add(i - 1);
            }
            else if (myCity.Continent == Continent.NorthAmerica.ToString())
            {
                info.mNorthAmericaList.Add(i - 1);
            }
            else if (myCity.Continent == Continent.Oceania.ToString())
            {
                info.mOceaniaList.Add(i - 1);
            }
            else if (myCity.Continent == Continent.SouthAmerica.ToString())
            {
                info.mSouthAmericaList.Add(i - 1);
            }


        }


    }

    /// <summary>
    /// Walks info.mCity and builds, per continent, the list of distinct nation names in the order
    /// they are first seen, so it must run after MakeCityList.
    /// </summary>
    public void SetCity()
    {
        for (int i = 0; i < info.mCity.Count; i++)
        {
            if (i == 0)
            {
                print(info.mCity[i].Continent + " / " + info.mCity[i].cityName);
            }


            if (info.mCity[i].Continent == Continent.Africa.ToString())
            {
                // The empty list is handled on its own because the scan below would not run at all
                // on zero entries.
                if (info.mAfricaNameList.Count < 1)
                {
                    info.mAfricaNameList.Add(info.mCity[i].nationName);
                }
                else
                {
                    // Linear scan: a match stops it, and reaching the last entry without one
                    // appends the name. For the list [A, B] and nation C, j = 1 fails and 1 + 1 ==
                    // 2, so C is added; Count becomes 3, and j = 2 then matches C and breaks. The
                    // same scan repeats for each continent below.
                    for (int j = 0; j < info.mAfricaNameList.Count; j++)
                    {
                        if (info.mAfricaNameList[j] == info.mCity[i].nationName)
                        {
                            break;
                        }
                        if (j + 1 == info.mAfricaNameList.Count)
                        {
                            info.mAfricaNameList.Add(info.mCity[i].nationName);
                        }
                    }
                }

            }
            else if (info.mCity[i].Continent == Continent.Asia.ToString())
            {
                if (info.mAsiaNameList.Count < 1)
                {
                    info.mAsiaNameList.Add(info.mCity[i].nationName);
                }
                else
                {
                    for (int j = 0; j < info.mAsiaNameList.Count; j++)
                    {
                        if (info.mAsiaNameList[j] == info.mCity[i].nationName)
                        {
                            break;
                        }
                        if (j + 1 == info.mAsiaNameList.Count)
                        {
                            info.mAsiaNameList.Add(info.mCity[i].nationName);
                        }
                    }
                }

            }

            else if (info.mCity[i].Continent == Continent.SouthAmerica.ToString())
            {
                if (info.mSouthAmericaNameList.Count < 1)
                {
                    info.mSouthAmericaNameList.Add(info.mCity[i].nationName);
                }
                else
                {
                    for (int j = 0; j < info.mSouthAmericaNameList.Count; j++)
                    {
                        if (info.mSouthAmericaNameList[j] == info.mCity[i].nationName)
                        {
                            break;
                        }
                        if (j + 1 == info.mSouthAmericaNameList.Count)
                        {
                            info.mSouthAmericaNameList.Add(info.mCity[i].nationName);
                        }
                    }
                }

            }

            else if (info.mCity[i].Continent == Continent.NorthAmerica.ToString())
            {
                if (info.mNorthAmericaNameList.Count < 1)
                {
                    info.mNorthAmericaNameList.Add(info.mCity[i].nationName);
                }
                else
                {
                    for (int j = 0; j < info.mNorthAmericaNameList.Count; j++)
                    {
                        if (info.mNorthAmericaNameList[j] == info.mCity[i].nationName)
                        {
                            break;
                        }
                        if (j + 1 == info.mNorthAmericaNameList.Count)
                        {
                            info.mNorthAmericaNameList.Add(info.mCity[i].nationName);
                        }
                    }
                }

            }

            else if (info.mCity[i].Continent == Continent.Europe.ToString())
            {
                if (info.mEuropeNameList.Count < 1)
                {
                    info.mEuropeNameList.Add(info.mCity[i].nationName);
                }
                else
                {
                    for (int j = 0; j < info.mEuropeNameList.Count; j++)
                    {
                        if (info.mEuropeNameList[j] == info.mCity[i].nationName)
                        {
                            break;
                        }
                        if (j + 1 == info.mEuropeNameList.Count)
                        {
                            info.mEuropeNameList.Add(info.mCity[i].nationName);
                        }
                    }
                }

            }

            else if (info.mCity[i].Continent == Continent.MiddleEast.ToString())
            {
                if (info.mMiddleEastNameList.Count < 1)
                {
                    info.mMiddleEastNameList.Add(info.mCity[i].nationName);
                }
                else
                {
                    for (int j = 0; j < info.mMiddleEastNameList.Count; j++)
                    {
                        if (info.mMiddleEastNameList[j] == info.mCity[i].nationName)
                        {
                            break;
                        }
                        if (j + 1 == info.mMiddleEastNameList.Count)
                        {
                            info.mMiddleEastNameList.Add(info.mCity[i].nationName);
                        }
                    }
                }

            }

            else if (info.mCity[i].Continent == Continent.Oceania.ToString())
            {
                if (info.mOceaniaNameList.Count < 1)
                {
                    info.mOceaniaNameList.Add(info.mCity[i].nationName);
                }
                else
                {
                    for (int j = 0; j < info.mOceaniaNameList.Count; j++)
                    {
                        if (info.mOceaniaNameList[j] == info.mCity[i].nationName)
                        {
                            break;
                        }
                        if (j + 1 == info.mOceaniaNameList.Count)
                        {
                            info.mOceaniaNameList.Add(info.mCity[i].nationName);
                        }
                    }
                }

            }


        }
    }

}
