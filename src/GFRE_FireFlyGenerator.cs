/*
 * Runs a firefly swarm in which each navigator wanders between target points and the follower with
 * the same index trails it. Init reads the point sets from child transforms and starts the
 * wandering. GoToJars sends the next group of seven through a jar's entry points into its contour,
 * and ShowNextCap then closes that jar's cap. LeaveScene pushes the shared points far out and
 * disables the followers after ten seconds.
 */
using System.Collections;
using BitStrap;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class GFRE_FireFlyGenerator : MonoBehaviour
{
    private const float normalNavigatorsSpeed = 1.3f;
    private const float normalFollowersSpeed = 0.3f;
    private const float fastNavigatorsSpeed = 2.7f;
    private const float fastFollowersSpeed = 0.05f;
    /// <summary>
    /// Group size per jar: jar j uses navigators and followers j*7 through j*7+6.
    /// </summary>
    private const int firefliesPerJar = 7;

    [SerializeField] private GFRE_FireFlyNavigator[] _navigators;
    [SerializeField] private GFRE_FireFlyController[] _followers;
    [SerializeField] private Transform _pointsSharedTransform;
    [SerializeField] private Transform[] _jarContours;
    [SerializeField] private Transform[] _jarEntries;
    [SerializeField] private SpriteRenderer[] _capSprites;
    [SerializeField] private AudioSource _audioSource;

    private Vector3[] _sharedPositions;
    private Vector3[][] jarPositions;
    private Vector3[][] jarEntryPositions;

    private WaitForSeconds jarEntryDelay;
    private WaitForSeconds hideDelay;

    /// <summary>
    /// Index of the next jar to fill; each GoToJars advances it.
    /// </summary>
    private int currentJarId;

    /// <summary>
    /// True from sending a group to a jar until that jar's cap is shown, so each GoToJars closes at
    /// most one cap.
    /// </summary>
    private bool isCapScheduled;

    [Button]
    public void Init()
    {
        // The WaitForSeconds objects are made once and reused by the coroutines.
        jarEntryDelay = new WaitForSeconds(2.5f);
        hideDelay = new WaitForSeconds(10f);

        GetPositions();

        // Init and move the first group.
        for (int i = 0; i < _navigators.Length; i++)
        {
            var navigator = _navigators[i];
            // Follower i is paired with navigator i, so _followers needs at least as many entries
            // as _navigators.
            var controller = _followers[i];
            
            navigator.Init(_sharedPositions);
            navigator.moveSpeed = normalNavigatorsSpeed;
            navigator.Move();
            
            // Each follower starts at a random shared point and then trails its navigator's
            // transform.
            controller.Init(_sharedPositions[Random.Range(0, _sharedPositions.Length)], navigator.transform);
            controller.moveSpeed = normalFollowersSpeed;
        }
    }

    public void ToggleDance(bool state)
    {
        for(int i = 0; i < _followers.Length; i++)
        {
            _followers[i].ToggleDance(state);
        }
    }

    public void ScheduleToggleDance(bool state, double time)
    {
        float delay = (float) (time - AudioSettings.dspTime);
        StartCoroutine(CoroutineUtility.DelayedAction(() => { ToggleDance(state); }, delay));
    }

    public void LeaveScene()
    {
        ExpandSharedPositions();

        for (int i = 0; i < _navigators.Length; i++)
        {
            // The navigators keep their running Move chain, and the expanded points take effect
            // from the next leg.
            _navigators[i].Init(_sharedPositions);
        }

        StartCoroutine(HideAllFireflies());
    }

    public void GoToJars()
    {
        // The current jar is used before the counter moves on. ShowNextCap relies on this when it
        // reads currentJarId - 1.
        GoToJar(currentJarId++);
    }

    public void ShowNextCap(float delay)
    {
        if(isCapScheduled)
        {
            isCapScheduled = false;
            int prevJarId = currentJarId - 1;
            StartCoroutine(ShowCap(prevJarId, delay));
        }
    }

    private void GoToJar(int jarId)
    {
        isCapScheduled = true;
        StartCoroutine(GoToJarThroughEntry(jarId));
    }

    private IEnumerator GoToJarThroughEntry(int jarId)
    {
        // The literal 7 matches firefliesPerJar, so jar 2 covers indices 14 to 20.
        int startIndex = jarId * 7;

        for(int i = startIndex; i < startIndex + firefliesPerJar; i++)
        {
            _navigators[i].Init(jarEntryPositions[jarId]);
            // The group heads to the entry points with the fast speed pair. After 2.5 seconds it
            // moves on to the jar contour at normal speeds.
            _navigators[i].moveSpeed = fastNavigatorsSpeed;
            _followers[i].moveSpeed = fastFollowersSpeed;
        }

        yield return jarEntryDelay;

        for (int i = startIndex; i < startIndex + firefliesPerJar; i++)
        {
            _navigators[i].Init(jarPositions[jarId]);
            _navigators[i].moveSpeed = normalNavigatorsSpeed;
            _followers[i].moveSpeed = normalFollowersSpeed;
        }
    }

    private IEnumerator ShowCap(int jarId, float delay)
    {
        // Waits the musical delay plus one more second.
        yield return new WaitForSeconds(delay + 1f);

        var capSprite = _capSprites[jarId];
        var capTransform = capSprite.transform;
        var endPosition = capTransform.position;
        // Raises the cap by 0.05 units and fades it in over 0.25 seconds. After 2.5 seconds the
        // cap snaps down to its resting position in 0.01 seconds, and the closing sound plays.
        capTransform.position += new Vector3(0, fastFollowersSpeed, 0);
        capSprite.DOFade(1f, 0.25f);
        yield return new WaitForSeconds(2.5f);
        capTransform.
            DOMove(endPosition, 0.01f).
            OnComplete(PlayCapCloseSound);
    }

    private void PlayCapCloseSound()
    {
        _audioSource.Play();
    }

    private IEnumerator HideAllFireflies()
    {
        yield return hideDelay;

        for (int i = 0; i < _followers.Length; i++)
        {
            _followers[i].Disable();
        }
    }

    private void ExpandSharedPositions()
    {
        for (int i = 0; i < _sharedPositions.Length; i++)
        {
            var point = _sharedPositions[i];

            // Some points are located at a very small distance from the center. Those points must be launched at a least distance.
            if (point.sqrMagnitude < 1.1f)
            {
                point += new Vector3(RandomUtility.fromMinusOneToOne, 1, 0);
            }

            // Scaling by 200 pushes every point far from the origin. For example, (0.3, 0.2, 0)
            // has a squared magnitude of 0.13, so it first gets a random x offset and 1 added to
            // y; with an offset of 0.5 it ends at (160, 240, 0).
            point *= 200;
            _sharedPositions[i] = point;
        }
    }

    private void GetPositions()
    {
        // Initialize shared points
        _sharedPositions = new Vector3[_pointsSharedTransform.childCount];

        for (int j = 0; j < _pointsSharedTransform.childCount; j++)
        {
            _sharedPositions[j] =_pointsSharedTransform.GetChild(j).position;
        }

        // Initialize points for jar contours
        jarPositions = new Vector3[_jarContours.Length][];

        for (int i = 0; i < _jarContours.Length; i++)
        {
            jarPositions[i] = new Vector3[_jarContours[i].childCount];

            for (int j = 0; j < _jarContours[i].childCount; j++)
            {
                jarPositions[i][j] = _jarContours[i].GetChild(j).position;
            }
        }

        // Initialize points for jar entries
        jarEntryPositions = new Vector3[_jarEntries.Length][];

        for (int i = 0; i < _jarEntries.Length; i++)
        {
            jarEntryPositions[i] = new Vector3[_jarEntries[i].childCount];

            for (int j = 0; j < _jarEntries[i].childCount; j++)
            {
                jarEntryPositions[i][j] = _jarEntries[i].GetChild(j).position;
            }
        }
    }
}
