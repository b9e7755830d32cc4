/*
 * Serializable lists and entries that pair a reaction aspect with a priority and an activity flag.
 * The holder list can report its lowest and highest priority and can reorder itself so the highest
 * priority comes first. BaseReactionAspect reads isActive and priority from its holder.
 */
using System;
using System.Linq;
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions
{
    [Serializable]
    public class ReactionAspectList : CustomPropertyList<BaseReactionAspect>
    {}

    [Serializable]
    public class ReactionAspectHolderList : CustomPropertyList<ReactionAspectHolder>
    {
        public int minPriority
        {
            get
            {
                var count = _list.Count;
                // An empty list returns 0 rather than the Int32.MaxValue seed.
                if (count > 0)
                {
                    int min = Int32.MaxValue;
                    for (int i = 0; i < count; i++)
                    {
                        var p = _list[i].priority;
                        if (min > p)
                        { min = p; }
                    }
                    return min;
                }
                else
                {
                    return 0;
                }
            }
        }
        public int maxPriority
        {
            get
            {
                var count = _list.Count;
                if (count > 0)
                {
                    int max = Int32.MinValue;
                    for (int i = 0; i < count; i++)
                    {
                        var p = _list[i].priority;
                        if (max < p)
                        { max = p; }
                    }
                    return max;
                }
                else
                {
                    return 0;
                }
            }
        }

        public void SortByPriority()
        {
            // OrderByDescending is a stable sort, so holders with equal priority keep their
            // earlier relative order, and the list is replaced by a new one.
            _list = _list
                    .OrderByDescending(pair => pair.priority)
                    .ToList();
        }
    }

    [Serializable]
    public class ReactionAspectHolder
    {
        /// <summary>
        /// These strings match the field names below and have to change if those fields are
        /// renamed.
        /// </summary>
        public const string kAspectPropName = "aspect";
        public const string kIsActivePropName = "isActive";
        public const string kPriorityPropName = "priority";

        public int priority;
        public BaseReactionAspect aspect;

        public bool isActive = true;
    }
}
