/*
 * Thin wrapper over a TravelBookStorage. Content state reads default to Locked, photo records are
 * keyed by content name, and GetAvailablePhotos lazily yields stored photos whose state is past
 * Locked.
 */
using System;
using System.Collections.Generic;

namespace TravelBook
{
    [Serializable]
    public class TravelBookServer
    {
        private TravelBookStorage _storage;

        public TravelBookServer(TravelBookStorage storage)
        {
            _storage = storage;
        }

        public ContentState GetContentState(ContentName name)
        {
            ContentState result;
            // A missing state is written back as Locked, so even a read adds an entry to the saved
            // storage.
            if (!_storage.contentStates.TryGetValue(name, out result))
            {
                result = ContentState.Locked;
                _storage.contentStates[name] = result;
            }
            return result;
        }

        public void SetContentState(ContentName name, ContentState state)
        {
            _storage.contentStates[name] = state;
        }

        public bool TryGetPhoto(ContentName name, out TravelBookInternal.TravelBookPhotoData photo)
        {
            // Names that are not photos return false with a default record, without touching
            // storage.
            ContentType contentType = TravelBookHelper.GetContentType(name);
            if (ContentType.Photo != contentType)
            {
                photo = default(TravelBookInternal.TravelBookPhotoData);
                return false;
            }

            return _storage.photos.TryGetValue(name, out photo);
        }

        public void SetPhoto(TravelBookInternal.TravelBookPhotoData photo)
        {
            _storage.photos[photo.contentName] = photo;
        }

        public IEnumerable<TravelBookInternal.TravelBookPhotoData> GetAvailablePhotos()
        {
            // State lookups here can add Locked entries to contentStates, which is a separate
            // dictionary from the one being enumerated.
            foreach (TravelBookInternal.TravelBookPhotoData photo in _storage.photos.Values)
            {
                ContentState state = GetContentState(photo.contentName);
                if (ContentState.Locked != state)
                {
                    yield return photo;
                }
            }
            yield break;
        }
    }
}
