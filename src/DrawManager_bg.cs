/*
 * Builds a star field under this object from a CSV text asset. DrawStar reads each row's right
 * ascension, declination, magnitude and B-V colour index, places a clone of go on a sphere of
 * radius rDistance, sizes it by magnitude, gives it one of the shared colour materials and turns
 * it toward the origin. DeleteStar removes those clones. Reading stops at the first row dimmer
 * than mSize, so the file must be sorted by increasing magnitude. Fields such as line, str, fRA,
 * fDec and pos are scratch values overwritten for each row.
 */
using UnityEngine;
using System.IO;

public class DrawManager_bg : MonoBehaviour {

    /// <summary>
    /// Radius of the sphere that every star is placed on.
    /// </summary>
    public float rDistance = 1000;  //거리
    /// <summary>
    /// Magnitude cutoff: higher magnitude means dimmer, and rows above this value end the read.
    /// </summary>
    public float mSize = 7.5f;  //밝기

    Vector3 RA, Dec;
    Vector3 pos;    //위치
    float fRA, fDec;    //위치
    public GameObject go;

    StreamReader reader;    //csv 읽기
    string line; string[] str;  //csv 인식
    public TextAsset textAsset; //csv

    Color c;    //별 색
    float x, y, t, X, Y, Z;

    public Material blue, sky, white, gold, yellow, magenta, red;   //색(B-V값으로 식별)

    /// <summary>
    /// Counts the children once, then repeatedly finds and destroys a child named Star(Clone),
    /// stopping when none is found. DestroyImmediate matters: Destroy defers removal to the end of
    /// the frame, so FindChild would keep returning the same child. Children with other names are
    /// kept.
    /// </summary>
    public void DeleteStar() {
        if (this.gameObject.transform.childCount > 0)
        {
            int count = this.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform child = this.gameObject.transform.FindChild("Star(Clone)");
                if (child == null)
                    break;
                Object.DestroyImmediate(child.gameObject);
            }
        }
    }

    public void DrawStar() {
        // These are shared materials, so the queue values 1 to 7 fix a draw order for each colour
        // band across all stars.
        blue.renderQueue = 1;
        sky.renderQueue = 2;
        white.renderQueue = 3;
        gold.renderQueue = 4;
        yellow.renderQueue = 5;
        magenta.renderQueue = 6;
        red.renderQueue = 7;

        str = new string[15];

        //csv 파일 읽기 (hipparcos.csv)
        TextReader tr = new StringReader(textAsset.text);

        // Skips the header row.
        line = tr.ReadLine();   //첫줄은 무시

        //한줄씩 읽음
        for (int i = 0; i < textAsset.text.Length - 1; i++)
        {
            // The loop bound is the text's character count, not its line count, so in practice the
            // loop ends when ReadLine returns null.
            line = tr.ReadLine();

            if (line == null)
                break;

            // Columns used: 0 to 2 are RA hours, minutes and seconds, 3 to 5 are Dec degrees,
            // minutes and seconds, 8 is magnitude and 9 is B-V.
            str = line.Split(',');  //쉼표 단위로 읽음

            // The first dimmer row ends the whole read, not just that row.
            if (float.Parse(str[8]) > mSize)
                break;

            //밝기 만족시
            if (float.Parse(str[8]) <= mSize)
            {
                // Hours become degrees at 15 per hour, for example 6h 45m 9s gives (6 + 0.75 +
                // 0.0025) × 15 = 101.2875.
                fRA = (float.Parse(str[0]) + float.Parse(str[1]) / 60 + float.Parse(str[2]) / 3600) * 15;   //적경 (시/분/초)
                // The sign is tested on the text, so "-0" degrees still gives a negative result;
                // for example -16, 42, 58 gives -(16 + 0.7 + 0.01611) = -16.7161.
                if (str[3].Contains("-"))
                {
                    fDec = Mathf.Abs(float.Parse(str[3])) + float.Parse(str[4]) / 60 + float.Parse(str[5]) / 3600;
                    fDec *= -1;
                }   //부호가 붙을 시 처리
                else
                {
                    fDec = float.Parse(str[3]) + float.Parse(str[4]) / 60 + float.Parse(str[5]) / 3600;    //적위 (도/분/초)
                }

                // Declination is the latitude and RA the longitude; the sin(Dec) part goes into
                // Unity's up axis y, so Dec +90 lands straight overhead.
                pos = new Vector3(returnX(fDec, fRA), returnZ(fDec), returnY(fDec, fRA));   //적도좌표계 좌표 변환

                GameObject star = Instantiate(go, pos, Quaternion.identity);  //go 오브젝트를 복사
                star.transform.parent = this.gameObject.transform;
                // Brighter stars get bigger: magnitude 0 gives 5 × 25 = 125 and magnitude 7 gives
                // (−4.4 + 5) × 25 = 15. Magnitudes above about 7.95 would give a negative scale.
                float size = (float.Parse(str[8]) * -4.4f / 7 + 5) * 25; //size (임의 조정)
                star.transform.localScale = new Vector3(size, size, size);  //크기 조정
                // Assigning sharedMaterial gives each star the same material asset with no
                // per-star copy, so editing one band's material changes all its stars.
                star.GetComponent<Renderer>().sharedMaterial = ReturnMaterial(float.Parse(str[9])); //색 조정 (Mat 바꿈, material은 복사 처리 됨)
                star.transform.LookAt(Vector3.zero);    //별이 보도록
                // This must run after LookAt, because it reads the angles LookAt set and adds 90
                // degrees about x.
                star.transform.eulerAngles = new Vector3(star.transform.eulerAngles.x + 90, star.transform.eulerAngles.y, star.transform.eulerAngles.z);    //별이 보도록
            }
        }
    }

    //B-V -> Material
    Material ReturnMaterial(float bv)
    {
        // Bands by B-V: up to 0 blue, up to 0.3 sky, up to 0.6 gold, up to 0.9 yellow, up to 1.3
        // magenta, above that red; for example 0.65 gives yellow.
        if (0f >= bv)
            return blue;
        else if (0f < bv && 0.30f >= bv)
            return sky;
        else if (0.30f < bv && 0.6f >= bv)
            return gold;
        else if (0.6 < bv && 0.9f >= bv)
            return yellow;
        else if (0.9f < bv && 1.3f >= bv)
            return magenta;
        else return red;
    }

    //B-V -> Color (Unused)
    Color ReturnColor(float bv)
    {
        t = 4600 * (1 / (0.92f * bv + 1.7f) + 1 / (0.92f * bv + 0.62f));

        if (t >= 1667 && t <= 4000)
            x = (-0.2661239f * Mathf.Pow(10, 9)) / Mathf.Pow(t, 3) + (-0.234358f * Mathf.Pow(10, 6)) / Mathf.Pow(t, 2) + (0.8776956f * Mathf.Pow(10, 3)) / t + 0.179910f;
        else if (t > 4000 && t <= 25000)
            x = (-3.025847f * Mathf.Pow(10, 9)) / Mathf.Pow(t, 3) + (2.1070378f * Mathf.Pow(10, 6)) / Mathf.Pow(t, 2) + (0.2226347f * Mathf.Pow(10, 3)) / t + 0.240390f;

        if (t >= 1667 && t <= 2222)
            y = -1.1063814f * Mathf.Pow(x, 3) - 1.3481102f * Mathf.Pow(x, 2) + 2.1855583f * x - 0.20219684f;
        else if (t > 2222 && t <= 4000)
            y = -0.9549476f * Mathf.Pow(x, 3) - 1.3741859f * Mathf.Pow(x, 2) + 2.09137f * x - 0.16748866f;
        else if (t > 4000 && t <= 25000)
            y = 3.081758f * Mathf.Pow(x, 3) - 5.873387f * Mathf.Pow(x, 2) + 3.7511299f * x - 0.37001482f;

        Y = y == 0 ? 0 : 1;
        X = y == 0 ? 0 : x * Y / y;
        Z = y == 0 ? 0 : (1 - x - y) * Y / y;

        float r = 0.41847f * X - 0.15866f * Y - 0.082835f * Z;
        float g = -0.091169f * X + 0.25243f * Y + 0.015708f * Z;
        float b = 0.0009209f * X - 0.0025498f * Y + 0.1786f * Z;

        float[] temp = { r, g, b };
        float bigger = 1 / Mathf.Max(temp);

        c = new Color(r * bigger, g * bigger, b * bigger);

        return c;
    }

    //적도좌표계 좌표 변환 (구면상에서의 위치 결정)
    Vector3 returnPos(float x, float y)
    {
        return new Vector3(rDistance * Mathf.Cos(returnRadian(x)), rDistance * Mathf.Cos(returnRadian(x)) * Mathf.Cos(returnRadian(y)), rDistance * Mathf.Sin(returnRadian(x)) * Mathf.Sin(returnRadian(y)));
    }

    float returnZ(float x)
    {
        // Gives the vertical part r·sin(Dec), which is 0 on the celestial equator and rDistance at
        // +90.
        return rDistance * Mathf.Sin(returnRadian(x));
    }

    float returnX(float x, float y)
    {
        // Horizontal part r·cos(Dec)·cos(RA); with returnY it spreads the cos(Dec) radius around
        // the circle.
        return rDistance * Mathf.Cos(returnRadian(x)) * Mathf.Cos(returnRadian(y));
    }

    float returnY(float x, float y)
    {
        return rDistance * Mathf.Cos(returnRadian(x)) * Mathf.Sin(returnRadian(y));
    }

    //Return radian
    float returnRadian(float deg)
    {
        // Every angle from the CSV is in degrees, so each trig call goes through this conversion.
        return deg * Mathf.Deg2Rad;
    }
}
