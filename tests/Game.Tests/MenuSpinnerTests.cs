/*
 * Builds a three-mode debug spinner by hand and wires its private arrow buttons and label by
 * reflection. It then checks the label text, which arrows can be used at each end, how isCyclic
 * changes stepping, and the exact order of values raised through onValueChange.
 */
using System.Collections.Generic;
using System.Reflection;
using MasterMenuInternal;
using SC.UI;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.UI;

	[Collection("Engine")]
	public class MenuSpinnerTests : SaveFolderTest
	{
		private const BindingFlags kFields = BindingFlags.Instance | BindingFlags.NonPublic;

		[Fact]
		public void ASpinnerStepsThroughItsModesAndItsArrowsAreUsableOnlyTowardsAValue()
		{
			// A mode spinner as the debug table holds it: a label, and the couple of arrow buttons beside it.
			GameObject root = new GameObject("FpsMode");
			// The root stays inactive while the private fields are set by reflection and is
			// switched on only afterwards, so the components are enabled with their references
			// already in place.
			root.SetActive(false);
			CoupleSpinnerButtonsController arrows = root.AddComponent<CoupleSpinnerButtonsController>();
			Button previous = new GameObject("Previous").AddComponent<Button>();
			Button next = new GameObject("Next").AddComponent<Button>();
			typeof(CoupleSpinnerButtonsController).GetField("_previousButton", kFields).SetValue(arrows, previous);
			typeof(CoupleSpinnerButtonsController).GetField("_nextButton", kFields).SetValue(arrows, next);
			MasterMenuDebugGraphyThreeModeSpinner spinner = root.AddComponent<MasterMenuDebugGraphyThreeModeSpinner>();
			Text label = new GameObject("Label").AddComponent<Text>();
			// _label is declared on the generic base class; reflection on the derived type does
			// not find private fields of a base class, so the lookup uses the base type.
			typeof(MasterMenuDebugGraphyBaseModeSpinner<DebugGraphyThreeModes>).GetField("_label", kFields).SetValue(spinner, label);
			root.SetActive(true);
			List<DebugGraphyThreeModes> changes = new List<DebugGraphyThreeModes>();
			spinner.onValueChange.AddListener(changes.Add);

			// The table gives it every mode, then picks one.
			spinner.data = new[] { DebugGraphyThreeModes.Off, DebugGraphyThreeModes.Text, DebugGraphyThreeModes.Full };
			// Setting data alone already shows the first mode, Off. At index 0 only the Next arrow
			// can be used.
			Assert.Equal("Off", label.text);
			Assert.False(previous.interactable);
			Assert.True(next.interactable);
			spinner.SetIndexedValue(DebugGraphyThreeModes.Full);
			Assert.Equal("Full", label.text);
			Assert.False(next.interactable);
			Assert.True(previous.interactable);

			// At an end the arrow does nothing; a cyclic spinner wraps round and keeps both arrows usable.
			spinner.Next();
			Assert.Equal("Full", label.text);
			spinner.Previous();
			Assert.Equal("Text", label.text);
			Assert.True(next.interactable && previous.interactable);
			spinner.isCyclic = true;
			spinner.Next();
			spinner.Next();
			Assert.Equal("Off", label.text);
			Assert.True(previous.interactable);
			// Set to Full first, so the assert shows that TryGetIndexedValue wrote Off.
			DebugGraphyThreeModes value = DebugGraphyThreeModes.Full;
			Assert.True(spinner.TryGetIndexedValue(ref value));
			Assert.Equal(DebugGraphyThreeModes.Off, value);
			// Traced in order: data gives Off, SetIndexedValue gives Full, Previous gives Text,
			// and the two cyclic Next calls give Full and then Off, wrapping past the end. The
			// blocked Next at Full adds nothing.
			Assert.Equal(new[] { DebugGraphyThreeModes.Off, DebugGraphyThreeModes.Full, DebugGraphyThreeModes.Text, DebugGraphyThreeModes.Full, DebugGraphyThreeModes.Off }, changes);
		}
	}
}
