/*
 * Runs an in-game bug reporter on Unity's user reporting client. CreateReporter activates the
 * singleton and starts a coroutine that pumps the client each frame. From then on, a keyboard,
 * gamepad or two-finger double-tap gesture sets time to zero, locks input, takes a screenshot and
 * requests a report. The report that comes back is held in _currentReport while the form shows its
 * thumbnail, with platform, build and save dump data added. Submit copies the form text in, closes
 * the form and uploads with progress; cancel only closes. A development-only path sends low-FPS
 * reports by itself, and both send paths end in OnUserReportSubmitted.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Unity.Cloud.UserReporting.Client;
using Unity.Cloud.UserReporting;
using Unity.Cloud.UserReporting.Plugin;
using System;
using DALRITRO.Utilities;
using SC.Math;

public class BugReportManager : UnityAutoSingleton<BugReportManager, UnityAutoSingleton.ImmortalAspect, BugReportManager.ResourceAspect>
{
    /// <summary>
    /// Raised with true in OpenForm and with false in CloseForm.
    /// </summary>
    public static event Action<bool> reportFormOpened;

    /// <summary>
    /// InitInternal deactivates the object, so Update and gesture detection stay off until this
    /// activates it; the coroutine started here then keeps the reporting client updated.
    /// </summary>
    public static void CreateReporter()
    {
        I.gameObject.SetActive(true);
        I.StartCoroutine(I.UpdateReporterCoroutine());
    }

    private const int kMaxScreenshotCount = 1;
    private const int kMaxEventCount = 100;
    private const int kMaxMeasureCount = 300;
    private const int kFramesPerMeasure = 60;
    private static readonly Vector2i kScreenshotMaxSize = new Vector2i(3840, 2160);
    private static readonly string kDescriptionFieldName = "Description";
    private static readonly string kBuildTimeFieldName = "BuildTime";

    [SerializeField] private InputField _descriptionInput = null;
    [SerializeField] private InputField _summaryInput = null;
    [SerializeField] private CanvasGroup _formCanvasGroup;
    [SerializeField] private CanvasGroup _progressCanvasGroup;
    [SerializeField] private Image _thumbnailImage;

    [Tooltip("The display text for the progress text.")]
    [SerializeField] private Text _progressText;

    /// <summary>
    /// The report the form is editing, set when the client hands it back and cleared once it is
    /// sent; OnSubmitButtonPress does nothing while it is null.
    /// </summary>
    private UserReport _currentReport;
    /// <summary>
    /// True from the moment a report is requested until CloseForm, so DetectInput cannot start a
    /// second report while the form is up.
    /// </summary>
    private bool _isCreating;
    private float _accumulatedTime = 0;
    private float _accumulatedFrameCounter = 0;

    private float _averageFrameTime;
    private float _averageFPS;
    private float _updateFPSfrequency = 1f;
    /// <summary>
    /// Realtime stamps that space low-FPS reports apart and keep them out of the period just after
    /// a scene load.
    /// </summary>
    private float _fpsReportSendTime;
    private float _sceneLoadedTime;

    protected override void InitInternal()
    {
        gameObject.SetActive(false);

        // The client is configured here, before the coroutine or any report code uses
        // UnityUserReporting.CurrentClient.
        ConfigureBugReporting();
        Subscribe();
    }

    private void ConfigureBugReporting()
    {
        UnityUserReporting.Configure
       (
           new UserReportingClientConfiguration(
               kMaxEventCount,
               kMaxMeasureCount,
               kFramesPerMeasure, kMaxScreenshotCount)
       );
    }

    protected override void OnDestroyInternal()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        SceneLoadManager.onSceneLoaded += UpdateSceneLoadTime;
    }

    private void Unsubscribe()
    {
        SceneLoadManager.onSceneLoaded -= UpdateSceneLoadTime;
    }

    private void UpdateSceneLoadTime(SceneName scene)
    {
        _sceneLoadedTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        DetectInput();
    }

    private IEnumerator UpdateReporterCoroutine()
    {
        // One WaitForEndOfFrame is reused across iterations. Each frame the client gets Update,
        // then UpdateOnEndOfFrame after rendering, then the loop yields to the next frame; it runs
        // until the coroutine stops, as it does when the object is deactivated.
        WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
        while (true)
        {
            UnityUserReporting.CurrentClient.Update();
            yield return waitForEndOfFrame;
            UnityUserReporting.CurrentClient.UpdateOnEndOfFrame();
            yield return null;
        }
    }

    /// <summary>
    /// Calls are kept only in builds that define DEVELOPMENT_BUILD. Unscaled time and frames are
    /// summed, and once _updateFPSfrequency (1 s) has passed the average is taken and the window
    /// reset. Example: 24 frames over 1.2 s give 0.05 s per frame, so 20 FPS. If that is below
    /// lowFpsThreshold, a report goes out only when fpsReportTimeout has passed since the last one
    /// and sceneLoadReportTimeout since the last scene load.
    /// </summary>
    [System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
    private void UpdateLowFpsReporting()
    {
        ConfigProfile.BugReporting bugProfile = ConfigManager.I.profile.bugReporting;

        if (!bugProfile.sendLowFpsBugReports)
        {
            return;
        }

        _accumulatedTime += Time.unscaledDeltaTime;
        _accumulatedFrameCounter++;

        if (_accumulatedTime >= _updateFPSfrequency)
        {
            _averageFrameTime = _accumulatedTime / Mathf.Max(1, _accumulatedFrameCounter);
            _averageFPS = 1.0f / _averageFrameTime;

            _accumulatedTime = 0;
            _accumulatedFrameCounter = 0;

            if (_averageFPS < bugProfile.lowFpsThreshold)
            {
                float currentRealtimeSinceStartup = Time.realtimeSinceStartup;
                if ((currentRealtimeSinceStartup > _fpsReportSendTime + bugProfile.fpsReportTimeout) &&
                    (currentRealtimeSinceStartup > _sceneLoadedTime + bugProfile.sceneLoadReportTimeout))
                {
                    _fpsReportSendTime = currentRealtimeSinceStartup;

                    SendLowFPSBugReport(_averageFPS);
                }
            }
        }
    }

    private void SendLowFPSBugReport(float fps)
    {
        TakeScreenshots();

        // The closure carries the measured fps into the callback, which the client invokes with
        // only the report.
        Action<UserReport> userReportCreatedCallback = (UserReport br) => { OnLowFpsBugReportCreated(br, fps); };

        UnityUserReporting.CurrentClient.CreateUserReport(userReportCreatedCallback);
    }

    private void OnLowFpsBugReportCreated(UserReport bugReport, float fps)
    {
        // AddBuildTimeField writes to _currentReport, so the report is stored there for that call
        // and cleared right after sending; 20 FPS gives the summary "[AutoBugReport] Low FPS :
        // 20".
        _currentReport = bugReport;
        _currentReport.Summary = string.Format("[AutoBugReport] Low FPS : {0}", fps);

        AddBuildTimeField();

        UnityUserReporting.CurrentClient.SendUserReport(_currentReport, OnUserReportSubmitted);
        _currentReport = null;
    }

    private void DetectInput()
    {
        if (_isCreating == true)
        {
            return;
        }

        InputPlayer player = InputManager.I.primaryPlayer;

        if (DetectKeyboardInput(player) ||
           DetectGamepadInput(player) ||
           DetectMobileInput())
        {
            CreateBugReport();
        }
    }

    private bool DetectMobileInput()
    {
        // Needs at least two touches, with the second one tapped twice, so a one-finger double tap
        // does not open the form.
        if (Input.touchCount >= 2)
        {
            Touch secondTouch = Input.GetTouch(1);
            if (secondTouch.tapCount >= 2)
            {
                return true;
            }
        }

        return false;
    }

    private bool DetectGamepadInput(InputPlayer player)
    {
        return player.GetButton(11) && player.GetButton(3);
    }

    private bool DetectKeyboardInput(InputPlayer player)
    {
        return player.GetButtonDown(51);
    }

    private void OnScreenShotCaptureCallback(UserReportScreenshot screenshot)
    {
    }

    private void CreateBugReport()
    {
        // The flag blocks re-entry first; the time and input changes are undone in CloseForm. The
        // screenshot is requested before the report, so the report created afterwards can include
        // it.
        _isCreating = true;
        TimeManager.I.Set(0f);
        InputManager.I.LockInputPlayers(true);
        TakeScreenshots();
        UnityUserReporting.CurrentClient.CreateUserReport(OnUserBugReportCreated);
    }

    private void OnUserBugReportCreated(UserReport bugReport)
    {
        // Runs from the client's callback: the form opens, then the thumbnail, dimensions and
        // attachments are added to the same object that submit later sends.
        _currentReport = bugReport;

        OpenForm();
        SetThumbnail(bugReport);
        AddBugReportDimensions(bugReport);
        AddBugReportAttachments(bugReport);
    }

    private void AddBugReportDimensions(UserReport bugReport)
    {
        BuildData.Data buildData = BuildData.I.data;

        // A "Platform" entry in the device metadata replaces the application's own platform name,
        // and with several entries the last one wins. Example: platform P and build time B give
        // the value "P.B".
        string platform = ApplicationUtility.platform.ToString();
        string buildTime = buildData.fullDateTime;

        foreach (UserReportNamedValue value in bugReport.DeviceMetadata)
        {
            if (value.Name == "Platform")
            {
                platform = value.Value;
            }
        }

        bugReport.Dimensions.Add(new UserReportNamedValue("Platform.BuildTime", string.Format("{0}.{1}", platform, buildTime)));
    }

    private void AddBugReportAttachments(UserReport bugReport)
    {
        // Both save dumps are read when the report is created and are attached as plain-text .json
        // files.
        byte[] diskDumpData = SaveManager.I.ReadDisk();

        byte[] memoryDumpData = SaveManager.I.ReadMemory();

        UserReportAttachment diskDumpAttachment = new UserReportAttachment("Disk dump", "SAVE_DiskDump.json", "text/plain", diskDumpData);
        UserReportAttachment memoryDumpAttachment = new UserReportAttachment("Memory dump", "SAVE_MemoryDump.json", "text/plain", memoryDumpData);

        bugReport.Attachments.Add(diskDumpAttachment);
        bugReport.Attachments.Add(memoryDumpAttachment);
    }

    private void OnUserReportSubmitted(bool success, UserReport report)
    {
        // Shared end of both the form submit and the low-FPS send: it clears the held report,
        // hides progress and pushes a notification for the outcome.
        _currentReport = null;
        _progressCanvasGroup.Hide();

        SendNotification(success);
    }

    private void OpenForm()
    {
        _formCanvasGroup.Show();
        reportFormOpened.InvokeSafe(true);
    }

    private void CloseForm()
    {
        _isCreating = false;
        _formCanvasGroup.Hide();

        ClearForm();

        TimeManager.I.Restore();
        InputManager.I.LockInputPlayers(false);

        reportFormOpened.InvokeSafe(false);
    }

    private void ClearForm()
    {
        _summaryInput.text = string.Empty;
        _descriptionInput.text = string.Empty;
    }

    private void TakeScreenshots()
    {
        UnityUserReporting.CurrentClient.TakeScreenshot(kScreenshotMaxSize.x, kScreenshotMaxSize.y, OnScreenShotCaptureCallback);
    }

    private void SetThumbnail(UserReport bugReport)
    {
        if (bugReport != null && _thumbnailImage != null)
        {
            byte[] imageData = Convert.FromBase64String(bugReport.Thumbnail.DataBase64);

            // LoadImage resizes the 1x1 placeholder to the decoded image, so the rect built
            // afterwards covers the whole picture, pivoted at its centre.
            Texture2D texture = new Texture2D(1, 1, TextureFormat.RGB24, false);
            texture.LoadImage(imageData);

            Rect rect = new Rect(0, 0, texture.width, texture.height);
            Vector2 pivot = new Vector2(0.5f, 0.5f);

            _thumbnailImage.sprite = Sprite.Create(texture, rect, pivot);
            _thumbnailImage.preserveAspect = true;
        }
    }

    private void AddSummaryDescriptionFields()
    {
        // Each input is optional; without the summary input, the summary the client put on the
        // report stays as it is.
        if (_summaryInput != null)
        {
            _currentReport.Summary = _summaryInput.text;
        }
        if (_descriptionInput != null)
        {
            _currentReport.Fields.Add(new UserReportNamedValue()
            {
                Name = kDescriptionFieldName,
                Value = _descriptionInput.text,
            });
        }
    }

    private void AddBuildTimeField()
    {
        string buildTime = BuildData.I.data.fullDateTime;

        _currentReport.Fields.Add(new UserReportNamedValue()
        {
            Name = kBuildTimeFieldName,
            Value = buildTime,
        });
    }

    public void OnSubmitButtonPress()
    {
        if (_currentReport == null)
        {
            return;
        }

        // Form text must be copied into the report before CloseForm, because CloseForm empties
        // both inputs.
        AddSummaryDescriptionFields();
        AddBuildTimeField();
        CloseForm();

        // The form is already closed, so only the progress group stays visible until
        // OnUserReportSubmitted hides it.
        UnityUserReporting.CurrentClient.SendUserReport(_currentReport, OnUserReportSending, OnUserReportSubmitted);
        _progressCanvasGroup.Show();
    }

    private void OnUserReportSending(float uploadProgress, float downloadProgress)
    {
        if (_progressText != null)
        {
            // Only upload progress is shown, as a percentage: 0.25 becomes about "25.00 %", with
            // spacing and decimals set by the current culture.
            string uploadProgressText = string.Format("{0:P}", uploadProgress);
            _progressText.text = uploadProgressText;
        }
    }

    private void SendNotification(bool success)
    {
        string key = success ? ("Notification_BugReportSendSuccess") : ("Notification_BugReportSendFail");

        SimpleNotification notification = new SimpleNotification(
            SimpleNotification.Type.BugReport,
            new Localization.LocalizableAdvanced.Data { formatKey = key },
            2f);

        NotificationManager.I.Push(notification, NotificationPriority.Default);
    }

    public void OnCancelButtonPress()
    {
        CloseForm();
    }

#region ResourceAspect
    public class ResourceAspect : UnityAutoSingleton.IResourceAspect
    {
        public string path { get { return "Prefabs/BugReporting/UserReportingPrefab"; } }
    }
#endregion
}
