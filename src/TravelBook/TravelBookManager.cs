/*
 * Singleton that keeps travel book progress and photo textures in step with the active save slot.
 * A TravelBookServer over the slot's storage holds content states and photo records, and a
 * dictionary caches one rendered Texture2D per content name. State changes are raised through
 * onContentStateChanged. Photos are stored on unlock or prepare and rendered either then or in
 * bulk by UpdateTextures. Save slot events only mark the manager dirty; the next scene load
 * rebuilds the server and re-renders every texture from the slot now active.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

namespace TravelBook
{
    public sealed class TravelBookManager : UnityAutoSingleton<TravelBookManager, UnityAutoSingleton.ImmortalAspect, TravelBookManager.ResourceAspect>
    {
        public delegate void OnContentStateChanged(ContentName name, ContentState prevState, ContentState newState);

        public event OnContentStateChanged onContentStateChanged;

        [SerializeField] private string _photoSampleContainerPath;
        [SerializeField] private TravelBookInternal.TravelBookPhotoRenderWorker _renderer;

        /// <summary>
        /// Set by save slot events and consumed by OnSceneLoaded, which defers the rebuild to the
        /// next scene load.
        /// </summary>
        private bool _isDirty;

        private TravelBookServer _server;
        private Dictionary<ContentName, Texture2D> _textures;

        /// <summary>
        /// The static events on other managers hold delegates to this instance, so the handlers are
        /// removed here to stop calls after destruction.
        /// </summary>
        protected override void OnDestroyInternal()
        {
            Unsubscribe();
        }

        protected override void InitInternal()
		{
			// Order matters: UpdateTextures needs the server, the initialized renderer and the
			// dictionary, so all three are set up first and event handlers are attached last.
			CreateServer();
            InitRenderer();
            CreateTextureDictionary();
			UpdateTextures();

			Subscribe();
		}

        private void CreateServer()
        {
            TravelBookStorage storage = SaveManager.I.activeSlot.travelBookStorage;
            _server = new TravelBookServer(storage);
        }

        private void InitRenderer()
        {
            _renderer.Init();
        }

        private void CreateTextureDictionary()
        {
            _textures = new Dictionary<ContentName, Texture2D>(Comparers.TravelBookContentNameComparer);
        }

        private void ClearTextures()
        {
            // Each cached texture is destroyed before clearing, since dropping the dictionary
            // entries alone would leave the Texture2D objects alive.
            if (_textures.Count == 0)
            {
                return;
            }

            foreach (Texture2D texture in _textures.Values)
            {
                Destroy(texture);
            }
            _textures.Clear();
        }

        /// <summary>
        /// Renders only photos whose state is past Locked and that have no cached texture, so
        /// repeated calls leave existing textures untouched. Resources.UnloadUnusedAssets is
        /// deferred through CoroutineUtility.InvokeNextFrame, so assets no longer referenced, such
        /// as the loaded container, can then be freed.
        /// </summary>
        public void UpdateTextures()
        {
            TravelBookInternal.TravelBookPhotoSampleContainer container = LoadContainer();

            IEnumerable<TravelBookInternal.TravelBookPhotoData> photos = _server.GetAvailablePhotos();
            foreach (TravelBookInternal.TravelBookPhotoData photo in photos)
            {
                ContentName contentName = photo.contentName;
                if (!_textures.ContainsKey(contentName))
                {
                    Texture2D texture = _renderer.Render(photo, container);
                    _textures[contentName] = texture;
                }
            }

            CoroutineUtility.InvokeNextFrame(this, () =>
            {
                Resources.UnloadUnusedAssets();
            });
        }

        /// <summary>
        /// Always renders and overwrites the cached entry for this content, unlike UpdateTextures,
        /// which skips names already cached.
        /// </summary>
        private void UpdateTexture(TravelBookInternal.TravelBookPhotoData photo)
        {
            TravelBookInternal.TravelBookPhotoSampleContainer container = LoadContainer();
            Texture2D texture = _renderer.Render(photo, container);
            _textures[photo.contentName] = texture;

            CoroutineUtility.InvokeNextFrame(this, () =>
            {
                Resources.UnloadUnusedAssets();
            });
        }

        private TravelBookInternal.TravelBookPhotoSampleContainer LoadContainer()
        {
            return Resources.Load<TravelBookInternal.TravelBookPhotoSampleContainer>(_photoSampleContainerPath);
        }

        public Texture2D GetTexture(ContentName name)
        {
            Texture2D result;
            _textures.TryGetValue(name, out result);
            return result;
        }

        /// <summary>
        /// Accepts photo contents only and skips ones already Posted, then captures the current
        /// game state as the photo. Unlike the overload below, a photo that is already Unlocked
        /// still reaches UnlockPhotoInternal.
        /// </summary>
        public void UnlockPhoto(ContentName name, bool render = false)
        {
            ContentType type = TravelBookHelper.GetContentType(name);
            if (ContentType.Photo != type)
            {
                return;
            }

            ContentState state = _server.GetContentState(name);
            if (ContentState.Posted == state)
            {
                return;
            }

            TravelBookInternal.TravelBookPhotoData photo = TravelBookHelper.CapturePhoto(name);

            UnlockPhotoInternal(photo, render);
        }

        /// <summary>
        /// Runs only while the content is Locked, and uses the caller's photo data instead of a
        /// fresh capture.
        /// </summary>
        public void UnlockPhoto(TravelBookInternal.TravelBookPhotoData photo, bool render = false)
        {
            ContentName name = photo.contentName;
            ContentState state = _server.GetContentState(name);
            if (ContentState.Locked != state)
            {
                return;
            }

            UnlockPhotoInternal(photo, render);
        }

        /// <summary>
        /// Stores and renders a photo without changing its state, so it stays Locked and
        /// GetAvailablePhotos skips it. GetTexture already returns it, though, and a later unlock
        /// finds the texture and only sets Unlocked. Work is skipped when a live texture exists and
        /// the stored record equals photo by ==; Unity's object comparison makes the null check
        /// also catch destroyed textures.
        /// </summary>
        public void PreparePhoto(TravelBookInternal.TravelBookPhotoData photo)
        {
            ContentName photoContentName = photo.contentName;
            ContentState photoContentState = _server.GetContentState(photoContentName);
            if (ContentState.Locked != photoContentState)
            {
                return;
            }

            Texture2D existingTexture;
            TravelBookInternal.TravelBookPhotoData existingPhoto;
            bool isPhotoUpToDate = _textures.TryGetValue(photoContentName, out existingTexture) && null != existingTexture &&
                                   _server.TryGetPhoto(photoContentName, out existingPhoto) && existingPhoto == photo;
            if (isPhotoUpToDate)
            {
                return;
            }

            _server.SetPhoto(photo);
            UpdateTexture(photo);
        }

        public ContentState GetContentState(ContentName name)
        {
            return _server.GetContentState(name);
        }

        public void SetContentState(ContentName name, ContentState state)
        {
            ContentState contentState = _server.GetContentState(name);
            // States only advance in enum order. A request equal to or below the stored state is
            // ignored and raises no event, so repeated unlocks fire onContentStateChanged once.
            if (contentState >= state)
            {
                return;
            }

            _server.SetContentState(name, state);
            onContentStateChanged?.Invoke(name, contentState, state);
        }

        public bool IsPostcardPosted(BiomeName biomeName)
        {
            ContentName contentName = TravelBookHelper.GetPostcardName(biomeName);
            ContentState state = GetContentState(contentName);
            return ContentState.Posted == state;
        }

        private void UnlockPhotoInternal(TravelBookInternal.TravelBookPhotoData photo, bool render)
        {
            ContentName contentName = photo.contentName;

            TravelBookInternal.TravelBookPhotoData existingPhoto;
            existingPhoto = default(TravelBookInternal.TravelBookPhotoData);
            bool isTextureExists = _textures.ContainsKey(contentName);
            // Without a cached texture, the stored photo wins when the new one is not better than
            // it. With a cached texture, the new photo is never stored. In both cases the content
            // still becomes Unlocked.
            bool hasNewPhotoWorseQuality = !isTextureExists && _server.TryGetPhoto(contentName, out existingPhoto) && !photo.IsBetterThan(existingPhoto);
            if (isTextureExists || hasNewPhotoWorseQuality)
            {
                SetContentState(contentName, ContentState.Unlocked);
                return;
            }

            _server.SetPhoto(photo);

			// Without render, the texture comes later from UpdateTextures, which picks the photo
			// up once its state is Unlocked.
			if (render)
			{
				UpdateTexture(photo);
			}

			SetContentState(contentName, ContentState.Unlocked);
        }

		private void OnPostcardAdded(BiomeName biomeName)
        {
            ContentName contentName = TravelBookHelper.GetPostcardName(biomeName);
            SetContentState(contentName, ContentState.Unlocked);
        }

        private void OnSaveSlotChanged()
        {
            _isDirty = true;
        }

        private void OnSaveSlotCleared(int _)
        {
            _isDirty = true;
        }

        private void OnSaveSlotCreated(int _)
        {
            _isDirty = true;
        }

        /// <summary>
        /// The server is recreated so it reads the storage of whichever slot is now active; then
        /// all textures are dropped and rendered again.
        /// </summary>
        private void OnSceneLoaded(SceneName _)
        {
            if (!_isDirty)
            {
                return;
            }
            _isDirty = false;

            CreateServer();

            ClearTextures();
            UpdateTextures();
        }

        private void Subscribe()
        {
            PostcardManager.onPostcardAdded += OnPostcardAdded;
            SaveManager.onSaveSlotChanged += OnSaveSlotChanged;
            SaveManager.onSaveSlotCleared += OnSaveSlotCleared;
            SaveManager.onSaveSlotCreated += OnSaveSlotCreated;
            SceneLoadManager.onSceneLoaded += OnSceneLoaded;
        }

        private void Unsubscribe()
        {
            PostcardManager.onPostcardAdded -= OnPostcardAdded;
            SaveManager.onSaveSlotChanged -= OnSaveSlotChanged;
            SaveManager.onSaveSlotCleared -= OnSaveSlotCleared;
            SaveManager.onSaveSlotCreated -= OnSaveSlotCreated;
            SceneLoadManager.onSceneLoaded -= OnSceneLoaded;
        }

        public class ResourceAspect : UnityAutoSingleton.IResourceAspect
        {
            public string path => "Prefabs/Managers/TravelBookManager";
        }
    }
}
