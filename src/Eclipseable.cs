/*
 * Contract for components that fade or tint something of type T, with abort, show, hide and speed
 * boost controls.
 */
using UnityEngine;

public abstract class Eclipseable<T> : MonoBehaviour where T : IEclipse
{
    public abstract void Abort();
    public abstract T From(float fromAlpha);
    public abstract T To(float toAlpha);
    public abstract T Paint(Color color);
    public abstract void Show();
    public abstract void Hide();
    public abstract void Boost(float speed, float duration = 0f);
}
