/*
 * Holds city data for other components to read: a list of City objects and, for each of seven
 * regions, a list of ints, a list of names and a list of UI labels. It has no methods, so the
 * lists are filled in the inspector or by other code.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityInfo :MonoBehaviour
{
	public List<City> mCity = new List<City> (); //도시 갯수만큼 존제. city class 
	public List<int> mAsiaList = new List<int>();
	public List<int> mAfricaList = new List<int>();
	public List<int> mSouthAmericaList = new List<int>();
	public List<int> mNorthAmericaList = new List<int>();
	public List<int> mEuropeList = new List<int>();
	public List<int> mOceaniaList = new List<int>();
	public List<int> mMiddleEastList = new List<int>();

	/// <summary>
	/// Name and label lists use the same seven regions as the int lists above; nothing here keeps
	/// their lengths or order in step.
	/// </summary>
	public List<string> mAsiaNameList = new List<string> ();
	public List<string> mAfricaNameList = new List<string> ();
	public List<string> mSouthAmericaNameList = new List<string> ();
	public List<string> mNorthAmericaNameList = new List<string> ();
	public List<string> mMiddleEastNameList = new List<string> ();
	public List<string> mEuropeNameList = new List<string> ();
	public List<string> mOceaniaNameList = new List<string> ();

	public List<UILabel> mAsiaLabelList = new List<UILabel> ();
	public List<UILabel> mAfricaLabelList = new List<UILabel> ();
	public List<UILabel> mSouthAmericaLabelList = new List<UILabel> ();
	public List<UILabel> mNorthAmericaLabelList = new List<UILabel> ();
	public List<UILabel> mMiddleEastLabelList = new List<UILabel> ();
	public List<UILabel> mEuropeLabelList = new List<UILabel> ();
	public List<UILabel> mOceaniaLabelList = new List<UILabel> ();
}
