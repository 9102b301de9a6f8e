/*
 * Drives a map view. A press held over 0.1 s on the map quad turns the hit texture point into two
 * angles for GeoPanelControl, and holding the button drags the map sprite while control.isEnlarge
 * is true. Start sizes the sprite from a reference resolution chosen by the screen's aspect ratio,
 * and dragging keeps the sprite within a quarter of that size from center. The press position and
 * time are kept between frames for both paths.
 */
using UnityEngine;

public class MapCameraControl : MonoBehaviour
{

    public GeoPanelControl control;
    float dragSpeed = 1;
    Camera cam;

    public GameObject sprite;
    float width;

    float height;
    float unitPixels;
    Texture2D tex;

    float xPixel;
    float yPixel;

    float ScreenWidth;
    float ScreenHeight;

    bool b;

    Vector3 dragOrigin;

    Vector3 move;

    float t0;
    Vector3 inputP;
    // Use this for initialization
    void Awake()
    {
        Application.targetFrameRate = 60;
    }
    /// <summary>
    /// Divides the screen size by its greatest common divisor to get the aspect ratio: 1920x1080
    /// has divisor 120, giving 16:9 and a 1280x720 reference size. Ratios not listed use the real
    /// pixel size. The sprite is scaled to this size, and the drag bounds use it too.
    /// </summary>
    void Start()
    {
        cam = GetComponent<Camera>();
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;
        unitPixels = 100;

        int Width = Screen.width;
        int Height = Screen.height;
        int gdc_ = gdc(Width, Height);
        int ws = Width / gdc_;
        int hs = Height / gdc_;

        if (ws == 16 && hs == 9)
        {
            ScreenWidth = 1280;
            ScreenHeight = 720;
        }
        else if (ws == 8 && hs == 5)
        {

            ScreenWidth = 1280;
            ScreenHeight = 800;
        }
        else if (ws == 4 && hs == 3)
        {
            ScreenWidth = 1024;
            ScreenHeight = 768;
        }
        else
        {
            ScreenWidth = Width;
            ScreenHeight = Height;
        }

        sprite.transform.localScale = new Vector3(ScreenWidth, ScreenHeight, 1);
    }

    /// <summary>
    /// Tries every divisor from 1 up to the smaller argument and keeps the largest common one, so
    /// the cost grows with the smaller value; for 8 and 12 it returns 4.
    /// </summary>
    int gdc(int a, int b) //걸플값 알려줌.
    {
        int f, cd, result = 0;
        cd = (a < b) ? a : b;
        for (f = 1; f <= cd; f++)
        {
            if (a % f == 0 && b % f == 0)
            {
                result = f;
            }
        }
        return result;
    }



    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            // The press point and time serve both the click test on release and the drag offset;
            // returning here skips the drag block on this frame.
            dragOrigin = Input.mousePosition;
            t0 = Time.time; //버튼을 누른 시간을 고정시킨다.
            return;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if ((Time.time - t0) > 0.1f) //0.1초 이상 버튼을 누르고 있으면 동작하도록.
            {
                // The ray is cast from where the press started, not from where it was released.
                Ray ray = cam.ScreenPointToRay(dragOrigin);

                inputP = dragOrigin;


                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1000) && hit.collider.name == "Quad")
                {
                    // Presses within the outer tenth of the screen on any side are ignored.
                    if (inputP.x < Screen.width * 0.1f || inputP.x > Screen.width * 0.9f)
                    {
                        print("out point");
                        return;
                    }
                    if (inputP.y < Screen.height * 0.1f || inputP.y > Screen.height * 0.9f)
                    {
                        print("out point");
                        return;
                    }


                    MeshCollider meshCollider = hit.collider as MeshCollider;

                    Vector2 pixelUV = hit.textureCoord;
                    pixelUV.x *= ScreenWidth;
                    pixelUV.y *= ScreenHeight;

                    // ScreenWidth and ScreenHeight cancel out, so only the texture coordinate
                    // counts: v maps to -90..90 and u maps to -180..180. For example, uv (0.75,
                    // 0.5) gives xPixel 0 and yPixel 90.
                    xPixel = ((pixelUV.y / ScreenHeight) - 0.5f) * 180;
                    yPixel = ((pixelUV.x / ScreenWidth) - 0.5f) * 360;

                    control.SettingPostion(xPixel, yPixel);
                }
                else
                {
                    print("nothing");
                }
            }
        }

        if (Input.GetMouseButton(0)) //드래그
        {
            // The offset is measured from the press point, not the last frame. Each frame the
            // sprite moves a tenth of the whole drag in viewport units, and it keeps moving while
            // the pointer is held away from the press point.
            Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - dragOrigin);


            pos = pos / 10;

            // Bounds are a quarter of the reference size either side of center. At a corner,
            // pushing further out snaps the sprite to that corner and stops it. At one edge only
            // the motion along that edge is kept, and inside the bounds both axes move.
            if (sprite.transform.localPosition.x >= ScreenWidth / 4 && pos.x > 0
                && sprite.transform.localPosition.y >= ScreenHeight / 4 && pos.y > 0)
            {
                move = Vector3.zero;
                sprite.transform.localPosition = new Vector2(ScreenWidth / 4, ScreenHeight / 4);
            }
            else if (sprite.transform.localPosition.x >= ScreenWidth / 4 && pos.x > 0
                && sprite.transform.localPosition.y <= -ScreenHeight / 4 && pos.y < 0)
            {
                move = Vector3.zero;
                sprite.transform.localPosition = new Vector2(ScreenWidth / 4, -ScreenHeight / 4);
            }
            else if (sprite.transform.localPosition.x <= -ScreenWidth / 4 && pos.x < 0
                && sprite.transform.localPosition.y >= ScreenHeight / 4 && pos.y > 0)
            {
                move = Vector3.zero;
                sprite.transform.localPosition = new Vector2(-ScreenWidth / 4, ScreenHeight / 4);
            }
            else if (sprite.transform.localPosition.x <= -ScreenWidth / 4 && pos.x < 0
                && sprite.transform.localPosition.y <= -ScreenHeight / 4 && pos.y < 0)
            {
                move = Vector3.zero;
                sprite.transform.localPosition = new Vector2(-ScreenWidth / 4, -ScreenHeight / 4);
            }
            else if (sprite.transform.localPosition.x > ScreenWidth / 4 && pos.x > 0)
            {
                move = new Vector3(0, pos.y, 0);
            }
            else if (sprite.transform.localPosition.x < -ScreenWidth / 4 && pos.x < 0)
            {
                move = new Vector3(0, pos.y, 0);
            }
            else if (sprite.transform.localPosition.y > ScreenHeight / 4 && pos.y > 0)
            {
                move = new Vector3(pos.x, 0, 0);
            }
            else if (sprite.transform.localPosition.y < -ScreenHeight / 4 && pos.y < 0)
            {
                move = new Vector3(pos.x, 0, 0);
            }
            else
            {
                move = new Vector3(pos.x, pos.y, 0);
            }

            // The move is applied only while the panel is enlarged; the bound checks read local
            // position while Translate moves in world space.
            if (control.isEnlarge)
            {
                sprite.transform.Translate(move, Space.World);
            }
        }
    }
}
