/*
 * Reads the player object's tile value on the maze distance map each frame and plays stone head
 * tip dialogues. The dialogue is chosen by whether the value is falling (approaching) or rising
 * (leaving) and by which range it falls in. Awake hooks Init to maze generation, and Start caches
 * the tip range counts and _chu. Update does nothing until Init has run, and also while the music
 * player is grabbed or shown. It updates progress first, so tip speaking and tile counting read
 * the freshly stored lastDistance.
 */
using BitStrap;
using DALRITRO.Utilities;
using SC.Math;
using UnityEngine;
using UnityEngine.UI;

public class STRE_StoneHeadController : MonoBehaviour
{
    public enum Dir { Approach, Leave }

    public int passedTilesCount { get; private set; }

    [Header("Control")]
    [SerializeField] private STRE_DialogueSystem _dialogueSystem;
    [SerializeField] private STRE_MusicPlayerController musicPlayerController;
    [SerializeField] private STRE_MazeController mazeController;
    [SerializeField] private STRE_CameraController cameraController;

    [Header("Tips")]
    [SerializeField] private int stepsTillNextTip = 8;
    [SerializeField] private STE_DialogueContainer[] _stoneHeadTipsFar;
    [SerializeField] private STE_DialogueContainer[] _stoneHeadTipsClose;

    private MazeGenerator.IWeightMap secretMap;

    private STRE_StoneHeadSpeaker speaker;
    private STRE_InsideChu _chu;

    private Coroutine shutUpCoroutine;
    private Dir direction;

    private Vector2i _chuTilePos;
    private float entranceWeight, _currentDistance;
    private int approachingRangeWidth, leavingRangeWidth, approachingRangeIndex, leavingRangeIndex;
    private int _approachingRangesNum, _leavingRangesNum;

    private float lastDistance = -1,
                  lastMarkedDistance = -1,
                  lastApproachingDistance = -1,
                  lastTipDistance = -1;

    private bool isInitialized;

    private void Awake()
    {
        speaker = GetComponent<STRE_StoneHeadSpeaker>();
        speaker.ShutUp(false);
        // Until the maze reports it is generated, isInitialized stays false and Update returns
        // early, so secretMap is never read unset.
        mazeController.OnGenerated += Init;
    }
    private void Start()
    {
        // Each tip array element is one range, so these counts are the upper bounds that the range
        // indices are clamped below.
        CaptureRangesCount();
        CaptureChu();
    }
    private void CaptureChu()
    {
        _chu = UnitySemiSingleton<STRE_Manager>.I.insideChu;
    }

    private void CaptureRangesCount()
    {
        _approachingRangesNum = _stoneHeadTipsClose.Length;
        _leavingRangesNum = _stoneHeadTipsFar.Length;
    }

    private void Update()
    {
        if (!isInitialized
            || _chu.isMusicPlayerGrabbed
            || musicPlayerController.isShown)
            return;

        UpdateChuProgress();
        UpdateTipSpeaking();
        UpdatePassedTiles();
    }

    public void Init()
    {
        isInitialized = true;

        var maze = mazeController.GetMaze();
        secretMap = maze.DistanceMap;
        entranceWeight = secretMap.Map.GetValue(maze.Entrance);
        // The entrance value is split into three bands, rounded up. For example, an entrance of 20
        // gives width 7, so 0-6, 7-13 and 14-20 map to indices 0, 1 and 2.
        approachingRangeWidth = Mathf.CeilToInt(entranceWeight / 3f);
        // Leaving bands span a third of the whole map's value range. For example, min 0 and max 40
        // give width 14.
        leavingRangeWidth = Mathf.CeilToInt((secretMap.MaxWeight - secretMap.MinWeight) / 3f);
    }

    private bool IsChallengeWon()
    {
        return UnitySemiSingleton<STRE_Manager>.I.isChallengeWon;
    }

    private void UpdateTipSpeaking()
    {
        if (IsChallengeWon())
        {
            return;
        }

        // A tip plays once lastDistance has moved at least stepsTillNextTip from where the last
        // tip played, in either direction. With 8, moving from 30 to 22 or to 38 fires. While both
        // values are still -1 the gap is 0, so nothing plays.
        if (Mathf.Abs(lastTipDistance - lastDistance) < stepsTillNextTip)
        {
            return;
        }
        lastTipDistance = lastDistance;
        int range =
            direction == Dir.Approach
            ? approachingRangeIndex
            : leavingRangeIndex;

        PlayTipDialogue(range, direction);
    }

    private void PlayTipDialogue(int range, Dir dir)
    {
        // The range index is already clamped in UpdateChuProgress to the length of the matching
        // array minus one.
        BaseDialogue dialogue = (dir == Dir.Approach ? _stoneHeadTipsClose :_stoneHeadTipsFar)[range].GetRandomDialogueExceptLast();
        _dialogueSystem.PlayDialogue(dialogue);
    }

    private void UpdatePassedTiles()
    {
        if (IsChallengeWon())
        {
            return;
        }

        // This counts changes of the distance value, not frames. The first valid reading also
        // counts once, because lastMarkedDistance starts at -1.
        if (!Mathf.Approximately(lastMarkedDistance, lastDistance))
        {
            passedTilesCount++;
            lastMarkedDistance = lastDistance;
        }
    }

    private void UpdateChuProgress()
    {
        if (IsChallengeWon())
        {
            return;
        }

        var map = secretMap.Map;
        var chuPos = _chu.GetTilePos();
        // Clamping into the array bounds keeps GetValue inside the map even when the tile position
        // lies outside the maze.
        var x = Mathf.Clamp(chuPos.x, map.GetLowerBound(0), map.GetUpperBound(0));
        var y = Mathf.Clamp(chuPos.y, map.GetLowerBound(1), map.GetUpperBound(1));
        _chuTilePos = new Vector2i(x, y);
        _currentDistance = map.GetValue(_chuTilePos);

        // Negative map values are skipped without changing any tracking state.
        if (_currentDistance < 0)
        {
            return;
        }

        // The -1 sentinels are seeded from the first valid reading, so that frame registers no
        // movement and no tip.
        if (lastDistance < 0)
        {
            lastDistance = _currentDistance;
        }

        if (lastTipDistance < 0)
        {
            lastTipDistance = _currentDistance;
        }

        // An unchanged value leaves direction and both range indices as they were.
        if (Mathf.Approximately(_currentDistance, lastDistance))
        {
            return;
        }

        if (_currentDistance < lastDistance)
        {
            // For example, distance 10 with width 7 gives index 1.
            approachingRangeIndex =
                Mathf.Min(Mathf.FloorToInt(_currentDistance / approachingRangeWidth), _approachingRangesNum - 1);
            direction = Dir.Approach;
        }
        else
        {
            // The first rising step after approaching only records the turning point, and
            // leavingRangeIndex stays unchanged. Because direction starts as Approach, the very
            // first rise is also treated this way. Later rises measure the gain since that point:
            // a turn at 10 and a current value of 25, with width 14, give index 1.
            if (direction == Dir.Approach)
            {
                lastApproachingDistance = _currentDistance;
            }
            else
            {
                leavingRangeIndex =
                    Mathf.Min(Mathf.FloorToInt((_currentDistance - lastApproachingDistance) / leavingRangeWidth),
                        _leavingRangesNum - 1);
            }

            direction = Dir.Leave;
        }

        lastDistance = _currentDistance;
    }
}
