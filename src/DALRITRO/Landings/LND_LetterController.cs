/*
 * Displays a letter from a friend. Show sets the note's side and tint, the avatar and the
 * localized text, then activates the object. PlayAnimation fades the avatar in with a sound and,
 * after a further delay, fades the note in and starts typing. StopAnimation cuts that sequence
 * short, leaving both groups visible and the typing completed. Avatars are instantiated once per
 * friend name and cached, and Init runs lazily on the first Show, the only place the cache and
 * typer are initialized.
 */
using Localization;
using DALRITRO.Utilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
    public class LND_LetterController : MonoBehaviour
    {
        [SerializeField] private Transform _avatarRoot = default;
        [SerializeField] private CanvasGroup _avatarCanvasGroup = default;
        [SerializeField] private CanvasGroup _noteCanvasGroup = default;
        [SerializeField] private LND_LetterTyper _typer = default;
        [SerializeField] private Localizable _localizable = default;
        [SerializeField] private Image _noteImage = default;
        [SerializeField] private Sprite _leftNoteSprite = default;
        [SerializeField] private Sprite _rightNoteSprite = default;
        [SerializeField] private RectTransform _rectTransform = default;
        [SerializeField] private AudioSource _avatarAppearSource = default;
        [SerializeField] private float _showAvatarDelay = 0.2f;
        [SerializeField] private float _showLetterDelay = 0.2f;
        private bool _isInited;
        private Coroutine _animationCoroutine;
        private Avatar _currentAvatar;
        private Dictionary<LetterFriendName, Avatar> _avatars;

        public RectTransform rectTransform => _rectTransform;

        private void Init()
        {
            if (_isInited)
            {
                return;
            }
            _isInited = true;
            // The capacity is only an initial size hint, so the cache still grows if more friend
            // names appear.
            _avatars = new Dictionary<LetterFriendName, Avatar>(9, Comparers.LetterFriendNameComparer);
            _typer.Init();
        }

        public void Show(LND_LetterPreset letter)
        {
            Init();
            SetNote(letter.isLeftSide, letter.color);
            SetAvatar(letter);
            SetText(letter.localizationKey);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void PlayAnimation()
        {
            // The handle is kept so StopAnimation can cancel the sequence partway through.
            _animationCoroutine = StartCoroutine(PlayAnimationCoroutine());
        }

        private IEnumerator PlayAnimationCoroutine()
        {
            // Both groups are hidden first, so the animation starts from blank even after
            // StopAnimation left them shown.
            CanvasUtility.Hide(_avatarCanvasGroup);
            CanvasUtility.Hide(_noteCanvasGroup);
            yield return new WaitForSeconds(_showAvatarDelay);
            _avatarAppearSource.Play();
            CanvasUtility.Show(_avatarCanvasGroup);
            yield return new WaitForSeconds(_showLetterDelay);
            CanvasUtility.Show(_noteCanvasGroup);
            _typer.TypeLetter();
        }

        public void StopAnimation()
        {
            // The coroutine is stopped first, so it cannot later show a group or restart typing
            // after this method forces the final state.
            CoroutineUtility.StopCoroutineSafe(this, ref _animationCoroutine);
            _typer.Complete();
            _avatarAppearSource.Stop();
            CanvasUtility.Show(_avatarCanvasGroup);
            CanvasUtility.Show(_noteCanvasGroup);
        }

        private void SetNote(bool isLeft, Color color)
        {
            if (isLeft)
            {
                // Sibling order puts the avatar before the note for left letters and after it for
                // right ones, and the matching sprite faces the note's side.
                _avatarRoot.SetAsFirstSibling();
                _noteImage.sprite = _leftNoteSprite;
            }
            else
            {
                _avatarRoot.SetAsLastSibling();
                _noteImage.sprite = _rightNoteSprite;
            }

            _noteImage.color = color;
            // Sliced is set on every call, so whichever sprite was just assigned keeps its borders
            // when the note is resized.
            _noteImage.type = UnityEngine.UI.Image.Type.Sliced;
        }

        private void SetAvatar(LND_LetterPreset letter)
        {
            LetterFriendName avatarName = letter.friendName;

            // If the same friend is already current, it is only reactivated and the lookup is
            // skipped. Otherwise the previous avatar is hidden, so at most one avatar is active.
            if (_currentAvatar != null)
            {
                if (_currentAvatar.name == avatarName)
                {
                    _currentAvatar.SetActive(true);
                    return;
                }
                else
                {
                    _currentAvatar.SetActive(false);
                }
            }

            // TryGetValue assigns _currentAvatar either way, so on a miss it holds the default
            // until the new instance replaces it below.
            if (_avatars.TryGetValue(avatarName, out _currentAvatar))
            {
                _currentAvatar.SetActive(true);
            }
            else
            {
                // Parenting under _avatarRoot lets the new avatar move with the sibling reordering
                // in SetNote.
                Transform newAvatar = Instantiate(letter.avatarPrefab, _avatarRoot);
                _currentAvatar = new Avatar(avatarName, newAvatar.gameObject);
                _avatars[avatarName] = _currentAvatar;
            }
        }

        private void SetText(string localizationKey)
        {
            _localizable.Refresh(localizationKey);
        }

        /// <summary>
        /// Pairs a friend name with its instance, so SetAvatar can compare against the current
        /// avatar without a dictionary lookup.
        /// </summary>
        private class Avatar
        {
            public readonly LetterFriendName name;
            private readonly GameObject gameObject;

            public Avatar(LetterFriendName name, GameObject gameObject)
            {
                this.name = name;
                this.gameObject = gameObject;
            }

            public void SetActive(bool state)
            {
                gameObject.SetActive(state);
            }
        }
    }
}
