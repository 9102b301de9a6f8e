using UnityEngine;

/// <summary>
/// The observer's location panel: keeps, shows and saves the chosen latitude and longitude, and
/// opens the panel, closes the city list and enlarges the map.
/// </summary>
public class GeoPanelControl : MonoBehaviour
{
    public UIPanel panel;
    public GameObject cityPanel;
    public UILabel positionLabel;
    public Transform map;

    public float latitude;
    public float longitude;
    public bool isEnlarge;

    void Start()
    {
        if (PlayerPrefs.HasKey("latitude") && PlayerPrefs.HasKey("longtitude"))
        {
            latitude = PlayerPrefs.GetFloat("latitude");
            longitude = PlayerPrefs.GetFloat("longtitude");
            positionLabel.text = latitude.ToString("0.00") + ", " + longitude.ToString("0.00");
        }
    }

    public void SettingPostion(float lat, float lng)
    {
        latitude = lat;
        longitude = lng;
        PlayerPrefs.SetFloat("latitude", lat);
        PlayerPrefs.SetFloat("longtitude", lng);
        positionLabel.text = lat.ToString("0.00") + ", " + lng.ToString("0.00");
    }

    public void setActi()
    {
        panel.alpha = 1;
    }

    public void CloseCityPanel()
    {
        cityPanel.SetActive(false);
    }

    /// <summary>
    /// The map's enlarge button: doubles the map, or puts it back at its size and centre.
    /// </summary>
    public void Enlarge()
    {
        isEnlarge = !isEnlarge;
        if (isEnlarge)
        {
            map.localScale *= 2f;
        }
        else
        {
            map.localScale /= 2f;
            map.localPosition = Vector3.zero;
        }
    }
}
