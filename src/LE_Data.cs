/*
 * Holds a date and a type as two integers, set together by the constructor.
 */
using UnityEngine;

public struct LE_Data {
	public int date;
	public int type;

	public LE_Data(int dd, int tt)
	{
		date = dd;
		type = tt;
	}
}
