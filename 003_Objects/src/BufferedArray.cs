/*
 * Generic value type holding a size and an array of T; its accessors return default, and its
 * methods leave both fields unchanged.
 */
using UnityEngine;

public struct BufferedArray<T>
{
    #region Private Member Fields

    private readonly int size;
    private T[] buffer;

    #endregion

    #region Public Accessors

    public int Size => default;
    public T[] Buffer => default;

    #endregion

    #region Public Methods

    /// <summary>
    /// The constructor ignores _buffer and sets both fields to default.
    /// </summary>
    public BufferedArray(T[] _buffer)
    {
        size = default;
        buffer = default;
    }

    public void ResetBuffer()
    {
        
    }

    public void Crop(int _size)
    {
        
    }

    public void Dispose()
    {
        
    }

    #endregion
}
