// Stand-in for Unity's Color (engine not available here).
using System;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);

        public static Color Lerp(Color a, Color b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
        public static Color LerpUnclamped(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        public static Color operator -(Color p, Color q) => new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
        public static Color operator *(Color p, float d) => new Color(p.r * d, p.g * d, p.b * d, p.a * d);

        /// <summary>
        /// Here each channel may differ by less than 1e-5. Unity instead tests the squared length
        /// of the four-channel difference against 1e-5 squared.
        /// </summary>
        public static bool operator ==(Color p, Color q) => Math.Abs(p.r - q.r) < 1e-5f && Math.Abs(p.g - q.g) < 1e-5f && Math.Abs(p.b - q.b) < 1e-5f && Math.Abs(p.a - q.a) < 1e-5f;
        public static bool operator !=(Color p, Color q) => !(p == q);

        public override bool Equals(object o) => o is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }
}
