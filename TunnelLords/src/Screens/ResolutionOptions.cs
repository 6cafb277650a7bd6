/*
 * Tracks one resolution both as a display string, "Resolution: W x H", and as an index into a
 * fixed list of standard sizes. Stepping and size lookup use the index. The string can hold any
 * size, so a non-standard size is shown as set while the index falls back to the default entry.
 */
using System;

namespace TunnelLords.Screens
{
	class ResolutionOptions
	{
		public string CurrentResolutionOption { get; private set; }
		/// <summary>
		/// Index 2 is "1280 x 720".
		/// </summary>
		private const int defaultResolutionIndex = 2;
		public readonly string[] StandardResolutions = 
		{
			"800 x 600",
			"1024 x 768",
			"1280 x 720",
			"1280 x 800",
			"1280 x 1024",
			"1366 x 768",
			"1440 x 900",
			"1536 x 864",
			"1600 x 900",
			"1680 x 1050",
			"1920 x 1080",
			"1920 x 1200"
		};

		int resolutionIndex = defaultResolutionIndex;

		const string resolutionOption = "Resolution: ";

		public void SetResolution(int width, int height)
		{
			CurrentResolutionOption = resolutionOption + FormatResolution(width, height);
			SetResolutionIndex();
		}

		private void SetResolutionIndex()
		{
			for (int i = 0; i < StandardResolutions.Length; i++)
			{
				// Looks for each standard text inside the display string; the first match wins.
				if (CurrentResolutionOption.Contains(StandardResolutions[i]))
				{
					resolutionIndex = i;
					return;
				}
			}

			resolutionIndex = defaultResolutionIndex;
		}

		public void SetToDefaultResolutionOption()
		{
			resolutionIndex = defaultResolutionIndex;
			FormatResolutionOption(resolutionIndex);
		}

		private void FormatResolutionOption(int resolutionIndex)
		{
			CurrentResolutionOption = resolutionOption + StandardResolutions[resolutionIndex];
		}

		private string FormatResolutionOption(int width, int height)
		{
			return resolutionOption + FormatResolution(width, height);
		}

		private string FormatResolution(int width, int height)
		{
			return width + " x " + height;
		}

		public void GetCurrentResolutionOption(out int width, out int height)
		{
			// Splitting "1280 x 720" on 'x' gives "1280 " and " 720". Int32.Parse accepts the
			// surrounding spaces, giving 1280 and 720.
			string[] parseValue = StandardResolutions[resolutionIndex].Split(new[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);

			width = Int32.Parse(parseValue[0]);
			height = Int32.Parse(parseValue[1]);
		}

		public bool UsingStandardResolution()
		{
			foreach (string standardResolution in StandardResolutions)
			{
				if (CurrentResolutionOption.Contains(standardResolution))
					return true;
			}

			return false;
		}

		public void UpdateStandardResolutionChange(bool increaseResolution)
		{
			// Stepping wraps: increasing from index 11 gives 0, and decreasing from 0 gives 11.
			// The display string is then rebuilt from the index.
			if (!UsingStandardResolution()) resolutionIndex = defaultResolutionIndex;
			
			else if (increaseResolution)
			{
				resolutionIndex++;
				if (resolutionIndex >= StandardResolutions.Length)
					resolutionIndex = 0;
			}
			else
			{
				resolutionIndex--;
				if (resolutionIndex < 0)
					resolutionIndex = StandardResolutions.Length - 1;
			}

			FormatResolutionOption(resolutionIndex);
		}
	}
}
