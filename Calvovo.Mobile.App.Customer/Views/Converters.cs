/*
 * Exposes one shared instance of each value converter, plus nullable true and false constants, as
 * static readonly fields. All of them are created once, when the class is first used, and every
 * reference to a field gets that same object.
 */
using Calvovo.Mobile.App.Customer.Views.ValueConverters;
using Calvovo.Mobile.IServices.Common.Views.ValueConverters;

namespace Calvovo.Mobile.App.Customer.Views
{
	public static class Converters
	{
		public static readonly bool? BoolTrue = true;
		public static readonly bool? BoolFalse = false;
		/// <summary>
		/// Each converter instance is shared by everything that references it, so any state a
		/// converter kept between calls would leak across all of its uses.
		/// </summary>
		public static readonly DaySuffixConverter DaySuffixConverter = new DaySuffixConverter();
		public static readonly EventArgsPassThroughConverter EventArgsPassThroughConverter = new EventArgsPassThroughConverter();
		public static readonly FirstCharConverter FirstCharConverter = new FirstCharConverter();
		public static readonly FormattedDateTimeStringConverter FormattedDateTimeStringConverter = new FormattedDateTimeStringConverter();
		public static readonly FormattedNumberConverter FormattedNumberConverter = new FormattedNumberConverter();
		public static readonly FormattedSubtitleConverter FormattedSubtitleConverter = new FormattedSubtitleConverter();
		public static readonly FormattedTitleConverter FormattedTitleConverter = new FormattedTitleConverter();
		public static readonly LowerCaseConverter LowerCaseConverter = new LowerCaseConverter();
		public static readonly InverseBoolConverter InverseBoolConverter = new InverseBoolConverter();
		public static readonly IsNotNullConverter IsNotNullConverter = new IsNotNullConverter();
		public static readonly StringAsBoolConverter StringAsBoolConverter = new StringAsBoolConverter();
		public static readonly StripFirstCharConverter StripFirstCharConverter = new StripFirstCharConverter();
		public static readonly UpperCaseConverter UpperCaseConverter = new UpperCaseConverter();
	}
}
