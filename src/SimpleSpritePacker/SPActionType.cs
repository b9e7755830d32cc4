/*
 * Serializable two-value action type: Sprite_Add is 0 and Sprite_Remove is 1.
 */
using System;
using UnityEngine;

namespace SimpleSpritePacker
{
    [Serializable]
    public enum SPActionType
    {
        Sprite_Add,
        Sprite_Remove
    }
}
