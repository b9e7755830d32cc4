/*
 * Serializable holder of one value per direction (left, right, down, up), with Clear resetting all
 * four to their type default.
 */
using UnityEngine;

public class Routable<T> : IRoutable<T>
{
    [SerializeField]
    private T m_Left = default(T);
    [SerializeField]
    private T m_Right = default(T);
    [SerializeField]
    private T m_Down = default(T);
    [SerializeField]
    private T m_Up = default(T);

    public T left { get { return m_Left; } set { m_Left = value; } }
    public T right { get { return m_Right; } set { m_Right = value; } }
    public T down { get { return m_Down; } set { m_Down = value; } }
    public T up { get { return m_Up; } set { m_Up = value; } }

    /// <summary>
    /// After Clear, reference-type slots are null and numeric ones zero.
    /// </summary>
    public virtual void Clear()
    {
        m_Left = default(T);
        m_Right = default(T);
        m_Down = default(T);
        m_Up = default(T);
    }
}
