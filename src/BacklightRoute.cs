/*
 * Concrete, serializable Routable of BaseBacklight, so Unity can store route fields.
 */
using System;

[Serializable]
public class BacklightRoute :
    Routable<BaseBacklight>
{ }
