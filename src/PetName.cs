using System;
using UnityEngine;
using BitStrap;

/// <summary>
/// COUNT has value 7, counting Random along with the six pets.
/// </summary>
public enum PetName
{
    Owl,
    Ferret,
    Fox,
    Goat,
    Robot,
    Сhameleon,   
    Random,
    COUNT,
    NONE,
}
