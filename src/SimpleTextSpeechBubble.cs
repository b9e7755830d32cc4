/*
 * A localized text bubble that also applies the mobile font size to its text at init.
 */
using UnityEngine;
using UnityEngine.UI;

using DALRITRO;
using Localization;


public class SimpleTextSpeechBubble : FlectiveSpeechBubble<Text>
{
	protected override void InitInternal()
	{
		base.InitInternal();

		TextHelper.SetMobileFontSize(_localizableTarget);
	}
}
