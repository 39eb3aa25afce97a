using UnityEngine;

public static class ArrayExtension
{
    /// <summary>
    /// A random element; the array must not be empty.
    /// </summary>
    public static T GetRandom<T>(this T[] array)
    {
        return array[Random.Range(0, array.Length)];
    }
}
