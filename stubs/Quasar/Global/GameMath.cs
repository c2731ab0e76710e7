// Stand-in for the engine's math helpers (Quasar.Global.GameMath): easing, interpolation, random values, colours and number text.
using System;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace Quasar.Global
{
    public static class GameMath
    {
        /// <summary>System.Random plus float draws. Fixed seed, so headless runs repeat.</summary>
        public class RandomGenerator : System.Random
        {
            public RandomGenerator(int seed) : base(seed) { }
            public float NextFloat() { return (float)NextDouble(); }
            public float NextFloat(float min, float max) { return min + (max - min) * (float)NextDouble(); }
        }

        public static RandomGenerator Random { get; } = new RandomGenerator(1);

        /// <summary>Per-call easing: keeps factor of the distance to target (0.95 moves 5% of the way).</summary>
        public static float Damping(float current, float target, float factor)
        {
            return target + (current - target) * factor;
        }

        /// <summary>Time-based easing: keeps factor of the distance to target per second elapsed.</summary>
        public static float Damping(float current, float target, float factor, float elapsedSeconds)
        {
            return target + (current - target) * (float)Math.Pow(factor, elapsedSeconds);
        }

        public static float Interpolate(float from, float to, float amount) { return from + (to - from) * amount; }

        public static float Clamp(float min, float max, float value) { return Math.Max(min, Math.Min(max, value)); }

        /// <summary>True for a vector of (near) zero length.</summary>
        public static bool ZeroLength(Vector2 v) { return v.LengthSquared() < 1e-6f; }

        public static Vector2 RandomVector2(float min, float max)
        {
            return new Vector2(Random.NextFloat(min, max), Random.NextFloat(min, max));
        }

        public static Vector3 RandomVector3(float min, float max)
        {
            return new Vector3(Random.NextFloat(min, max), Random.NextFloat(min, max), Random.NextFloat(min, max));
        }

        /// <summary>0–255 channels to a 0–1 colour vector.</summary>
        public static Vector3 RGBToVector(int r, int g, int b) { return new Vector3(r, g, b) / 255f; }

        /// <summary>Hue, saturation and value, each 0–1, to an RGB colour vector.</summary>
        public static Vector3 HSVtoRGB(Vector3 hsv)
        {
            float h = (hsv.X - (float)Math.Floor(hsv.X)) * 6f, s = hsv.Y, v = hsv.Z;
            int i = (int)h % 6;
            float f = h - (float)Math.Floor(h);
            float p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
            switch (i)
            {
                case 0: return new Vector3(v, t, p);
                case 1: return new Vector3(q, v, p);
                case 2: return new Vector3(p, v, t);
                case 3: return new Vector3(p, q, v);
                case 4: return new Vector3(t, p, v);
                default: return new Vector3(v, p, q);
            }
        }

        public static uint ParseUInt(string text) { return uint.Parse(text, CultureInfo.InvariantCulture); }

        public static string IntToString(int value) { return value.ToString(CultureInfo.InvariantCulture); }
        public static string IntToString(int value, string format) { return value.ToString(format, CultureInfo.InvariantCulture); }
        public static string UIntToString(this uint value) { return value.ToString(CultureInfo.InvariantCulture); }
        public static string UIntToString(this uint value, string format) { return value.ToString(format, CultureInfo.InvariantCulture); }
        public static string LongToString(this long value, string format) { return value.ToString(format, CultureInfo.InvariantCulture); }

        /// <summary>The English ordinal suffix only ("st", "nd", "rd", "th"; 11–13 give "th"); upper case on request.</summary>
        public static string OrdinalFor(int number, bool upperCase = false)
        {
            int n = Math.Abs(number);
            string suffix = "th";
            if (n % 100 < 11 || n % 100 > 13)
            {
                switch (n % 10)
                {
                    case 1: suffix = "st"; break;
                    case 2: suffix = "nd"; break;
                    case 3: suffix = "rd"; break;
                }
            }
            return upperCase ? suffix.ToUpperInvariant() : suffix;
        }
    }
}
