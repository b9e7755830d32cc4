/*
 * Serializable array holder under a member-less base; CopyFrom swaps in a new array of the
 * source's length holding the same elements, so the two arrays never share storage.
 */
using System;
using UnityEngine;

public abstract class CustomPropertyList
{

}

public class CustomPropertyArray<T> : CustomPropertyList
{
    [SerializeField] protected T[] _list = new T[0];

    public T[] list => _list;

    public void CopyFrom(CustomPropertyArray<T> other)
    {
        var otherArr = other.list;
        var len = otherArr.Length;

        _list = new T[len];
        otherArr.CopyTo(_list, 0);
    }

    public void CopyFrom(T[] other)
    {
        var len = other.Length;

        _list = new T[len];
        other.CopyTo(_list, 0);
    }
}
