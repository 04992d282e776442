// Stand-in for the Unity.Mathematics package (the static class math), written for this project.
#pragma warning disable CS8981
using System;

namespace Unity.Mathematics
{
    public static class math
    {
        public static int abs(int x) => x < 0 ? -x : x;
        public static float abs(float x) => Math.Abs(x);
        public static float2 abs(float2 x) => new float2(Math.Abs(x.x), Math.Abs(x.y));
        public static float3 abs(float3 x) => new float3(Math.Abs(x.x), Math.Abs(x.y), Math.Abs(x.z));

        public static int min(int x, int y) => x < y ? x : y;
        /// <summary>
        /// With y NaN this returns y, whereas the package's min tests float.IsNaN(y) and then
        /// returns x; max below differs in the same way.
        /// </summary>
        public static float min(float x, float y) => x < y ? x : y;
        public static float2 min(float2 x, float2 y) => new float2(min(x.x, y.x), min(x.y, y.y));
        public static float3 min(float3 x, float3 y) => new float3(min(x.x, y.x), min(x.y, y.y), min(x.z, y.z));

        public static int max(int x, int y) => x > y ? x : y;
        public static float max(float x, float y) => x > y ? x : y;
        public static float2 max(float2 x, float2 y) => new float2(max(x.x, y.x), max(x.y, y.y));
        public static float3 max(float3 x, float3 y) => new float3(max(x.x, y.x), max(x.y, y.y), max(x.z, y.z));

        public static int clamp(int x, int a, int b) => max(a, min(b, x));
        public static float clamp(float x, float a, float b) => max(a, min(b, x));
        public static float2 clamp(float2 x, float2 a, float2 b) => max(a, min(b, x));
        public static float3 clamp(float3 x, float3 a, float3 b) => max(a, min(b, x));

        public static float saturate(float x) => clamp(x, 0f, 1f);
        public static float2 saturate(float2 x) => clamp(x, 0f, 1f);
        public static float3 saturate(float3 x) => clamp(x, 0f, 1f);

        public static float lerp(float x, float y, float s) => x + s * (y - x);
        public static float2 lerp(float2 x, float2 y, float s) => x + s * (y - x);
        public static float3 lerp(float3 x, float3 y, float s) => x + s * (y - x);

        public static float unlerp(float a, float b, float x) => (x - a) / (b - a);

        public static float smoothstep(float a, float b, float x)
        {
            float t = saturate((x - a) / (b - a));
            return t * t * (3f - 2f * t);
        }

        public static float sign(float x) => (x > 0f ? 1f : 0f) - (x < 0f ? 1f : 0f);
        public static float2 sign(float2 x) => new float2(sign(x.x), sign(x.y));
        public static float3 sign(float3 x) => new float3(sign(x.x), sign(x.y), sign(x.z));

        public static float sqrt(float x) => (float)Math.Sqrt(x);
        public static float exp(float x) => (float)Math.Exp(x);
        public static float sin(float x) => (float)Math.Sin(x);
        public static float cos(float x) => (float)Math.Cos(x);
        public static float atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float radians(float x) => x * 0.0174532925f;
        public static float degrees(float x) => x * 57.295779513f;
        public static float fmod(float x, float y) => x % y;
        public static float floor(float x) => (float)Math.Floor(x);
        public static float round(float x) => (float)Math.Round(x, MidpointRounding.ToEven);
        public static float frac(float x) => x - floor(x);

        public static float dot(float2 x, float2 y) => x.x * y.x + x.y * y.y;
        public static float dot(float3 x, float3 y) => x.x * y.x + x.y * y.y + x.z * y.z;

        public static float3 cross(float3 x, float3 y)
            => new float3(x.y * y.z - x.z * y.y, x.z * y.x - x.x * y.z, x.x * y.y - x.y * y.x);

        public static float length(float2 x) => (float)Math.Sqrt(dot(x, x));
        public static float length(float3 x) => (float)Math.Sqrt(dot(x, x));
        public static float lengthsq(float2 x) => dot(x, x);
        public static float lengthsq(float3 x) => dot(x, x);
        public static float distance(float2 x, float2 y) => length(y - x);
        public static float distance(float3 x, float3 y) => length(y - x);

        // zero vectors give NaN, as in the package
        public static float2 normalize(float2 x) => (1f / (float)Math.Sqrt(dot(x, x))) * x;
        public static float3 normalize(float3 x) => (1f / (float)Math.Sqrt(dot(x, x))) * x;
        /// <summary>
        /// Squared lengths at or below 1e-20 give zero here, where the package cuts off at the
        /// smallest normal float and also takes an optional default value to return instead.
        /// </summary>
        public static float2 normalizesafe(float2 x) => dot(x, x) > 1e-20f ? normalize(x) : new float2(0, 0);
        public static float3 normalizesafe(float3 x) => dot(x, x) > 1e-20f ? normalize(x) : new float3(0, 0, 0);
    }
}
