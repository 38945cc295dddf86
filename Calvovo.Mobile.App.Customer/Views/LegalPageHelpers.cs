namespace Calvovo.Mobile.App.Customer.Views
{
	using System;
	using Xamarin.Forms;

	/// <summary>
	/// Static class for Legal Pages Helpers.
	/// </summary>
	public static class LegalPageHelpers
	{
		/// <summary>
		/// Tablet margins are fractions of the design width: 12.5% for SmallTablet and 15% for
		/// Tablet.
		/// </summary>
		private static readonly double CommonHorizontalDesignMargin = (double)new OnIdiomExtended<double>
		{ SmallPhone = 25,  Phone = 40,  SmallTablet = SizingUtilities.DesignWidth * 0.125, Tablet = SizingUtilities.DesignWidth * 0.15 };

		private static readonly double CommonVerticalDesignMargin = (double)new OnIdiomExtended<double>
		{ SmallPhone = 20,  Phone = 22,  SmallTablet = 36, Tablet = 46 };

		/// <summary>
		/// Gets common horizontal defined margin.
		/// </summary>
		public static readonly Thickness CommonHorizontalMargin =
			new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);

		/// <summary>
		/// Gets common vertical defined margin.
		/// </summary>
		public static readonly Thickness CommonVerticalMargin =
			new Thickness(0, 0, 0, SizingUtilities.WidthRatio * CommonVerticalDesignMargin);

		/// <summary>
		/// Gets header's shadow height.
		/// </summary>
		public static readonly double HeaderShadowHeight =
			Device.RuntimePlatform.Equals("Android") ? 10 : 12;

		/// <summary>
		/// Gets header's title label size offset.
		/// </summary>
		public static readonly double HeaderTitleLabelFontSizeOffset =
			SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
			{ SmallPhone = 1,  Phone = 2,  SmallTablet = 12, Tablet = 18 };

		/// <summary>
		/// Gets title's container spacing.
		/// </summary>
		public static readonly double TitleContainerSpacing =
			SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
			{ SmallPhone = 6,  Phone = 7,  SmallTablet = 9, Tablet = 12 };

		/// <summary>
		/// Gets subtitle's font size.
		/// </summary>
		public static readonly double SubtitleFontSize =
			SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double>
			{ SmallPhone = 14,  Phone = 16,  SmallTablet = 23, Tablet = 28 };

		/// <summary>
		/// Adds a style to a html markup.
		/// </summary>
		/// <param name="style">The style.</param>
		/// <param name="html">The html markup.</param>
		/// <returns>A string with the new html.</returns>
		public static string AddStyleToHtml(string style, string html)
		{
			// A null html returns null, and html without "</style>" comes back unchanged. The
			// style is inserted before every closing style tag. For example, "a{}</style>" with
			// "b{}" becomes "a{} b{} </style>".
			return html?
				.Replace("</style>", $" {style} </style>");
		}
	}
}
