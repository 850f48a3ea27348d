using UnityEngine;

/// <summary>
/// Общие вычисления.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Высота y для сортировки спрайтов по глубине z: чем ближе объект к нижнему краю (меньше z), тем выше он и рисуется поверх.
    /// </summary>
    public static float SortSprite(float z)
    {
        return -z;
    }

    /// <summary>
    /// Точка квадратичной кривой Безье.
    /// </summary>
    public static Vector3 GetBezier2Point(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        float u = 1f - t;
        return u * u * p0 + 2f * u * t * p1 + t * t * p2;
    }
}
