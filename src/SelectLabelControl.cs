/*
 * Drives one scrolling list of the location picker from a pool of 66 SelectControl rows built by
 * Create. The update methods lay rows out 54 units apart under content. The nation and city
 * versions first park every row under store at y -3000 and reset highlights and scrolling, then
 * fill rows from the CityInfo lists. SetName stores the choice from the previous list, Change
 * moves the highlight, and GetLatiLongValue turns a city name into coordinates for the
 * GeoPanelControl. content is set only a frame after Start begins, so the update methods need that
 * frame to have passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectLabelControl : MonoBehaviour
{

    public List<SelectControl> labels;
    public GeoPanelControl control;
    public CityInfo dm;

    public UIPanel panel;
    public UISprite bg;
    public int selectNum;
    public string selectName = null;
    private Transform content;
    public Transform store;
    public GameObject go;
    private bool isSwitch = false;
    private int width, height;

    public UIScrollBar bar;
    public UIAnchor contentAnchor;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        width = bg.width;
        height = bg.height - 60;
        content = GetComponentInChildren<UIWrapContent>().transform;
    }

    public void GetLatiLongValue(string city)
    {
        int index = 0;
        // Here selectName holds a continent. Each continent list holds indexes into dm.mCity, and
        // only the branch whose enum name matches is searched.
        if (selectName == DrawManager.Continent.Asia.ToString())
        {
            // When names repeat, the later match wins.
            for (int i = 0; i < dm.mAsiaList.Count; i++)
            {
                if (dm.mCity[dm.mAsiaList[i]].cityName == city)
                {
                    index = dm.mAsiaList[i];
                }
            }
        }
        else if (selectName == DrawManager.Continent.Africa.ToString())
        {
            for (int i = 0; i < dm.mAfricaList.Count; i++)
            {
                if (dm.mCity[dm.mAfricaList[i]].cityName == city)
                {
                    index = dm.mAfricaList[i];
                }
            }
        }
        else if (selectName == DrawManager.Continent.Europe.ToString())
        {
            for (int i = 0; i < dm.mEuropeList.Count; i++)
            {
                if (dm.mCity[dm.mEuropeList[i]].cityName == city)
                {
                    index = dm.mEuropeList[i];
                }
            }
        }
        else if (selectName == DrawManager.Continent.MiddleEast.ToString())
        {
            for (int i = 0; i < dm.mMiddleEastList.Count; i++)
            {
                if (dm.mCity[dm.mMiddleEastList[i]].cityName == city)
                {
                    index = dm.mMiddleEastList[i];
                }
            }
        }
        else if (selectName == DrawManager.Continent.SouthAmerica.ToString())
        {
            for (int i = 0; i < dm.mSouthAmericaList.Count; i++)
            {
                if (dm.mCity[dm.mSouthAmericaList[i]].cityName == city)
                {
                    index = dm.mSouthAmericaList[i];
                }
            }
        }
        else if (selectName == DrawManager.Continent.NorthAmerica.ToString())
        {
            for (int i = 0; i < dm.mNorthAmericaList.Count; i++)
            {
                if (dm.mCity[dm.mNorthAmericaList[i]].cityName == city)
                {
                    index = dm.mNorthAmericaList[i];
                }
            }
        }
        else if (selectName == DrawManager.Continent.Oceania.ToString())
        {
            for (int i = 0; i < dm.mOceaniaList.Count; i++)
            {
                if (dm.mCity[dm.mOceaniaList[i]].cityName == city)
                {
                    index = dm.mOceaniaList[i];
                }
            }
        }
        // If no city matches, or selectName names no continent, index stays 0 and the first entry
        // of mCity supplies the coordinates.
        control.SettingPostion(dm.mCity[index].mLati, dm.mCity[index].mLong);
        
    }

    public void UpdateContinentList()
	{
		for (int i = 0; i < labels.Count; i++)
		{
			// Layout stops at the first null entry in labels.
			if(labels[i] == null)
				break;

			// The anchor is turned off so it does not override the manual position. Row i sits at
			// y = -54i, so the third row (i = 2) is at -108.
			labels[i].GetComponent<UIAnchor>().enabled = false;
			labels[i].transform.localPosition = new Vector2 (labels[i].transform.localPosition.x, -i * 54f);
        }
	}

    public void UpdateCityList()
    {
		for (int i = 0; i < labels.Count; i++)
		{
			if(labels[i] == null)
				break;
            // Resetting the whole pool first clears the rows, highlights and deactivations left
            // over from the previous list.
            labels[i].transform.parent = store;
            labels[i].transform.localPosition = new Vector2(00f, -3000f);
            labels[i].bgSprite.alpha = 0;
            labels[i].label.color = Color.white;
            labels[i].gameObject.SetActive(true);
		}

        // Scroll motion is stopped and content and its parent return to their starting offsets
        // before rows are placed; bar.value = 0 at the end puts the scroll bar back at its start.
        panel.ZeroForce();
        content.localPosition = new Vector2(0f, 155f);
        content.parent.transform.localPosition = new Vector2(content.parent.transform.localPosition.x, 0);
        string nation = string.Empty;
        int cityCount = 0;
        // mCity is scanned in order. Once a city of the chosen nation has been seen, isSwitch
        // makes the first city of another nation end the scan, so only the first unbroken run of
        // that nation's cities is listed.
        for (int i = 0; i < dm.mCity.Count; i++)
        {
            if (isSwitch)
            {
                if (dm.mCity[i].nationName != nation)
                {
                    break;
                }
            }
            if (dm.mCity[i].nationName == selectName)
            {
                isSwitch = true;
                nation = selectName;
                labels[cityCount].transform.parent = content;
                labels[cityCount].transform.localPosition = new Vector2(0f, -cityCount * 54f);
                labels[cityCount].label.text = dm.mCity[i].cityName;
                cityCount++;
            }
            // Once eight rows are filled, the row after the last filled one is deactivated on each
            // pass, and the next match reuses it still inactive. With 10 matches, rows 0 to 7 stay
            // active and rows 8 to 10 end inactive.
            if (cityCount > 7)
            {
                labels[cityCount].gameObject.SetActive(false);
            }
        }
        // isSwitch is a field, so it is cleared for the next call.
        isSwitch = false;
        contentAnchor.enabled = false;
        content.GetComponent<UIWrapContent>().maxIndex = cityCount;
        content.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
        bar.value = 0;
    }

    /// <summary>
    /// count is a field, so when selectName matches no continent, the value from the previous call
    /// is passed to maxIndex.
    /// </summary>
    private int count;
    public void UpdateNationList()
    {
		for (int i = 0; i < labels.Count; i++)
		{
			if(labels[i] == null)
				break;
            labels[i].transform.parent = store;
            labels[i].transform.localPosition = new Vector2(0f, -3000f);
            labels[i].bgSprite.alpha = 0;
            labels[i].label.color = Color.white;
            labels[i].gameObject.SetActive(true);
		}
        panel.ZeroForce();
        content.localPosition = new Vector2(0f, 155f);
        content.parent.transform.localPosition = new Vector2(content.parent.transform.localPosition.x,0);
        // Rows past index 7 are filled but deactivated. With 12 nations, rows 0 to 7 show and rows
        // 8 to 11 wait inactive under content.
        if (selectName == DrawManager.Continent.Asia.ToString())
        {
            count = dm.mAsiaNameList.Count;
            for(int i = 0; i < count; i++)
            {
                labels[i].transform.parent = content;
                labels[i].transform.localPosition = new Vector2(0f, -i * 54f);
                labels[i].label.text = dm.mAsiaNameList[i];
				if(i > 7)
				{
	                labels[i].gameObject.SetActive(false);
				}
            }
        }
        else if (selectName == DrawManager.Continent.Africa.ToString())
        {
            count = dm.mAfricaNameList.Count;
            for (int i = 0; i < count; i++)
            {
                labels[i].transform.parent = content;
                labels[i].transform.localPosition = new Vector2(0f, -i * 54f);
                labels[i].label.text = dm.mAfricaNameList[i];
				if(i > 7)
				{
	                labels[i].gameObject.SetActive(false);
				}
            }
        }
        else if (selectName == DrawManager.Continent.Europe.ToString())
        {
            count = dm.mEuropeNameList.Count;
            for (int i = 0; i < count; i++)
            {
                labels[i].transform.parent = content;
                labels[i].transform.localPosition = new Vector2(0f, -i * 54f);
                labels[i].label.text = dm.mEuropeNameList[i];
				if(i > 7)
				{
	                labels[i].gameObject.SetActive(false);
				}
            }
        }
        else if (selectName == DrawManager.Continent.MiddleEast.ToString())
        {
            count = dm.mMiddleEastNameList.Count;
            for (int i = 0; i < count; i++)
            {
                labels[i].transform.parent = content;
                labels[i].transform.localPosition = new Vector2(0f, -i * 54f);
                labels[i].label.text = dm.mMiddleEastNameList[i];
				if(i > 7)
				{
	                labels[i].gameObject.SetActive(false);
				}
            }
        }
        else if (selectName == DrawManager.Continent.SouthAmerica.ToString())
        {
            count = dm.mSouthAmericaNameList.Count;
            for (int i = 0; i < count; i++)
            {
                labels[i].transform.parent = content;
                labels[i].transform.localPosition = new Vector2(0f, -i * 54f);
                labels[i].label.text = dm.mSouthAmericaNameList[i];
				if(i > 7)
				{
	                labels[i].gameObject.SetActive(false);
				}
            }
        }
        else if (selectName == DrawManager.Continent.NorthAmerica.ToString())
        {
            count = dm.mNorthAmericaNameList.Count;
            for (int i = 0; i < count; i++)
            {
                labels[i].transform.parent = content;
                labels[i].transform.localPosition = new Vector2(0f, -i * 54f);
                labels[i].label.text = dm.mNorthAmericaNameList[i];
				if(i > 7)
				{
	                labels[i].gameObject.SetActive(false);
				}
			}
        }
        else if (selectName == DrawManager.Continent.Oceania.ToString())
        {
            count = dm.mOceaniaNameList.Count;
            for (int i = 0; i < count; i++)
            {
                labels[i].transform.parent = content;
                labels[i].transform.localPosition = new Vector2(0f, -i * 54f);
                labels[i].label.text = dm.mOceaniaNameList[i];
				if(i > 7)
				{
	                labels[i].gameObject.SetActive(false);
				}
            }
        }
        contentAnchor.enabled = false;
        // The wrap content is enabled only for the sort and then disabled again, while
        // UpdateCityList leaves its enabled state unchanged.
        content.GetComponent<UIWrapContent>().enabled = true;
        content.GetComponent<UIWrapContent>().maxIndex = count;
        content.GetComponent<UIWrapContent>().SortAlphabetically();
        content.GetComponent<UIWrapContent>().enabled = false;
        bar.value = 0;

    }

    /// <summary>
    /// The old row is reset before the new one is highlighted, so selecting the row that is already
    /// selected leaves it highlighted.
    /// </summary>
    public void Change(int num)
    {
        labels[selectNum].label.color = Color.white;
        labels[selectNum].bgSprite.alpha = 0;
        labels[num].label.color = Color.black;
        labels[num].bgSprite.alpha = 1;
        selectNum = num;
    }

    public void SetName(string name)
    {
        selectName = name;
    }

    /// <summary>
    /// Builds the pool: the template plus 65 clones named 01 to 65, each given its list index.
    /// Delete removes the clones but keeps the template object, and empties the list for Create.
    /// </summary>
    public void Create()
    {
        labels.Add(go.GetComponent<SelectControl>());
        // Names are zero-padded to two digits, so clone 7 is named 07 and clone 12 is named 12.
        for(int i = 1; i < 66; i++)
        {
            GameObject clone = Instantiate(go, go.transform.localPosition, Quaternion.identity);
            clone.transform.parent = store;
            // Setting transform.parent keeps the world scale, so the local scale is reset to one
            // after reparenting.
            clone.transform.localScale = Vector3.one;
            string zero;
            if(i < 10)
            {
                zero = "0" + i;
            }
            else
            {
                zero = i + string.Empty;
            }
            clone.gameObject.name = zero;
            labels.Add(clone.GetComponent<SelectControl>());
            labels[i].index = i;
        }
    }

    public void Delete()
    {
        // Indexes 1 to 65 assume labels still holds Create's order, with the template at 0 left in
        // place.
        for(int i = 1; i < 66; i++)
        {
            DestroyImmediate(labels[i].gameObject);
        }
        labels.Clear();
    }
	
	public void Setting () 
	{
        
	}
}
