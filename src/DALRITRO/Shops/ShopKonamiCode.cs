using DG.Tweening;
using Localization;
using DALRITRO.Collections;
using DALRITRO.Utilities;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Shops
{
	/// <summary>
	/// Hidden arrow-code puzzle on the shop screen, one per biome, solved at most once per save
	/// slot because the solved flag is stored in the slot's konami storage.
	/// </summary>
	public class ShopKonamiCode : MonoBehaviour
	{
		private enum Direction
		{
			Down,
			Left,
			Right,
			Up
		}

		private const int kDefaultArrowCount = 4;

		private int _arrowCount;
		private bool _isAddingMushrooms;
		private bool _hasBottomShelfBeenPulled;
		private bool _isCheckingInput;
		private BiomeName _biomeName;

		// Track konami state for progression
		private KonamiStorage _storage;

		// Track player input for konami input
		private InputPlayer _player;

		// What order the arrows are displayed.
		private Direction[] _directions;

		// Used to track order of input stored head to tail in a ring,
		// fixed sized based on the arrow count.
		private RingBuffer<Direction> _directionBuffer;

		// Arrow UI images instantiated at runtime based on the number of arrows required.
		private Image[] _images;

		[SerializeField]
		private SimpleAchievement _achievement;

		[SerializeField]
		private IntVariable _mushroomPrize;

		[SerializeField]
		private FloatVariable _visibleScrollRectY;

		[SerializeField]
		private FloatVariable _konamiCounterDuration;

		// Konami code root
		[SerializeField]
		private GameObject _root;

		// Rotating arrows parent
		[SerializeField]
		private Transform _arrowParent;

		// Greeting image shown with the konami code, its color is used for the arrows
		[SerializeField]
		private Image _helloImage;

		// Konami arrow to instantiate at runtime, scaled based on the sprite size
		[SerializeField]
		private Image _imagePrefab;

		[SerializeField]
		private ShroomCounter _mushroomCounter;

		[SerializeField]
		private AudioSource _equipSource;

		// Shelves that need to be scrolled down before input is checked
		[SerializeField]
		private ScrollRect[] _shelfScrollRects;

		// Track konami arrow sprites
		[SerializeField]
		private Sprite[] _arrowSprites;

		/// <summary>
		/// Longer codes for later biomes, e.g. Swamp needs 8 inputs; unlisted biomes fall back to
		/// 4.
		/// </summary>
		private static int GetArrowCount(BiomeName biomeName)
		{
			switch (biomeName)
			{
				case BiomeName.NightForest:
					return 4;
				case BiomeName.WinterForest:
					return 4;
				case BiomeName.GreenForest:
					return 5;
				case BiomeName.Steppe:
					return 5;
				case BiomeName.RockyMountains:
					return 6;
				case BiomeName.KeleCity:
					return 6;
				case BiomeName.DustyDesert:
					return 7;
				case BiomeName.Swamp:
					return 8;
				default:
					return kDefaultArrowCount;
			}
		}

		/// <summary> Update to check for directional input if able. </summary>
		private void Update()
		{
			// Input is ignored until a shelf has been scrolled down far enough, so the code cannot
			// be entered from the first view of the shop.
			if (_isCheckingInput && _hasBottomShelfBeenPulled)
			{
				// Only one direction is taken per frame, checked in this priority order when
				// several are held.
				if (_player.down) OnDirectionInput(Direction.Down);
				else if (_player.left) OnDirectionInput(Direction.Left);
				else if (_player.right) OnDirectionInput(Direction.Right);
				else if (_player.up) OnDirectionInput(Direction.Up);
			}
		}

		private void Start()
		{
			Init();
		}

		private void OnDestroy()
		{
			Unsubscribe();
		}

		/// <summary> Init konami state based on storage, then setup and subscribe </summary>
		private void Init()
		{
			_storage = SaveManager.I.activeSlot.konamiStorage;
			_biomeName = BiomeManager.I.biomeName;

			// A biome already solved hides the whole puzzle and skips all setup, so the buffer,
			// arrows and subscriptions stay unset.
			if (_storage.konami[_biomeName])
			{
				_root.SetActive(false);
			}
			else
			{
				CaptureArrowCount();

				// The ring buffer holds exactly arrowCount inputs, so older presses drop off and
				// only the latest sequence is compared.
				_directionBuffer = new RingBuffer<Direction>(_arrowCount);

				_player = InputManager.I.primaryPlayer;

				_helloImage.gameObject.SetActive(true);

				GenerateDirections();
				GenerateArrows();
				AddScrollRectListeners();

				Subscribe();

				_isCheckingInput = true;
			}
		}

		private void CaptureArrowCount()
		{
			_arrowCount = GetArrowCount(_biomeName);
		}

		/// <summary>
		/// Generate the konami code directions. If no left or right was rolled,
		/// one random entry is replaced with a left or a right.
		/// </summary>
		private void GenerateDirections()
		{
			bool hasLeftOrRight = false;
			int rangeIndex = (int)Direction.Down;
			int rangeCount = _arrowSprites.Length;

			_directions = new Direction[_arrowCount];

			for (int i = 0; i < _arrowCount; ++i)
			{
				// Random.Range with ints excludes the max, so with four arrow sprites this rolls
				// Down through Up; the sprite array order must match the Direction enum order.
				Direction value = (Direction)Random.Range(rangeIndex, rangeCount);
				_directions[i] = value;

				if (false == hasLeftOrRight)
				{
					hasLeftOrRight = Direction.Left == value || Direction.Right == value;
				}
			}

			// Guarantees at least one Left or Right, so a code is never made only of Up and Down.
			if (false == hasLeftOrRight)
			{
				Direction value = RandomUtility.trueOrFalse ? Direction.Left : Direction.Right;
				int index = IListUtility.RandomIndex(_directions);

				_directions[index] = value;
			}
		}

		/// <summary>
		/// Generate konami arrow UI images with the appropriate sprites and
		/// assign as children of the arrow holder. Every child of the arrow
		/// holder is a unit circle so there is no need to assign a position, also
		/// rotation is implicitly derived from the parent.
		/// </summary>
		private void GenerateArrows()
		{
			_images = new Image[_arrowCount];

			for (int i = 0; i < _arrowCount; ++i)
			{
				int directionIndex = (int)_directions[i];

				Image image = Instantiate(_imagePrefab, _arrowParent);
				image.sprite = _arrowSprites[directionIndex];
				image.color = _helloImage.color;
				image.SetNativeSize();

				_images[i] = image;
			}
		}

		/// <summary> Fade away the code on input success </summary>
		private void DisableKonami()
		{
			_helloImage.DOFade(0.0f, 1.0f);

			for (int i = 0, len = _images.Length; i < len; ++i)
			{
				_images[i].DOFade(0.0f, 1.0f);
			}
		}

		/// <summary>
		/// Add the mushroom prize using the shroom counter with the konami duration,
		/// playing the equip sound until the counter animation ends, then restore
		/// the counter's duration.
		/// </summary>
		private IEnumerator AddMushrooms()
		{
			var wait = new WaitForSeconds(0.064f);
			var initialDuration = _mushroomCounter.duration;

			_mushroomCounter.duration = _konamiCounterDuration;

			ItemManager.I.AddMoney(_mushroomPrize);
			_isAddingMushrooms = true;

			// Do-while plays the sound at least once even if the counter finishes instantly, then
			// repeats every 0.064 seconds until it ends.
			do
			{
				_equipSource.Play();
				yield return wait;
			}
			while (false == _mushroomCounter.isAnimationEnded);

			// Restores the counter's own duration so later money changes animate at normal speed.
			_mushroomCounter.duration = initialDuration;
			_isAddingMushrooms = false;
		}

		/// <summary>
		/// Behavior called after a single input from player.
		/// </summary>
		private void OnDirectionInput(Direction direction)
		{
			_directionBuffer.PushBack(direction);

			if (IsKonamiInput())
			{
				OnSuccess();
			}
		}

		/// <summary>
		/// Behavior called after a successful konami code is input.
		/// </summary>
		private void OnSuccess()
		{
			DisableKonami();
			StartCoroutine(AddMushrooms());
			// Marked solved right away, so the puzzle is hidden the next time this biome's shop
			// opens.
			_storage.konami[_biomeName] = true;
			_achievement.Trigger();

			// Stops input checks so the prize is only granted once per visit.
			_isCheckingInput = false;
		}

		/// <summary> Check if player's input code is correct. </summary>
		private bool IsKonamiInput()
		{
			// Fewer inputs than the code length can never match; this also covers the first
			// presses after the shop opens.
			if (_directionBuffer.count != _arrowCount)
			{
				return false;
			}

			int index = 0;
			foreach (Direction direction in _directionBuffer)
			{
				if (direction != _directions[index])
				{
					return false;
				}
				++index;
			}

			return true;
		}

		/// <summary> Stop mushroom tallying if money changes while the prize is being added </summary>
		private void OnMoneyAmountChanged(int money)
		{
			// Only a counter animation started by the prize is forced to stop; other money changes
			// are left alone.
			if (_isAddingMushrooms)
			{
				_mushroomCounter.ForceStop();
			}
		}

		private void OnScrollRectValueChanged(Vector2 value)
		{
			// Scroll y runs from 1 at the top to 0 at the bottom, so a value at or under the
			// threshold means the lower shelves are visible; the flag never resets.
			if (false == _hasBottomShelfBeenPulled && value.y <= _visibleScrollRectY)
			{
				_hasBottomShelfBeenPulled = true;
			}
		}

		private void AddScrollRectListeners()
		{
			for (int i = 0, len = _shelfScrollRects.Length; i < len; ++i)
			{
				_shelfScrollRects[i].onValueChanged.AddListener(OnScrollRectValueChanged);
			}
		}

		private void Subscribe()
		{
			ItemManager.onMoneyAmountChanged += OnMoneyAmountChanged;
		}

		private void Unsubscribe()
		{
			ItemManager.onMoneyAmountChanged -= OnMoneyAmountChanged;
		}
	}
}
