/*
 * Two player identifiers, Chu and Bro, valued zero and one.
 */
using UnityEngine;

public enum PlayerName
{
    Chu,
    Bro,
}
