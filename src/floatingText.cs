/*
 * Keeps a UILabel over a 3D target. Each LateUpdate projects the target position, plus the
 * posx/posy/posz offset, into viewport coordinates, then maps that point into the GUI camera's
 * world space. TextColor and Text read and write the label directly.
 */
using UnityEngine;

public class floatingText : MonoBehaviour {
    private UILabel _lbl;
    public GameObject target;
    public Camera worldCamera;
    public Camera guiCamera;
    public float posx;
    public float posy;
    public float posz;
    // Use this for initialization
    void Awake()
    {
        _lbl = GetComponent<UILabel>();
    }
    public Color TextColor
    {
        get { return _lbl.color; }
        set { _lbl.color = value; }
    }

    public string Text
    {
        get { return _lbl.text; }
        set { _lbl.text = value; }
    }
    // Update is called once per frame
    void LateUpdate()
    {
        // The cameras are looked up from the layers every frame, so any values assigned to these
        // public fields are overwritten.
        worldCamera = NGUITools.FindCameraForLayer(target.layer);
        guiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

        Vector3 v = worldCamera.WorldToViewportPoint(target.transform.position + new Vector3(posx, posy, posz));
        v = guiCamera.ViewportToWorldPoint(v);
        transform.position = v;
    }
}
