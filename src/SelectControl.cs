/*
 * Handles a click on one row of the continent, nation or city list. The list is chosen from the
 * name of parent, or from the row's grandparent when parent is unset, testing Continent before
 * Nation and City. Continent rows pass their object name on, and nation rows pass their label
 * text.
 */
using UnityEngine;

public class SelectControl : MonoBehaviour {
    public CityInfo dm;
    public SelectLabelControl continentList, nationList, cityList;
    public GeoPanelControl control;
    public UILabel label;
    public UISprite bgSprite;
    public int index = 0;
    private string parentName;
    public GameObject parent;

	void Start () {
        label = GetComponent<UILabel>();
        if (parent == null)
        {
            parentName = transform.parent.parent.gameObject.name;
        }
        else
        {
            parentName = parent.name;
        }
	}
	
	public void Select () {
        if (parentName.Contains("Continent"))
        {
            continentList.Change(index);
            nationList.SetName(gameObject.name);
            nationList.UpdateNationList();
        }
        else if (parentName.Contains("Nation"))
        {
            nationList.Change(index);
            cityList.SetName(label.text);
            cityList.UpdateCityList();
        }
        else if (parentName.Contains("City"))
        {
            cityList.Change(index);
            // nationList's selectName still holds the continent chosen earlier, and
            // GetLatiLongValue matches on that name.
            nationList.GetLatiLongValue(label.text);
            nationList.control.CloseCityPanel();
        }
	}
}
