using UnityEngine;

/// <summary>
/// Four user report states, Idle to SubmittingForm, valued zero to three.
/// </summary>
public enum UserReportingState
{
    Idle,
    CreatingUserReport,
    ShowingForm,
    SubmittingForm
}
