/*
 * Converts between 3D positions and XZ-plane coordinates: x and z map to a 2D x and y, and back
 * again with a given height.
 */
using UnityEngine;
using UnityEngine.AI;

public class VectorHelper
{
    private static Vector2 cachedVec2 = Vector2.zero;
    private static Vector3 cachedVec3 = Vector3.zero;

    public static Vector2 ToVector2(Vector3 _vec3)
    {
        cachedVec2.x = _vec3.x;
        cachedVec2.y = _vec3.z;
        return cachedVec2;
    }

    public static Vector3 ToVector3(Vector2 _vec2, float _y)
    {
        cachedVec3.x = _vec2.x;
        cachedVec3.y = _y;
        cachedVec3.z = _vec2.y;
        return cachedVec3;
    }
}
