using System.Collections;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Draws the line sun - earth - moon in scene 1 and keeps its points on the bodies while they orbit.
/// </summary>
public class drawLine : MonoBehaviour
{
    public Transform sun;
    public Transform earth;
    public Transform moon;
    public Material lineMaterial;
    public float lineWidth = 3f;
    public Color lineColor = Color.yellow;
    public float fadeDuration = 1f;

    VectorLine line;

    static drawLine _instance;
    public static drawLine instance
    {
        get { return _instance; }
        set { _instance = value; }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Makes the line and fades it in; ends once it is fully shown.
    /// </summary>
    public IEnumerator sunToEarthToMoonLine()
    {
        line = new VectorLine("sunToEarthToMoon", new Vector3[3], lineMaterial, lineWidth, LineType.Continuous);
        sunToEarthToMoonUpdate();

        float t = 0f;
        while (t < 1f)
        {
            t += Time.deltaTime / fadeDuration;
            line.color = Color.Lerp(new Color(lineColor.r, lineColor.g, lineColor.b, 0f), lineColor, t);
            yield return 0;
        }
    }

    /// <summary>
    /// Moves the line's points to where the bodies are now; nothing before the line exists.
    /// </summary>
    public void sunToEarthToMoonUpdate()
    {
        if (line == null)
            return;

        line.points3[0] = sun.position;
        line.points3[1] = earth.position;
        line.points3[2] = moon.position;
        line.Draw3D();
    }
}
