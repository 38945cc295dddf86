/*
 * Maps each Open Sans weight to the font family string the current platform expects, as
 * OnPlatform<string> values. Each field lists two entries: Android takes the asset file name, a
 * '#', then the face name, and iOS takes the face name alone. Other code assigns these fields
 * straight to FontFamily properties, which relies on OnPlatform's implicit conversion to string. A
 * platform that is in neither list gets no entry from these fields.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
	public static class Fonts
	{
		/// <summary>
		/// The entry whose Platform list contains the running platform's name supplies the value,
		/// so the strings "Android" and "iOS" must match those platform names exactly.
		/// </summary>
		public static readonly OnPlatform<string> OpenSansBold = new OnPlatform<string>
		{
			Platforms =
			{
				new On
				{
					// On Android the part before '#' names the bundled font file and the part
					// after it names the family inside that file, so both halves must match the
					// asset.
					Platform = new List<string> { "Android" },
					Value = "OpenSans-Bold.ttf#OpenSans-Bold"
				},
				new On
				{
					Platform = new List<string> { "iOS" },
					Value = "OpenSans-Bold"
				}
			}
		};

		public static readonly OnPlatform<string> OpenSansItalic = new OnPlatform<string>
		{
			Platforms =
			{
				new On
				{
					Platform = new List<string> { "Android" },
					Value = "OpenSans-Italic.ttf#OpenSans-Italic"
				},
				new On
				{
					Platform = new List<string> { "iOS" },
					Value = "OpenSans-Italic"
				}
			}
		};

		public static readonly OnPlatform<string> OpenSansLight = new OnPlatform<string>
		{
			Platforms =
			{
				new On
				{
					Platform = new List<string> { "Android" },
					Value = "OpenSans-Light.ttf#OpenSans-Light"
				},
				new On
				{
					Platform = new List<string> { "iOS" },
					Value = "OpenSans-Light"
				}
			}
		};

		public static readonly OnPlatform<string> OpenSansRegular = new OnPlatform<string>
		{
			Platforms =
			{
				new On
				{
					Platform = new List<string> { "Android" },
					Value = "OpenSans-Regular.ttf#OpenSans-Regular"
				},
				new On
				{
					Platform = new List<string> { "iOS" },
					Value = "OpenSans-Regular"
				}
			}
		};

		public static readonly OnPlatform<string> OpenSansSemiBold = new OnPlatform<string>
		{
			Platforms =
			{
				new On
				{
					Platform = new List<string> { "Android" },
					Value = "OpenSans-SemiBold.ttf#OpenSans-SemiBold"
				},
				new On
				{
					Platform = new List<string> { "iOS" },
					Value = "OpenSans-SemiBold"
				}
			}
		};

		public static readonly OnPlatform<string> OpenSansSemiBoldItalic = new OnPlatform<string>
		{
			Platforms =
			{
				new On
				{
					// These strings spell Semibold with a lowercase b, unlike the field name; the
					// lookup uses the strings, not the field name.
					Platform = new List<string> { "Android" },
					Value = "OpenSans-SemiboldItalic.ttf#OpenSans-SemiboldItalic"
				},
				new On
				{
					Platform = new List<string> { "iOS" },
					Value = "OpenSans-SemiboldItalic"
				}
			}
		};
	}
}
