using System;
using System.Collections.Generic;

/// <summary>
/// Serializable list property; a plain List so callers add, index and count it directly.
/// </summary>
[Serializable]
public class CustomPropertyList<T> : List<T>
{
}
