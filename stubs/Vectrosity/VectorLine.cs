// Stand-in for the Vectrosity line-drawing library: a small working replacement that keeps each line's
// points, colours and drawing state, and makes the canvas objects the game's scripts look up by name.
// Nothing is rendered.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete
    }

    public class VectorLine
    {
        public string name;
        public List<Vector3> points3;
        public bool active = true;
        public float lineWidth;
        public float textureScale;
        public Transform drawTransform;
        public Material material;
        public LineType lineType;
        readonly List<Color> colors = new List<Color>();
        Color lineColor = Color.white;

        public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType)
        {
            this.name = name;
            points3 = new List<Vector3>(points);
            this.material = material;
            lineWidth = width;
            this.lineType = lineType;
        }

        /// <summary>The canvas of the lines drawn on screen, an object named "VectorCanvas".</summary>
        public static Canvas canvas
        {
            get { return FindCanvas("VectorCanvas"); }
        }

        static Canvas FindCanvas(string objectName)
        {
            foreach (Canvas c in UnityEngine.Object.FindObjectsOfType<Canvas>())
            {
                if (c.name == objectName)
                {
                    return c;
                }
            }
            return new GameObject(objectName).AddComponent<Canvas>();
        }

        public static void SetCanvasCamera(Camera camera)
        {
            canvas.worldCamera = camera;
        }

        /// <summary>The whole line's colour; setting it colours every segment.</summary>
        public Color color
        {
            get { return lineColor; }
            set
            {
                lineColor = value;
                colors.Clear();
            }
        }

        public void SetColor(Color newColor)
        {
            color = newColor;
        }

        public void SetColor(Color newColor, int index)
        {
            while (colors.Count <= index)
            {
                colors.Add(lineColor);
            }
            colors[index] = newColor;
        }

        public Color GetColor(int index)
        {
            return index < colors.Count ? colors[index] : lineColor;
        }

        public void Draw()
        {
            FindCanvas("VectorCanvas");
        }

        public void Draw3D()
        {
            FindCanvas("VectorCanvas3D");
        }

        public void Draw3DAuto()
        {
            Draw3D();
        }

        public void StopDrawing3DAuto()
        {
        }

        /// <summary>Fills the line's points with a closed circle around origin in the plane normal to up.</summary>
        public void MakeCircle(Vector3 origin, Vector3 up, float radius)
        {
            Vector3 normal = up.normalized;
            Vector3 u = Vector3.Cross(normal, Math.Abs(normal.y) < 0.99f ? Vector3.up : Vector3.right).normalized;
            Vector3 v = Vector3.Cross(normal, u);
            int count = points3.Count;
            for (int i = 0; i < count; i++)
            {
                float angle = 2f * Mathf.PI * i / Math.Max(1, count - 1);
                points3[i] = origin + (u * Mathf.Cos(angle) + v * Mathf.Sin(angle)) * radius;
            }
        }
    }
}
