/*
 * Serializable save data for the travel book: one dictionary of photo records and one of content
 * states, both keyed by ContentName.
 */
using System;
using System.Collections.Generic;
using TravelBookInternal;
using UnityEngine;

namespace TravelBook
{
    [Serializable]
    public class TravelBookStorage
    {
        public TravelBookStorage.Photos photos;
        public TravelBookStorage.ContentStates contentStates;

        [Serializable]
        public class Photos : SerializableDictionary<ContentName, TravelBookPhotoData, Photos.Pair>
        {
            public Photos(IEqualityComparer<ContentName> comparer) : base(comparer) { }

            [Serializable]
            public class Pair : BasePair { }
        }

        [Serializable]
        public class ContentStates : SerializableDictionary<ContentName, ContentState, ContentStates.Pair>
        {
            public ContentStates(IEqualityComparer<ContentName> comparer) : base(comparer) { }

            [Serializable]
            public class Pair : BasePair { }
        }

        /// <summary>
        /// Both dictionaries use Comparers.TravelBookContentNameComparer, the same comparer
        /// TravelBookManager gives its texture cache, so keys compare the same way across all
        /// three.
        /// </summary>
        public TravelBookStorage()
        {
            photos = new Photos(Comparers.TravelBookContentNameComparer);
            contentStates = new ContentStates(Comparers.TravelBookContentNameComparer);
        }
    }
}
