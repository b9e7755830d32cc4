/*
 * Serializable StableEnum wrappers for ContentName and NPCName; each implicit conversion builds a
 * new wrapper holding the value, so raw enum values can be assigned directly.
 */
using System;

namespace TravelBook
{
    [Serializable]
    public class ContentNameStableEnum : StableEnum<ContentName>
    {
        public static implicit operator ContentNameStableEnum(ContentName value)
        {
            return new ContentNameStableEnum { _value = value };
        }
    }

    [Serializable]
    public class NPCNameStableEnum : StableEnum<NPCName>
    {
        public static implicit operator NPCNameStableEnum(NPCName value)
        {
            return new NPCNameStableEnum { _value = value };
        }
    }
}
