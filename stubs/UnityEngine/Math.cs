// A stand-in for the Unity engine, which can't be had here: vectors and rotations.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2( float x, float y ) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2( 0, 0 );
        public static implicit operator Vector2( Vector3 v ) => new Vector2( v.x, v.y );
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
        public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
        public static Vector3 operator *( Vector3 a, float d ) => new Vector3( a.x * d, a.y * d, a.z * d );
        public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) => a + ( b - a ) * System.Math.Clamp( t, 0, 1 );
        public static float Distance( Vector3 a, Vector3 b ) => (float)System.Math.Sqrt( ( a.x - b.x ) * ( a.x - b.x ) + ( a.y - b.y ) * ( a.y - b.y ) + ( a.z - b.z ) * ( a.z - b.z ) );
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>
    /// Only Euler angles are kept here; Unity's Quaternion holds four components and derives
    /// eulerAngles from them.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
    }
}
