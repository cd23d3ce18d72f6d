// Stand-in for Unity.Mathematics float3 and math as the scripts call them.
#pragma warning disable CS8981 // Unity.Mathematics names its types in lower case.
namespace Unity.Mathematics
{
    public struct float3
    {
        public float x;
        public float y;
        public float z;

        public float3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static readonly float3 zero;
    }

    public static class math
    {
        public static float3 float3(float x, float y, float z)
        {
            return new float3(x, y, z);
        }

        public static int min(int x, int y)
        {
            return x < y ? x : y;
        }
    }
}
