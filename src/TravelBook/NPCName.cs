/*
 * Flag set of NPC names: Mummy is 2, EventSpoloch0 is 4 and EventSpoloch1 is 8, so Mummy and
 * EventSpoloch1 combine to 10.
 */
using System;

namespace TravelBook
{
    [Flags]
    public enum NPCName
    {
        NONE = 0,
        Mummy = 1 << 1,
        EventSpoloch0 = 1 << 2,
        EventSpoloch1 = 1 << 3,
    }
}
