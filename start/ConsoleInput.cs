// The console as the input device. A typed line presses a button for one frame: a key of the keyboard (what the
// title waits for: any physical button) and the primary player's action that the line names (a constant of
// Consts.Input.Action, e.g. "UICancel" or "DPad_Down", any case), and the second player's too while the keyboard is
// his (co-op); an empty or unknown line presses UISubmit. "Click Name" is the mouse instead: the pointer on the active
// object of that name, its left button clicked there (the click the event system sends to the object under the pointer).
// The frame after a press releases it; the next line is pressed on the frame after that.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Start
{
	public sealed class ConsoleInput
	{
		private readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		private volatile bool endOfInput;

		/// <summary>True once standard input has ended and every line was pressed.</summary>
		public bool ended
		{
			get { return this.endOfInput && this.lines.IsEmpty && (this.driver == null || this.driver.pressed < 0); }
		}

		private InputDriver driver;

		/// <summary>Starts reading standard input and makes the object that presses the lines (it survives scene loads).</summary>
		public static ConsoleInput Begin()
		{
			ConsoleInput input = new ConsoleInput();
			// The reader keeps to the standard input of its start, whatever Console.In is set to later.
			TextReader stdin = Console.In;
			Thread reader = new Thread(() => input.Read(stdin));
			reader.IsBackground = true;
			reader.Name = "Console input";
			reader.Start();

			GameObject host = new GameObject("ConsoleInput");
			Object.DontDestroyOnLoad(host);
			input.driver = host.AddComponent<InputDriver>();
			input.driver.input = input;
			return input;
		}

		private void Read(TextReader stdin)
		{
			string line;
			while ((line = stdin.ReadLine()) != null)
			{
				this.lines.Enqueue(line);
			}
			this.endOfInput = true;
		}

		internal bool TryTake(out string line)
		{
			return this.lines.TryDequeue(out line);
		}

		/// <summary>The action a line names; UISubmit for an empty or unknown line.</summary>
		internal static int ActionOf(string line, out string name)
		{
			string text = line.Trim();
			if (text.Length > 0)
			{
				foreach (FieldInfo field in typeof(Consts.Input.Action).GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					if (field.IsLiteral && field.FieldType == typeof(int) && string.Equals(field.Name, text, StringComparison.OrdinalIgnoreCase))
					{
						name = field.Name;
						return (int)field.GetRawConstantValue();
					}
				}
			}
			name = "UISubmit";
			return Consts.Input.Action.UISubmit;
		}
	}

	/// <summary>Sets the pressed buttons in FixedUpdate, the first message of a frame, so that every Update and coroutine
	/// of the frame sees them go down (the input stand-in counts a change as "down" on the frame it is made in). It is
	/// made before any scene, so it runs first.</summary>
	public sealed class InputDriver : MonoBehaviour
	{
		internal ConsoleInput input;
		internal int pressed = -1;

		private void FixedUpdate()
		{
			Player player = ReInput.players.GetPlayer(InputInternal.ConstsInternal.kPlayerId[(int)InputPlayer.Name.Primary]);
			Player second = ReInput.players.GetPlayer(InputInternal.ConstsInternal.kPlayerId[(int)InputPlayer.Name.Secondary]);
			Keyboard keyboard = ReInput.controllers.Keyboard;
			if (this.pressed >= 0)
			{
				keyboard.SetButton(this.pressed, false);
				player.SetButton(this.pressed, false);
				second.SetButton(this.pressed, false);
				this.pressed = -1;
				return;
			}
			string line;
			if (this.input.TryTake(out line) && line.StartsWith("Click ", StringComparison.OrdinalIgnoreCase))
			{
				InputDriver.Click(line.Substring(6).Trim());
			}
			else if (line != null)
			{
				string name;
				this.pressed = ConsoleInput.ActionOf(line, out name);
				Console.Out.WriteLine("[start] " + name + " pressed.");
				keyboard.SetButton(this.pressed, true);
				player.SetButton(this.pressed, true);
				if (second.controllers.hasKeyboard)
				{
					second.SetButton(this.pressed, true);
				}
			}
		}

		/// <summary>The pointer on the named object, on the graphic a ray meets there (its own or its first child's), and the
		/// click sent up the hierarchy from it, to the first object that takes it.</summary>
		private static void Click(string name)
		{
			GameObject target = Array.Find(Object.FindObjectsOfType<Transform>(), t => t.name == name && t.gameObject.activeInHierarchy)?.gameObject;
			Graphic graphic = target != null ? target.GetComponentInChildren<Graphic>() : null;
			GameObject hit = graphic != null && graphic.raycastTarget ? graphic.gameObject : target;
			PointerEventData pointer = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, clickCount = 1 };
			GameObject clicked = ExecuteEvents.ExecuteHierarchy(hit, pointer, ExecuteEvents.pointerClickHandler);
			Console.Out.WriteLine("[start] Click " + name + (clicked != null ? " on " + clicked.name + "." : ": nothing clicked."));
		}

		/// <summary>A press not yet released is released with the driver (the input stand-in's players outlive an engine
		/// reset; a button left down would swallow the next run's first press of it).</summary>
		private void OnDestroy()
		{
			if (this.pressed >= 0)
			{
				this.FixedUpdate(); // its release
			}
		}
	}
}
