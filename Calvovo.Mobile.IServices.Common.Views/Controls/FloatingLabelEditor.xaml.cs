/*
 * Implements a text editor control whose caption label rests over the empty input and animates up
 * and shrinks when the input gains focus or holds text, with a second underline that fades in
 * while focused. Bindable properties feed a small set of Update methods that push colors, texts,
 * automation ids and spacing onto the named child elements, while the focus handlers run 250 ms
 * animations on the caption and the two lines. AdjustFloatingLabel snaps the caption into place
 * without animation when InputText or the input's position or size changes outside a focus
 * transition, and the unfocusing flag keeps it out of the way during Input_Unfocused. A bottom
 * label shows ErrorText in preference to HelperText and, on Android, has its row height rounded to
 * a whole multiple of the spacer's height.
 */
using System;
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
	public partial class FloatingLabelEditor : ContentView
	{
		/// <summary>
		/// Child elements named in the markup exist only after InitializeComponent, so the handlers
		/// are attached afterwards; the spacer's PropertyChanged is watched so the bottom label row
		/// can be sized once the spacer has a real height.
		/// </summary>
		public FloatingLabelEditor()
		{
			InitializeComponent();

			input.Focused += Input_Focused;
			input.TextChanged += Input_TextChanged;
			input.Unfocused += Input_Unfocused;

			input.PropertyChanged += Input_PropertyChanged;
			floatingLabelSpacer.PropertyChanged += FloatingLabelSpacer_PropertyChanged;
		}



		#region Bindable Properties

		/// <summary>
		/// The three automation id properties each copy their value onto one child (bottom label,
		/// caption or input) through a one-line Update method, so ids set on this control land on
		/// the inner elements.
		/// </summary>
		public static readonly BindableProperty BottomLabelAutomationIdProperty =
			BindableProperty.Create(nameof(BottomLabelAutomationId),
				typeof(string),
				typeof(FloatingLabelEditor),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateBottomLabelAutomationId());

		/// <summary>
		/// Refreshes both the bottom label and the caption and line colors when the error color
		/// changes.
		/// </summary>
		public static readonly BindableProperty ErrorTextColorProperty =
			BindableProperty.Create(nameof(ErrorTextColor),
				typeof(Color),
				typeof(FloatingLabelEditor),
				defaultValue: Color.FromHex("FF1744"),
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					var floatingLabelEditorControl = bindable as FloatingLabelEditor;
					floatingLabelEditorControl.UpdateBottomLabel();
					floatingLabelEditorControl.UpdateLabelAndLine();
				});

		/// <summary>
		/// Setting ErrorText to anything but null or whitespace switches the bottom label to error
		/// mode and turns the caption and both lines to their error colors; clearing it falls back
		/// to HelperText.
		/// </summary>
		public static readonly BindableProperty ErrorTextProperty =
			BindableProperty.Create(nameof(ErrorText),
				typeof(string),
				typeof(FloatingLabelEditor),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					var floatingLabelEditorControl = bindable as FloatingLabelEditor;
					floatingLabelEditorControl.UpdateBottomLabel();
					floatingLabelEditorControl.UpdateLabelAndLine();
				});

		public static readonly BindableProperty FloatingLabelAutomationIdProperty =
			BindableProperty.Create(nameof(FloatingLabelAutomationId),
				typeof(string),
				typeof(FloatingLabelEditor),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateFloatingLabelAutomationId());

		/// <summary>
		/// Helper text and its color only reach the bottom label, and show only while no error text
		/// is set.
		/// </summary>
		public static readonly BindableProperty HelperTextColorProperty =
			BindableProperty.Create(nameof(HelperTextColor),
				typeof(Color),
				typeof(FloatingLabelEditor),
				defaultValue: Color.FromHex("757575"),
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateBottomLabel());

		public static readonly BindableProperty HelperTextProperty =
			BindableProperty.Create(nameof(HelperText),
				typeof(string),
				typeof(FloatingLabelEditor),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateBottomLabel());

		public static readonly BindableProperty InputAutomationIdProperty =
			BindableProperty.Create(nameof(InputAutomationId),
				typeof(string),
				typeof(FloatingLabelEditor),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateInputAutomationId());

		public static readonly BindableProperty InputFontFamilyProperty =
			BindableProperty.Create(nameof(InputFontFamily),
				typeof(string),
				typeof(FloatingLabelEditor),
				defaultValue: Font.Default.FontFamily,
				defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// AdjustFloatingLabel gives the caption this size when it snaps down over the empty input.
		/// </summary>
		public static readonly BindableProperty InputFontSizeProperty =
			BindableProperty.Create(nameof(InputFontSize),
				typeof(double),
				typeof(FloatingLabelEditor),
				defaultValue: 16D,
				defaultBindingMode: BindingMode.TwoWay);

		public static readonly BindableProperty InputKeyboardProperty =
			BindableProperty.Create(nameof(InputKeyboard),
				typeof(Keyboard),
				typeof(FloatingLabelEditor),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay);

		public static readonly BindableProperty InputTextColorProperty =
			BindableProperty.Create(nameof(InputTextColor),
				typeof(Color),
				typeof(FloatingLabelEditor),
				defaultValue: Color.FromHex("212121"),
				defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// Like most properties here, this one defaults to TwoWay. Each change re-runs
		/// AdjustFloatingLabel so the caption matches whether the box holds text.
		/// </summary>
		public static readonly BindableProperty InputTextProperty =
			BindableProperty.Create(nameof(InputText),
				typeof(string),
				typeof(FloatingLabelEditor),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).AdjustFloatingLabel());

		public static readonly BindableProperty LabelFontFamilyProperty =
			BindableProperty.Create(nameof(LabelFontFamily),
				typeof(string),
				typeof(FloatingLabelEditor),
				defaultValue: Font.Default.FontFamily,
				defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// The caption size AdjustFloatingLabel restores when text is present; the focus animation
		/// instead targets the spacer's font size.
		/// </summary>
		public static readonly BindableProperty LabelFontSizeProperty =
			BindableProperty.Create(nameof(LabelFontSize),
				typeof(double),
				typeof(FloatingLabelEditor),
				defaultValue: 12D,
				defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// Used by UpdateLabelAndLine for the caption whenever error text is set, whether or not
		/// the input is focused.
		/// </summary>
		public static readonly BindableProperty LabelTextColorErrorProperty =
			BindableProperty.Create(nameof(LabelTextColorError),
				typeof(Color),
				typeof(FloatingLabelEditor),
				defaultValue: Color.FromHex("FF1744"),
				defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// The focused and idle caption colors apply only while no error text is set.
		/// </summary>
		public static readonly BindableProperty LabelTextColorFocusedProperty =
			BindableProperty.Create(nameof(LabelTextColorFocused),
				typeof(Color),
				typeof(FloatingLabelEditor),
				defaultValue: Color.FromHex("757575"),
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateLabelAndLine());

		public static readonly BindableProperty LabelTextColorIdleProperty =
			BindableProperty.Create(nameof(LabelTextColorIdle),
				typeof(Color),
				typeof(FloatingLabelEditor),
				defaultValue: Color.FromHex("757575"),
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateLabelAndLine());

		/// <summary>
		/// A change here also re-runs UpdatePlaceholder, since the placeholder is shown under
		/// different conditions when a caption exists.
		/// </summary>
		public static readonly BindableProperty LabelTextProperty =
			BindableProperty.Create(nameof(LabelText),
				typeof(string),
				typeof(FloatingLabelEditor),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					var floatingLabelEditorControl = bindable as FloatingLabelEditor;
					floatingLabelEditorControl.UpdateLabelAndLine();
					floatingLabelEditorControl.UpdatePlaceholder();
				});

		/// <summary>
		/// While error text is present, LineColorError replaces both the idle line color and the
		/// focus line color.
		/// </summary>
		public static readonly BindableProperty LineColorErrorProperty =
			BindableProperty.Create(nameof(LineColorError),
				typeof(Color),
				typeof(FloatingLabelEditor),
				defaultValue: Color.FromHex("2979FF"),
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateLabelAndLine());

		public static readonly BindableProperty LineColorFocusedProperty =
			BindableProperty.Create(nameof(LineColorFocused),
				typeof(Color),
				typeof(FloatingLabelEditor),
				defaultValue: Color.FromHex("2979FF"),
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateLabelAndLine());

		public static readonly BindableProperty LineColorIdleProperty =
			BindableProperty.Create(nameof(LineColorIdle),
				typeof(Color),
				typeof(FloatingLabelEditor),
				defaultValue: Color.FromHex("949494"),
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateLabelAndLine());

		public static readonly BindableProperty PlaceHolderColorProperty =
			BindableProperty.Create(nameof(PlaceHolderColor),
				typeof(Color),
				typeof(FloatingLabelEditor),
				defaultValue: Color.FromHex("949494"),
				defaultBindingMode: BindingMode.TwoWay);

		public static readonly BindableProperty PlaceHolderTextProperty =
			BindableProperty.Create(nameof(PlaceHolderText),
				typeof(string),
				typeof(FloatingLabelEditor),
				defaultValue: null,
				defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// Each of the three spacing values resizes both a spacer box and its grid row through
		/// UpdateSpacing.
		/// </summary>
		public static readonly BindableProperty SpaceAboveInputProperty =
			BindableProperty.Create(nameof(SpaceAboveInput),
				typeof(double),
				typeof(FloatingLabelEditor),
				defaultValue: 8D,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateSpacing());

		public static readonly BindableProperty SpaceBelowInputLineProperty =
			BindableProperty.Create(nameof(SpaceBelowInputLine),
				typeof(double),
				typeof(FloatingLabelEditor),
				defaultValue: 8D,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateSpacing());

		public static readonly BindableProperty SpaceBelowInputProperty =
			BindableProperty.Create(nameof(SpaceBelowInput),
				typeof(double),
				typeof(FloatingLabelEditor),
				defaultValue: 8D,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEditor).UpdateSpacing());

		/// <summary>
		/// Thick mode gives the idle line height 2 and moves it to row 4 spanning two rows; thin
		/// mode puts a 1-unit line in row 5 alone. The null check guards the as-cast.
		/// </summary>
		public static readonly BindableProperty ThickInputLineProperty =
			BindableProperty.Create(nameof(ThickInputLine),
				typeof(bool),
				typeof(FloatingLabelEditor),
				defaultValue: false,
				defaultBindingMode: BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					var floatingLabelEditorControl = bindable as FloatingLabelEditor;

					if (floatingLabelEditorControl != null)
						if (floatingLabelEditorControl.ThickInputLine)
						{
							floatingLabelEditorControl.inputLine.HeightRequest = 2D;
							Grid.SetRow(floatingLabelEditorControl.inputLine, 4);
							Grid.SetRowSpan(floatingLabelEditorControl.inputLine, 2);
						}
						else
						{
							floatingLabelEditorControl.inputLine.HeightRequest = 1D;
							Grid.SetRow(floatingLabelEditorControl.inputLine, 5);
							Grid.SetRowSpan(floatingLabelEditorControl.inputLine, 1);
						}
				});

		public string BottomLabelAutomationId
		{
			get { return (string)GetValue(BottomLabelAutomationIdProperty); }
			set { SetValue(BottomLabelAutomationIdProperty, value); }
		}

		public string ErrorText
		{
			get { return (string)GetValue(ErrorTextProperty); }
			set { SetValue(ErrorTextProperty, value); }
		}

		public Color ErrorTextColor
		{
			get { return (Color)GetValue(ErrorTextColorProperty); }
			set { SetValue(ErrorTextColorProperty, value); }
		}

		public string FloatingLabelAutomationId
		{
			get { return (string)GetValue(FloatingLabelAutomationIdProperty); }
			set { SetValue(FloatingLabelAutomationIdProperty, value); }
		}

		public string HelperText
		{
			get { return (string)GetValue(HelperTextProperty); }
			set { SetValue(HelperTextProperty, value); }
		}

		public Color HelperTextColor
		{
			get { return (Color)GetValue(HelperTextColorProperty); }
			set { SetValue(HelperTextColorProperty, value); }
		}

		public string InputAutomationId
		{
			get { return (string)GetValue(InputAutomationIdProperty); }
			set { SetValue(InputAutomationIdProperty, value); }
		}

		public string InputFontFamily
		{
			get { return (string)GetValue(InputFontFamilyProperty); }
			set { SetValue(InputFontFamilyProperty, value); }
		}

		public double InputFontSize
		{
			get { return (double)GetValue(InputFontSizeProperty); }
			set { SetValue(InputFontSizeProperty, value); }
		}

		public Keyboard InputKeyboard
		{
			get { return (Keyboard)GetValue(InputKeyboardProperty); }
			set { SetValue(InputKeyboardProperty, value); }
		}

		public string InputText
		{
			get { return (string)GetValue(InputTextProperty); }
			set { SetValue(InputTextProperty, value); }
		}

		public Color InputTextColor
		{
			get { return (Color)GetValue(InputTextColorProperty); }
			set { SetValue(InputTextColorProperty, value); }
		}

		public string LabelFontFamily
		{
			get { return (string)GetValue(LabelFontFamilyProperty); }
			set { SetValue(LabelFontFamilyProperty, value); }
		}

		public double LabelFontSize
		{
			get { return (double)GetValue(LabelFontSizeProperty); }
			set { SetValue(LabelFontSizeProperty, value); }
		}

		public string LabelText
		{
			get { return (string)GetValue(LabelTextProperty); }
			set { SetValue(LabelTextProperty, value); }
		}

		public Color LabelTextColorError
		{
			get { return (Color)GetValue(LabelTextColorErrorProperty); }
			set { SetValue(LabelTextColorErrorProperty, value); }
		}

		public Color LabelTextColorFocused
		{
			get { return (Color)GetValue(LabelTextColorFocusedProperty); }
			set { SetValue(LabelTextColorFocusedProperty, value); }
		}

		public Color LabelTextColorIdle
		{
			get { return (Color)GetValue(LabelTextColorIdleProperty); }
			set { SetValue(LabelTextColorIdleProperty, value); }
		}

		public Color LineColorError
		{
			get { return (Color)GetValue(LineColorErrorProperty); }
			set { SetValue(LineColorErrorProperty, value); }
		}

		public Color LineColorFocused
		{
			get { return (Color)GetValue(LineColorFocusedProperty); }
			set { SetValue(LineColorFocusedProperty, value); }
		}

		public Color LineColorIdle
		{
			get { return (Color)GetValue(LineColorIdleProperty); }
			set { SetValue(LineColorIdleProperty, value); }
		}

		public Color PlaceHolderColor
		{
			get { return (Color)GetValue(PlaceHolderColorProperty); }
			set { SetValue(PlaceHolderColorProperty, value); }
		}

		public string PlaceHolderText
		{
			get { return (string)GetValue(PlaceHolderTextProperty); }
			set { SetValue(PlaceHolderTextProperty, value); }
		}

		public double SpaceAboveInput
		{
			get { return (double)GetValue(SpaceAboveInputProperty); }
			set { SetValue(SpaceAboveInputProperty, value); }
		}

		public double SpaceBelowInput
		{
			get { return (double)GetValue(SpaceBelowInputProperty); }
			set { SetValue(SpaceBelowInputProperty, value); }
		}

		public double SpaceBelowInputLine
		{
			get { return (double)GetValue(SpaceBelowInputLineProperty); }
			set { SetValue(SpaceBelowInputLineProperty, value); }
		}

		public bool ThickInputLine
		{
			get { return (bool)GetValue(ThickInputLineProperty); }
			set { SetValue(ThickInputLineProperty, value); }
		}

		#endregion



		#region Event Handlers

		/// <summary>
		/// UpdateBottomLabelRowHeight does nothing while the spacer height is zero, so this re-runs
		/// the bottom label once the spacer reports a positive height.
		/// </summary>
		private void FloatingLabelSpacer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(HeightProperty.PropertyName) && floatingLabelSpacer.Height > 0D)
				UpdateBottomLabel();
		}

		/// <summary>
		/// Tapping the surrounding area moves focus into the input; the check avoids focusing it a
		/// second time.
		/// </summary>
		private void Grid_Tapped(object sender, EventArgs e)
		{
			if (!input.IsFocused)
				input.Focus();
		}

		/// <summary>
		/// Colors the caption and lines for focus first, then builds one parent animation whose
		/// children all run over the same 0 to 1 span.
		/// </summary>
		private void Input_Focused(object sender, FocusEventArgs e)
		{
			UpdateLabelAndLine();

			var super = new Animation();

			// Moves the caption up only if the input is empty and the caption is still displaced;
			// with text present it is already up. Example: a caption lowered by 24 animates
			// TranslationY from 24 to 0 while its font eases to the spacer's size and its height
			// to the spacer's height.
			if (String.IsNullOrEmpty(input.Text) && Math.Abs(floatingLabel.TranslationY) > Double.Epsilon)
			{
				var childTranslationY = new Animation(y => floatingLabel.TranslationY = y, floatingLabel.TranslationY, 0D, Easing.CubicInOut);
				var childFontSize = new Animation(f => floatingLabel.FontSize = f, floatingLabel.FontSize, floatingLabelSpacer.FontSize, Easing.CubicInOut);
				var childHeightRequest = new Animation(h => floatingLabel.HeightRequest = h, floatingLabel.Height, floatingLabelSpacer.Height);

				super.Add(0D, 1D, childTranslationY);
				super.Add(0D, 1D, childFontSize);
				super.Add(0D, 1D, childHeightRequest);
			}

			// Cross-fades the lines: the focus line inputLine2 fades in while the idle line fades
			// out.
			var inputLine2Fade = new Animation(o => inputLine2.Opacity = o, 0D, 1D, Easing.SinOut);
			var inputLineFade = new Animation(o => inputLine.Opacity = o, 1D, 0D, Easing.SinOut);

			super.Add(0D, 1D, inputLine2Fade);
			super.Add(0D, 1D, inputLineFade);

			// Both focus handlers commit under the handle name "floatingLabel" on the caption, so
			// a new focus change replaces an animation still in flight; the placeholder check runs
			// when the animation finishes.
			super.Commit(floatingLabel, "floatingLabel", length: 250U, finished: (d, b) => UpdatePlaceholder());
		}

		/// <summary>
		/// The caption's lowered position and height are derived from input.Y and input.Height, so
		/// layout changes to either re-run AdjustFloatingLabel.
		/// </summary>
		private void Input_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(YProperty.PropertyName) || e.PropertyName.Equals(HeightProperty.PropertyName))
				AdjustFloatingLabel();
		}

		/// <summary>
		/// Typing or clearing text can toggle the placeholder.
		/// </summary>
		private void Input_TextChanged(object sender, TextChangedEventArgs e) => UpdatePlaceholder();

		/// <summary>
		/// input.IsFocused is already false here, so the flag stops AdjustFloatingLabel, if it is
		/// triggered while this handler runs, from snapping the caption before the animation is set
		/// up.
		/// </summary>
		private void Input_Unfocused(object sender, FocusEventArgs e)
		{
			unfocusing = true;

			UpdateLabelAndLine();
			UpdatePlaceholder();

			var super = new Animation();

			// Lowers the caption only when the input is empty and the caption is currently up,
			// with TranslationY near zero. Example: spacer at Y 0 and input at Y 24 give a
			// downward move of 24, while the font and height grow to the input's.
			if (String.IsNullOrEmpty(input.Text) && Math.Abs(floatingLabel.TranslationY) < Double.Epsilon)
			{
				var childTranslationY = new Animation(y => floatingLabel.TranslationY = y, 0D, input.Y - floatingLabelSpacer.Y, Easing.CubicInOut);
				var childFontSize = new Animation(f => floatingLabel.FontSize = f, floatingLabelSpacer.FontSize, input.FontSize, Easing.CubicInOut);
				var childHeightRequest = new Animation(h => floatingLabel.HeightRequest = h, floatingLabel.Height, input.Height);

				super.Add(0D, 1D, childFontSize);
				super.Add(0D, 1D, childTranslationY);
				super.Add(0D, 1D, childHeightRequest);
			}

			// Reverse cross-fade: the focus line fades out and the idle line fades back in.
			var inputLine2Fade = new Animation(o => inputLine2.Opacity = o, 1D, 0D, Easing.SinOut);
			var inputLineFade = new Animation(o => inputLine.Opacity = o, 0D, 1D, Easing.SinOut);

			super.Add(0D, 1D, inputLine2Fade);
			super.Add(0D, 1D, inputLineFade);

			super.Commit(floatingLabel, "floatingLabel", length: 250U);

			// Cleared right after Commit returns, so the flag covers only this synchronous setup
			// and not the 250 ms animation itself.
			unfocusing = false;
		}

		#endregion



		#region Custom Logic

		/// <summary>
		/// Set only for the duration of Input_Unfocused and read by AdjustFloatingLabel.
		/// </summary>
		private volatile bool unfocusing;

		/// <summary>
		/// Whitespace-only error text counts as no error everywhere this is used.
		/// </summary>
		private bool HasErrorText => !String.IsNullOrWhiteSpace(ErrorText);

		/// <summary>
		/// Snaps the caption without animation, and only while the input neither has focus nor is
		/// mid-unfocus, since the focus handlers animate it themselves. Empty text with the caption
		/// not level with the input moves it down to the input's spot at input size; text present
		/// with the caption still displaced restores it to the top at LabelFontSize.
		/// </summary>
		private void AdjustFloatingLabel()
		{
			if (!input.IsFocused && !unfocusing)
			{
				if (String.IsNullOrEmpty(InputText) && Math.Abs(floatingLabel.Y - input.Y) > Double.Epsilon)
				{
					floatingLabel.TranslationY = input.Y - floatingLabelSpacer.Y;
					floatingLabel.FontSize = InputFontSize;
					floatingLabel.HeightRequest = input.Height;
				}
				else if (!String.IsNullOrEmpty(InputText) && Math.Abs(floatingLabel.TranslationY) > Double.Epsilon)
				{
					floatingLabel.TranslationY = 0D;
					floatingLabel.FontSize = LabelFontSize;
					floatingLabel.HeightRequest = floatingLabelSpacer.Height;
				}
			}
		}

		/// <summary>
		/// Error text wins over helper text; with neither, the label is emptied and hidden and its
		/// row collapsed to zero height.
		/// </summary>
		private void UpdateBottomLabel()
		{
			if (HasErrorText)
			{
				bottomLabel.TextColor = ErrorTextColor;
				bottomLabel.Text = ErrorText;
				bottomLabel.IsVisible = true;

				UpdateBottomLabelRowHeight();
			}
			else if (!String.IsNullOrWhiteSpace(HelperText))
			{
				bottomLabel.TextColor = HelperTextColor;
				bottomLabel.Text = HelperText;
				bottomLabel.IsVisible = true;

				UpdateBottomLabelRowHeight();
			}
			else
			{
				bottomLabel.Text = String.Empty;
				bottomLabel.IsVisible = false;

				bottomLabelRow.Height = new GridLength(0D);
			}
		}

		private void UpdateBottomLabelAutomationId() => bottomLabel.AutomationId = BottomLabelAutomationId;

		/// <summary>
		/// On Android the row is sized to the measured text height rounded to the nearest multiple
		/// of the spacer's height, with ties rounding down; other platforms give the row a star
		/// height. Example: spacer height 16 and text height 42 leave remainder 10, which exceeds
		/// 8, so the row becomes 32 + 16 = 48; a height of 40 leaves remainder 8 and stays at 32.
		/// </summary>
		private void UpdateBottomLabelRowHeight()
		{
			// With a zero spacer height the remainder of a double division would be NaN, so
			// nothing changes until FloatingLabelSpacer_PropertyChanged calls back with a real
			// height.
			if (Device.RuntimePlatform.Equals("Android"))
				if (floatingLabelSpacer.Height > 0D)
				{
					var testLabelHeight = bottomLabel.MeasureTextHeight(grid.Width);
					var relativeLabelHeight = floatingLabelSpacer.Height;
					var relativeLabelHeightStep = testLabelHeight % relativeLabelHeight;
					var measuredLabelHeight = testLabelHeight - relativeLabelHeightStep;

					if (relativeLabelHeightStep > relativeLabelHeight / 2D)
						measuredLabelHeight += relativeLabelHeight;

					Device.BeginInvokeOnMainThread(() => bottomLabelRow.Height = new GridLength(measuredLabelHeight));
				}
				else
					return;
			else
				bottomLabelRow.Height = GridLength.Star;
		}

		private void UpdateFloatingLabelAutomationId() => floatingLabel.AutomationId = FloatingLabelAutomationId;

		private void UpdateInputAutomationId() => input.AutomationId = InputAutomationId;

		/// <summary>
		/// The caption color follows both focus and error state; the idle line's color follows
		/// error state only.
		/// </summary>
		private void UpdateLabelAndLine()
		{
			if (input.IsFocused)
				floatingLabel.TextColor = HasErrorText ? LabelTextColorError : LabelTextColorFocused;
			else
				floatingLabel.TextColor = HasErrorText ? LabelTextColorError : LabelTextColorIdle;

			var color = HasErrorText ? LineColorError : LineColorIdle;

			// A fully transparent line color fades the idle line out instead of painting it; a
			// visible color on a hidden line is applied before the fade-in, so the line never
			// fades in with its old color.
			if (color.A.Equals(0D))
				inputLine.FadeTo(0D);
			else if (inputLine.Opacity.Equals(0D))
			{
				inputLine.BackgroundColor = color;
				inputLine.FadeTo(1D);
			}
			else
				inputLine.BackgroundColor = color;

			// The focus line takes the error color when there is error text and the focused color
			// otherwise; its visibility is left to the focus animations.
			inputLine2.BackgroundColor = HasErrorText ? LineColorError : LineColorFocused;
		}

		/// <summary>
		/// The placeholder shows only when PlaceHolderText is set. Without a caption it shows
		/// whenever the input is empty; with a caption it shows only while focused and empty,
		/// because an unfocused empty input has the caption resting over it.
		/// </summary>
		private void UpdatePlaceholder()
		{
			// The null-conditional comparison is false when inputPlaceholder is null, so the
			// update is skipped if either child is missing.
			if (inputPlaceholder?.IsVisible != null && input != null)
				if (!String.IsNullOrEmpty(PlaceHolderText))
					if (String.IsNullOrEmpty(LabelText))
						inputPlaceholder.IsVisible = String.IsNullOrEmpty(input.Text);
					else if (input.IsFocused && String.IsNullOrEmpty(input.Text))
						inputPlaceholder.IsVisible = true;
					else
						inputPlaceholder.IsVisible = false;
				else
					inputPlaceholder.IsVisible = false;
		}

		/// <summary>
		/// Each spacing value is written both to the spacer box's HeightRequest and to its row's
		/// fixed height, keeping the two in agreement.
		/// </summary>
		private void UpdateSpacing()
		{
			spaceAboveInputBox.HeightRequest = SpaceAboveInput;
			spaceBelowInputBox.HeightRequest = SpaceBelowInput;
			spaceBelowInputLineBox.HeightRequest = SpaceBelowInputLine;

			spaceAboveInputRow.Height = new GridLength(SpaceAboveInput);
			spaceBelowInputRow.Height = new GridLength(SpaceBelowInput);
			spaceBelowInputLineRow.Height = new GridLength(SpaceBelowInputLine);
		}

		#endregion
	}
}
