// Stand-in for the InkPainter asset: painting on the GPU is a renderer's work and is not rebuilt. A canvas keeps
// each paint for a host to read; the texture effects do nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Es.InkPainter
{
    public class Brush
    {
        public Color Color;
        public Texture BrushTexture;
        public float Scale;
        public float RotateAngle;
    }

    public class InkCanvas : MonoBehaviour
    {
        public readonly List<(Vector3 point, Color color, Texture texture)> paints = new();

        public void Paint(Brush brush, Vector3 worldPos) => paints.Add((worldPos, brush.Color, brush.BrushTexture));
    }
}

namespace Es.InkPainter.Effective
{
    public static class GrabArea
    {
        public enum GrabTextureWrapMode
        {
            Clamp,
        }

        public static void Clip(Texture shape, float scale, Texture source, Vector3 uv, float rotation, GrabTextureWrapMode wrapMode, RenderTexture target, bool replaceAlpha)
        {
        }
    }

    public static class ReverseUV
    {
        public static void Vertical(Texture source, RenderTexture target)
        {
        }
    }
}
