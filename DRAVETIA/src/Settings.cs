using System;
using System.Collections.Generic;
using DRAVETIA.Core.Extensions;
using UnityEngine;

namespace DRAVETIA
{
	/// <summary>
	/// The values set here are the defaults: the settings fetched last time replace them from the SDK's
	/// start, and the fresh remote settings once they load.
	/// </summary>
	public class Settings
	{
		public enum VersionStatus
		{
			UP_TO_DATE,
			SHOULD_UPDATE,
			MUST_UPDATE
		}

		public string VersionShouldMin;
		public string VersionMustMin;
		public IDictionary<string, object> Game = new Dictionary<string, object>();
		public bool DebugMode;
		public float BackgroundEventUploadRepeatRateSeconds = 30;

		/// <summary>
		/// Raised in the player loop once the remote settings have replaced the values above.
		/// </summary>
		public event Action OnSettingsLoaded;

		public VersionStatus CheckVersion()
		{
			if (Compare(Application.version, VersionMustMin) < 0)
				return VersionStatus.MUST_UPDATE;
			if (Compare(Application.version, VersionShouldMin) < 0)
				return VersionStatus.SHOULD_UPDATE;
			return VersionStatus.UP_TO_DATE;
		}

		internal void Load(IDictionary<string, object> remote, bool loaded)
		{
			Game = remote.GetValueOrDefault("Game", Game);
			VersionShouldMin = remote.GetValueOrDefault("VersionShouldMin", VersionShouldMin);
			VersionMustMin = remote.GetValueOrDefault("VersionMustMin", VersionMustMin);
			if (loaded && OnSettingsLoaded != null)
				OnSettingsLoaded();
		}

		/// <summary>
		/// Dotted numeric compare ("2.10" is above "2.9"); missing or non-numeric parts count as 0, an unset minimum
		/// never blocks.
		/// </summary>
		private static int Compare(string version, string min)
		{
			if (string.IsNullOrEmpty(min))
				return 0;
			string[] a = (version ?? "").Split('.'), b = min.Split('.');
			for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
			{
				int difference = Part(a, i) - Part(b, i);
				if (difference != 0)
					return difference;
			}
			return 0;
		}

		private static int Part(string[] parts, int i)
		{
			int number;
			return i < parts.Length && int.TryParse(parts[i], out number) ? number : 0;
		}
	}
}
