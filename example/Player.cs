// The player's part: what a person does to the running game, one command a line (see the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Lorrorio.Core;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public class Player
	{
		private readonly TextWriter _out;

		public Player(TextWriter output)
		{
			_out = output;
		}

		public void Execute(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return;
			}

			switch (words[0])
			{
				case "wait":
					// A little real time a frame lets the server's answers arrive, as they would on a device.
					for (float t = float.Parse(words[1], CultureInfo.InvariantCulture); t > 0f; t -= EngineHost.FrameTime)
					{
						EngineHost.Frame();
						Thread.Sleep(1);
					}
					break;
				case "tap":
					if (!Blocked())
					{
						EngineHost.Touch(new Vector2(Screen.width * 0.5f, Screen.height * 0.25f));
						EngineHost.Frame();
					}
					break;
				case "key":
					EngineHost.Key(KeyCode.Escape);
					EngineHost.Frame();
					break;
				case "pause":
				case "resume":
					EngineHost.ApplicationPause(words[0] == "pause");
					EngineHost.Frame();
					break;
				case "call":
					if (!Blocked())
					{
						Call(words[1], words.Skip(2).ToArray());
					}
					break;
				case "press":
					if (!Blocked())
					{
						Press(words[1]);
					}
					break;
				case "screen":
					PrintScreen();
					break;
				default:
					_out.WriteLine("unknown command: " + line);
					break;
			}
		}

		private bool Blocked()
		{
			if (UIManager.IsBlocked)
			{
				_out.WriteLine("[blocked]");
			}

			return UIManager.IsBlocked;
		}

		/// <summary>
		/// Calls a public method on the shown component of that type, as a button wired to it does;
		/// Type[i] picks the i-th of several.
		/// </summary>
		private void Call(string target, string[] args)
		{
			Match match = Regex.Match(target, @"^(\w+)(?:\[(\d+)\])?\.(\w+)$");
			Type type = typeof(Game).Assembly.GetTypes().First(x => x.Name == match.Groups[1].Value);
			Component component = Shown<Component>().Where(type.IsInstanceOfType)
				.ElementAtOrDefault(match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : 0);
			if (component == null)
			{
				_out.WriteLine("no button: " + target);
				return;
			}

			MethodInfo method = type.GetMethods().First(x => x.Name == match.Groups[3].Value && x.GetParameters().Length >= args.Length);
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				Type p = parameters[i].ParameterType;
				values[i] = i >= args.Length ? parameters[i].DefaultValue
					: p.IsEnum ? Enum.Parse(p, args[i], true) : Convert.ChangeType(args[i], p, CultureInfo.InvariantCulture);
			}
			method.Invoke(component, values);
		}

		/// <summary>
		/// Presses the shown button of that name.
		/// </summary>
		private void Press(string name)
		{
			Button button = Shown<Button>().FirstOrDefault(x => x.name == name && x.interactable);
			if (button == null)
			{
				_out.WriteLine("no button: " + name);
				return;
			}

			button.onClick.Invoke();
		}

		/// <summary>
		/// Prints the menu and the popup shown, their active texts, and the board's balls by slot.
		/// </summary>
		private void PrintScreen()
		{
			foreach (BaseUI ui in Active<BaseUI>().Where(x => x.UIState.IsShown).OrderBy(x => x is Popup ? 1 : 0))
			{
				_out.WriteLine((ui is Popup ? "popup: " : "menu: ") + ui.GetType().Name);
				foreach (Component text in ui.GetComponentsInChildren<Component>().Where(x => x is Text || x is TextMesh))
				{
					string value = text is Text t ? t.text : ((TextMesh)text).text;
					if (!string.IsNullOrEmpty(value))
					{
						_out.WriteLine("  " + text.name + ": " + value.Replace("\n", " "));
					}
				}
			}

			Grid grid = Active<Grid>().FirstOrDefault();
			if (grid != null)
			{
				_out.WriteLine("board: " + string.Join(" ", grid.Slots.Select(s => s.Ball != null ? s.Ball.Data.Points.ToString() : "-")));
			}
		}

		/// <summary>
		/// What the player can touch: the popup on top when one is shown, else the menu shown.
		/// </summary>
		private static IEnumerable<T> Shown<T>() where T : Component
		{
			FlowManager flow = FlowManager.Instance;
			BaseUI top = Active<BaseUI>().FirstOrDefault(x => x is Popup popup ? flow.IsCurrentPopup(popup) : flow.IsCurrentMenu((Menu)x));
			return top != null ? top.GetComponentsInChildren<T>() : Enumerable.Empty<T>();
		}

		private static IEnumerable<T> Active<T>() where T : Component
		{
			return UnityEngine.Object.FindObjectsOfType<T>().Where(x => x.gameObject.activeInHierarchy);
		}
	}
}
