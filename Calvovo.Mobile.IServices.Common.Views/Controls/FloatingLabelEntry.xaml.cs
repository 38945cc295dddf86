using System;

using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
	/// <summary>
	/// Representation for an entire Entry view, with its label, icon and other similar aspects.
	/// </summary>
	public partial class FloatingLabelEntry : ContentView
	{
		private volatile bool unfocusing;

		public FloatingLabelEntry()
		{
			InitializeComponent();

			// Handlers are attached after InitializeComponent, because the named child views do
			// not exist before it runs.
			input.Focused += Input_Focused;
			input.Unfocused += Input_Unfocused;
			input.PropertyChanged += Input_PropertyChanged;

			// The initial icon is the hidden one. IsPassword defaults to false and raises no
			// change until it is set to true.
			inputIcon.Source = ImageSource.FromFile(SecureTextIconHidden);

			floatingLabelSpacer.PropertyChanged += FloatingLabelSpacer_PropertyChanged;
		}

		#region Bindable properties

		public static readonly BindableProperty BottomLabelAutomationIdProperty =
			BindableProperty.Create(nameof(BottomLabelAutomationId), typeof(string), typeof(FloatingLabelEntry), null,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateBottomLabelAutomationId());

		/// <summary>
		/// The automation id for bottomLabel.
		/// </summary>
		/// <value>The bottom label automation identifier.</value>
		public string BottomLabelAutomationId
		{
			get => (string)GetValue(BottomLabelAutomationIdProperty);
			set => SetValue(BottomLabelAutomationIdProperty, value);
		}

		/// <summary>
		/// Error colour and text also drive the floating label and line colours, so both parts are
		/// refreshed.
		/// </summary>
		public static readonly BindableProperty ErrorTextColorProperty =
			BindableProperty.Create(nameof(ErrorTextColor), typeof(Color), typeof(FloatingLabelEntry), Color.FromHex("#FF1744"),
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					var item = bindable as FloatingLabelEntry;
					item.UpdateBottomLabel();
					item.UpdateLabelAndLine();
				});

		/// <summary>
		/// Color of the error text.
		/// </summary>
		/// <value>The color of the error text.</value>
		public Color ErrorTextColor
		{
			get => (Color)GetValue(ErrorTextColorProperty);
			set => SetValue(ErrorTextColorProperty, value);
		}

		/// <summary>
		/// Setting or clearing the error switches the bottom text between error and helper, and
		/// recolours the label and line.
		/// </summary>
		public static readonly BindableProperty ErrorTextProperty =
			BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(FloatingLabelEntry), null,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					var item = bindable as FloatingLabelEntry;
					item.UpdateBottomLabel();
					item.UpdateLabelAndLine();
				});

		/// <summary>
		/// Error text.
		/// </summary>
		/// <value>The error text.</value>
		public string ErrorText
		{
			get => (string)GetValue(ErrorTextProperty);
			set => SetValue(ErrorTextProperty, value);
		}

		public static readonly BindableProperty FloatingLabelAutomationIdProperty =
			BindableProperty.Create(nameof(FloatingLabelAutomationId), typeof(string), typeof(FloatingLabelEntry), null,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateFloatingLabelAutomationId());

		/// <summary>
		/// The automation id for floatingLabel.
		/// </summary>
		/// <value>The floating label automation identifier.</value>
		public string FloatingLabelAutomationId
		{
			get => (string)GetValue(FloatingLabelAutomationIdProperty);
			set => SetValue(FloatingLabelAutomationIdProperty, value);
		}

		public static readonly BindableProperty HelperTextColorProperty =
			BindableProperty.Create(nameof(HelperTextColor), typeof(Color), typeof(FloatingLabelEntry), Color.FromHex("#757575"),
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateBottomLabel());

		/// <summary>
		/// Color of the helper text.
		/// </summary>
		/// <value>The color of the helper text.</value>
		public Color HelperTextColor
		{
			get => (Color)GetValue(HelperTextColorProperty);
			set => SetValue(HelperTextColorProperty, value);
		}

		public static readonly BindableProperty HelperTextProperty =
			BindableProperty.Create(nameof(HelperText), typeof(string), typeof(FloatingLabelEntry), null,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateBottomLabel());

		/// <summary>
		/// Helper text.
		/// </summary>
		/// <value>The helper text.</value>
		public string HelperText
		{
			get => (string)GetValue(HelperTextProperty);
			set => SetValue(HelperTextProperty, value);
		}

		public static readonly BindableProperty InputAutomationIdProperty =
			BindableProperty.Create(nameof(InputAutomationId), typeof(string), typeof(FloatingLabelEntry), null,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateInputAutomationId());

		/// <summary>
		/// The automation id for input.
		/// </summary>
		/// <value>The input automation identifier.</value>
		public string InputAutomationId
		{
			get => (string)GetValue(InputAutomationIdProperty);
			set => SetValue(InputAutomationIdProperty, value);
		}

		public static readonly BindableProperty InputFontFamilyProperty =
			BindableProperty.Create(nameof(InputFontFamily), typeof(string), typeof(FloatingLabelEntry), Font.Default.FontFamily);

		/// <summary>
		/// The font family associated with the text text.
		/// </summary>
		/// <value>The input font family.</value>
		public string InputFontFamily
		{
			get => (string)GetValue(InputFontFamilyProperty);
			set => SetValue(InputFontFamilyProperty, value);
		}

		public static readonly BindableProperty InputFontSizeProperty =
			BindableProperty.Create(nameof(InputFontSize), typeof(double), typeof(FloatingLabelEntry), 16d);

		/// <summary>
		/// The font size associated with the text text.
		/// </summary>
		/// <value>The input font size.</value>
		public double InputFontSize
		{
			get => (double)GetValue(InputFontSizeProperty);
			set => SetValue(InputFontSizeProperty, value);
		}

		public static readonly BindableProperty InputKeyboardProperty =
			BindableProperty.Create(nameof(InputKeyboard), typeof(Keyboard), typeof(FloatingLabelEntry), null);

		/// <summary>
		/// The keyboard to be shown when the entry is focused.
		/// </summary>
		/// <value>The input keyboard.</value>
		public Keyboard InputKeyboard
		{
			get => (Keyboard)GetValue(InputKeyboardProperty);
			set => SetValue(InputKeyboardProperty, value);
		}

		public static readonly BindableProperty InputTextColorProperty =
			BindableProperty.Create(nameof(InputTextColor), typeof(Color), typeof(FloatingLabelEntry), Color.FromHex("#212121"));

		/// <summary>
		/// The input text color.
		/// </summary>
		/// <value>The color of the input text.</value>
		public Color InputTextColor
		{
			get => (Color)GetValue(InputTextColorProperty);
			set => SetValue(InputTextColorProperty, value);
		}

		/// <summary>
		/// Two-way by default, so the value can flow back to the bound source. Any change re-places
		/// the floating label.
		/// </summary>
		public static readonly BindableProperty InputTextProperty =
			BindableProperty.Create(nameof(InputText), typeof(string), typeof(FloatingLabelEntry), null, BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).AdjustFloatingLabel());

		/// <summary>
		/// The text itself, most likely used to be bound with an input.
		/// </summary>
		/// <value>The input text.</value>
		public string InputText
		{
			get => (string)GetValue(InputTextProperty);
			set => SetValue(InputTextProperty, value);
		}

		public static readonly BindableProperty IsPasswordProperty =
			BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(FloatingLabelEntry), false,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					var entry = bindable as FloatingLabelEntry;
					if (entry != null)
					{
						entry.UpdateSecureTextIcon();
						if (entry.IsPassword)
						{
							// Becoming a password field forces the plain keyboard, overriding any
							// InputKeyboard set earlier. A keyboard set afterwards replaces it
							// again. Turning IsPassword off does not restore the previous
							// keyboard.
							entry.InputKeyboard = Keyboard.Plain;
						}
					}
				});

		/// <summary>
		/// Indicates whether or not the entry is masking the input text. The visibility button will appear and disappear depending
		/// whether this is set or not.
		/// </summary>
		/// <value><c>true</c> if this instance is password; otherwise, <c>false</c>.</value>
		public bool IsPassword
		{
			get => (bool)GetValue(IsPasswordProperty);
			set => SetValue(IsPasswordProperty, value);
		}

		public static readonly BindableProperty LabelFontFamilyProperty =
			BindableProperty.Create(nameof(LabelFontFamily), typeof(string), typeof(FloatingLabelEntry), Font.Default.FontFamily);

		/// <summary>
		/// The font family associated with the label text.
		/// </summary>
		/// <value>The label font family.</value>
		public string LabelFontFamily
		{
			get => (string)GetValue(LabelFontFamilyProperty);
			set => SetValue(LabelFontFamilyProperty, value);
		}

        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(FloatingLabelEntry),
                                    int.MaxValue);

        /// <summary>
        /// Gets or sets the maximum length of the entry.
        /// </summary>
        /// <value>The maximum length.</value>
        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }
		public static readonly BindableProperty LabelFontSizeProperty =
			BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(FloatingLabelEntry), 12d);

		/// <summary>
		/// The font size associated with the label text.
		/// </summary>
		/// <value>The size of the label font.</value>
		public double LabelFontSize
		{
			get => (double)GetValue(LabelFontSizeProperty);
			set => SetValue(LabelFontSizeProperty, value);
		}

		public static readonly BindableProperty LabelTextProperty =
			BindableProperty.Create(nameof(LabelText), typeof(string), typeof(FloatingLabelEntry), null,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdatePlaceholder());

		/// <summary>
		/// The label text, that becomes a floating label when the entry has focus.
		/// </summary>
		/// <value>The label text.</value>
		public string LabelText
		{
			get => (string)GetValue(LabelTextProperty);
			set => SetValue(LabelTextProperty, value);
		}

		public static readonly BindableProperty LabelTextColorErrorProperty =
			BindableProperty.Create(nameof(LabelTextColorError), typeof(Color), typeof(FloatingLabelEntry), Color.FromHex("#FF1744"),
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateLabelAndLine());

		/// <summary>
		/// The color of the label text with an error.
		/// </summary>
		/// <value>The color of the error.</value>
		public Color LabelTextColorError
		{
			get => (Color)GetValue(LabelTextColorErrorProperty);
			set => SetValue(LabelTextColorErrorProperty, value);
		}

		public static readonly BindableProperty LabelTextColorFocusedProperty =
			BindableProperty.Create(nameof(LabelTextColorFocused), typeof(Color), typeof(FloatingLabelEntry), Color.FromHex("#757575"),
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateLabelAndLine());

		/// <summary>
		/// The color of the label text when the entry is focused.
		/// </summary>
		/// <value>The color of the label text focused.</value>
		public Color LabelTextColorFocused
		{
			get => (Color)GetValue(LabelTextColorFocusedProperty);
			set => SetValue(LabelTextColorFocusedProperty, value);
		}

		public static readonly BindableProperty LabelTextColorIdleProperty =
			BindableProperty.Create(nameof(LabelTextColorIdle), typeof(Color), typeof(FloatingLabelEntry), Color.FromHex("#757575"),
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateLabelAndLine());

		/// <summary>
		/// The color of the label text when the entry is not focused.
		/// </summary>
		/// <value>The color of the label text idle.</value>
		public Color LabelTextColorIdle
		{
			get => (Color)GetValue(LabelTextColorIdleProperty);
			set => SetValue(LabelTextColorIdleProperty, value);
		}

		public static readonly BindableProperty LineColorErrorProperty =
			BindableProperty.Create(nameof(LineColorError), typeof(Color), typeof(FloatingLabelEntry), Color.FromHex("#2979FF"),
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateLabelAndLine());

		/// <summary>
		/// The color of the line when the entry has an error.
		/// </summary>
		/// <value>The color of the error line.</value>
		public Color LineColorError
		{
			get => (Color)GetValue(LineColorErrorProperty);
			set => SetValue(LineColorErrorProperty, value);
		}

		public static readonly BindableProperty LineColorFocusedProperty =
			BindableProperty.Create(nameof(LineColorFocused), typeof(Color), typeof(FloatingLabelEntry), Color.FromHex("#2979FF"),
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateLabelAndLine());

		/// <summary>
		/// The color of the line when the entry has focus.
		/// </summary>
		/// <value>The color of the line focused.</value>
		public Color LineColorFocused
		{
			get => (Color)GetValue(LineColorFocusedProperty);
			set => SetValue(LineColorFocusedProperty, value);
		}

		public static readonly BindableProperty LineColorIdleProperty =
			BindableProperty.Create(nameof(LineColorIdle), typeof(Color), typeof(FloatingLabelEntry), Color.FromHex("#949494"),
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateLabelAndLine());

		/// <summary>
		/// The color of the line when the entry does not have focus.
		/// </summary>
		/// <value>The color of the line idle.</value>
		public Color LineColorIdle
		{
			get => (Color)GetValue(LineColorIdleProperty);
			set => SetValue(LineColorIdleProperty, value);
		}

		public static readonly BindableProperty PlaceHolderColorProperty =
			BindableProperty.Create(nameof(PlaceHolderColor), typeof(Color), typeof(FloatingLabelEntry), Color.FromHex("#949494"),
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdatePlaceholder());

		/// <summary>
		/// The placeholder text color.
		/// </summary>
		/// <value>The color of the place holder.</value>
		public Color PlaceHolderColor
		{
			get => (Color)GetValue(PlaceHolderColorProperty);
			set => SetValue(PlaceHolderColorProperty, value);
		}

		public static readonly BindableProperty PlaceHolderTextProperty =
			BindableProperty.Create(nameof(PlaceHolderText), typeof(string), typeof(FloatingLabelEntry), null,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdatePlaceholder());

		/// <summary>
		/// The text displayed in the input when the entry has focus.
		/// </summary>
		/// <value>The place holder text.</value>
		public string PlaceHolderText
		{
			get => (string)GetValue(PlaceHolderTextProperty);
			set => SetValue(PlaceHolderTextProperty, value);
		}

		public static readonly BindableProperty SecureTextIconHiddenProperty =
			BindableProperty.Create(nameof(SecureTextIconHidden), typeof(string), typeof(FloatingLabelEntry), "invisibility.png",
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateSecureTextIcon());

		/// <summary>
		/// The icon displayed when the entry masks the text.
		/// </summary>
		/// <value>The secure text icon hidden.</value>
		public string SecureTextIconHidden
		{
			get => (string)GetValue(SecureTextIconHiddenProperty);
			set => SetValue(SecureTextIconHiddenProperty, value);
		}

		public static readonly BindableProperty SecureTextIconVisibleProperty =
			BindableProperty.Create(nameof(SecureTextIconVisible), typeof(string), typeof(FloatingLabelEntry), "visibility.png",
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateSecureTextIcon());

		/// <summary>
		/// The icon displayed when the entry unmasks the text.
		/// </summary>
		/// <value>The secure text icon visible.</value>
		public string SecureTextIconVisible
		{
			get => (string)GetValue(SecureTextIconVisibleProperty);
			set => SetValue(SecureTextIconVisibleProperty, value);
		}

		public static readonly BindableProperty SpaceAboveInputProperty =
			BindableProperty.Create(nameof(SpaceAboveInput), typeof(double), typeof(FloatingLabelEntry), 8d,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateSpacing());

		/// <summary>
		/// The spacing that separates the entry from the top.
		/// </summary>
		/// <value>The space above input.</value>
		public double SpaceAboveInput
		{
			get => (double)GetValue(SpaceAboveInputProperty);
			set => SetValue(SpaceAboveInputProperty, value);
		}

		public static readonly BindableProperty SpaceBelowInputLineProperty =
			BindableProperty.Create(nameof(SpaceBelowInputLine), typeof(double), typeof(FloatingLabelEntry), 8d,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateSpacing());

		/// <summary>
		/// The spacing that separates the input line from the end of the element.
		/// </summary>
		/// <value>The space below input line.</value>
		public double SpaceBelowInputLine
		{
			get => (double)GetValue(SpaceBelowInputLineProperty);
			set => SetValue(SpaceBelowInputLineProperty, value);
		}

		public static readonly BindableProperty SpaceBelowInputProperty =
			BindableProperty.Create(nameof(SpaceBelowInput), typeof(double), typeof(FloatingLabelEntry), 8d,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateSpacing());

		/// <summary>
		/// The spacing that separates the entry from the input line.
		/// </summary>
		/// <value>The space below input.</value>
		public double SpaceBelowInput
		{
			get => (double)GetValue(SpaceBelowInputProperty);
			set => SetValue(SpaceBelowInputProperty, value);
		}

		public static readonly BindableProperty ThickInputLineProperty =
			BindableProperty.Create(nameof(ThickInputLine), typeof(bool), typeof(FloatingLabelEntry), false,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					var entry = bindable as FloatingLabelEntry;
					if (entry != null)
					{
						if (entry.ThickInputLine)
						{
							entry.inputLine.HeightRequest = 2;
							// A thick line is 2 units high and spans grid rows 4 and 5. A thin
							// line is 1 unit high in row 5 only.
							Grid.SetRow(entry.inputLine, 4);
							Grid.SetRowSpan(entry.inputLine, 2);
						}
						else
						{
							entry.inputLine.HeightRequest = 1;
							Grid.SetRow(entry.inputLine, 5);
							Grid.SetRowSpan(entry.inputLine, 1);
						}
					}
				});

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:Calvovo.Mobile.IServices.Common.Views.Controls.FloatingLabelEntry"/> thick input line.
		/// </summary>
		/// <value><c>true</c> if thick input line; otherwise, <c>false</c>.</value>
		public bool ThickInputLine
		{
			get => (bool)GetValue(ThickInputLineProperty);
			set => SetValue(ThickInputLineProperty, value);
		}

		public static readonly BindableProperty VisibilityImageAutomationIdProperty =
			BindableProperty.Create(nameof(VisibilityImageAutomationId), typeof(string), typeof(FloatingLabelEntry), null,
				propertyChanged: (bindable, oldValue, newValue) => (bindable as FloatingLabelEntry).UpdateVisibilityImageAutomationId());

		/// <summary>
		/// The automation id for inputIcon.
		/// </summary>
		/// <value>The visibility image automation identifier.</value>
		public string VisibilityImageAutomationId
		{
			get => (string)GetValue(VisibilityImageAutomationIdProperty);
			set => SetValue(VisibilityImageAutomationIdProperty, value);
		}

		#endregion Bindable properties

		#region Properties

		/// <summary>
		/// Text made only of whitespace counts as no error.
		/// </summary>
		private bool HasErrorText => !string.IsNullOrWhiteSpace(ErrorText);

		#endregion Properties

		#region Methods

		/// <summary>
		/// If the floating label is at the placeholder placement, this method will anchor the floating label
		/// back to the entry if the entry has text (not focused).
		/// This method will also keep floating label at the placeholder placement if the entry has no text.
		/// </summary>
		private void AdjustFloatingLabel()
		{
			// While focused, the focus animation owns the label's position, so layout changes must
			// not move it.
			if (!input.IsFocused && !unfocusing)
			{
				// The Y check skips the snap when the label already sits at the input's Y.
				if (string.IsNullOrEmpty(InputText) && Math.Abs(floatingLabel.Y - input.Y) > double.Epsilon)
				{
					// The offset is measured from the spacer, which assumes the label's
					// untranslated position matches the spacer. For example, a spacer at Y 8 and
					// an input at Y 30 give a TranslationY of 22.
					floatingLabel.TranslationY = input.Y - floatingLabelSpacer.Y;
					floatingLabel.FontSize = InputFontSize;
					floatingLabel.HeightRequest = input.Height;
				}
				else if (!string.IsNullOrEmpty(InputText) && Math.Abs(floatingLabel.TranslationY) > double.Epsilon)
				{
					floatingLabel.TranslationY = 0;
					floatingLabel.FontSize = LabelFontSize;
					floatingLabel.HeightRequest = floatingLabelSpacer.Height;
				}
			}
		}

		private void FloatingLabelSpacer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Height stays non-positive until the spacer has been measured, and the bottom row
			// height depends on that measurement.
			if (e.PropertyName.Equals(VisualElement.HeightProperty.PropertyName) && floatingLabelSpacer.Height > 0)
			{
				UpdateBottomLabel();
			}
		}

		private void Grid_Tapped(object sender, EventArgs e)
		{
			// Focusing is only requested when the entry is not already focused.
			if (!input.IsFocused)
			{
				input.Focus();
			}
		}

		private void Image_Tapped(object sender, EventArgs e)
		{
			// Let the entry know we have already handled the tap event.
			inputIcon.TapNeedsHandling = false;

			// Taps toggle only the inner entry's masking, not IsPassword. On non-password fields
			// they only clear the tap flag.
			if (IsPassword)
			{
				if (input.IsPassword)
				{
					input.IsPassword = false;
					inputIcon.Source = ImageSource.FromFile(SecureTextIconVisible);
				}
				else
				{
					input.IsPassword = true;
					inputIcon.Source = ImageSource.FromFile(SecureTextIconHidden);
				}

				// XF bug found in Android.
				if (Device.RuntimePlatform.Equals("Android"))
				{
					// The font family must change to a different value and then back. Setting the
					// same value again would raise no property change, and the font would not be
					// reapplied after the masking switch.
					input.FontFamily = null;
					input.FontFamily = InputFontFamily;
				}
			}
		}

		private void Input_Focused(object sender, FocusEventArgs e)
		{
			UpdateLabelAndLine();

			var animation = new Animation();

			// The label only animates up when the field is empty and the label is still lowered.
			// With text, it already sits at the top.
			if (string.IsNullOrEmpty(input.Text) && Math.Abs(floatingLabel.TranslationY) > double.Epsilon)
			{
				var labelTranslationAnimation = new Animation(y => { floatingLabel.TranslationY = y; },
					floatingLabel.TranslationY, 0, Easing.CubicInOut);
				var labelFontSizeAnimation = new Animation(y => { floatingLabel.FontSize = y; },
					floatingLabel.FontSize, floatingLabelSpacer.FontSize, Easing.CubicInOut);
				var labelHeightRequestAnimation = new Animation(y => { floatingLabel.HeightRequest = y; },
					floatingLabel.Height, floatingLabelSpacer.Height, Easing.Linear);
				animation.Add(0, 1, labelTranslationAnimation);
				animation.Add(0, 1, labelFontSizeAnimation);
				animation.Add(0, 1, labelHeightRequestAnimation);
			}

			// Cross-fades the two lines: inputLine2 carries the focused or error colour, and
			// inputLine carries the idle or error colour.
			var opacityAnimationIn = new Animation(y => { inputLine2.Opacity = y; }, 0, 1, Easing.SinOut);
			var opacityAnimationOut = new Animation(y => { inputLine.Opacity = y; }, 1, 0, Easing.SinOut);

			animation.Add(0, 1, opacityAnimationIn);
			animation.Add(0, 1, opacityAnimationOut);

			// Both focus handlers commit under the same owner and name. Committing one therefore
			// replaces a running one, and a quick focus and unfocus do not run two label
			// animations at once. The placeholder is only restored once the label has finished
			// moving up, so the two never overlap.
			animation.Commit(floatingLabel, nameof(floatingLabel), 16, 250, null, (d, b) => { UpdatePlaceholder(); });
		}

		private void Input_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The placeholder offset is derived from input.Y and the input height, so any change
			// to either must recompute the label's position.
			if (e.PropertyName.Equals(VisualElement.YProperty.PropertyName) ||
				e.PropertyName.Equals(VisualElement.HeightProperty.PropertyName))
			{
				AdjustFloatingLabel();
			}
		}

		private void Input_Unfocused(object sender, FocusEventArgs e)
		{
			/*
			 * Little Trick / Fix for iOS
			 *
			 * This if statement is a trick for iOS. If we dont include it, the user will have to tap
			 * the entry twice in some cases to get focus again. We CAN'T detect by UITouchPhase.Ended
			 * because that doesn't work for PasswordCells and ImageCells, because we have to let these entries
			 * use the event for some buttons (tap a field and text changes). So here's this thing.
			 */
			if (Device.RuntimePlatform.Equals("iOS") && inputIcon.TapNeedsHandling && !input.IsFocused)
			{
				input.Focus();

				// Returning here skips all unfocus styling, the placeholder update and the
				// animation, so the label and lines keep their focused state.
				return;
			}

			// This flag is true only while this handler runs. AdjustFloatingLabel skips its
			// instant snap while the flag is set, so layout changes made by the updates below
			// cannot jump the label ahead of the animation that follows.
			unfocusing = true;

			UpdateLabelAndLine();
			// The placeholder is updated before the animation starts, so it disappears at once
			// while the label slides down into its spot.
			UpdatePlaceholder();

			var animation = new Animation();

			// The label is lowered only when the field is empty and the label currently sits at
			// the top (no translation).
			if (string.IsNullOrEmpty(input.Text) && Math.Abs(floatingLabel.TranslationY) < double.Epsilon)
			{
				var labelTranslationAnimation = new Animation(y => { floatingLabel.TranslationY = y; },
					0, input.Y - floatingLabelSpacer.Y, Easing.CubicInOut);
				var labelFontSizeAnimation = new Animation(y => { floatingLabel.FontSize = y; },
					floatingLabelSpacer.FontSize, input.FontSize, Easing.CubicInOut);
				var labelHeightRequestAnimation = new Animation(y => { floatingLabel.HeightRequest = y; },
					floatingLabel.Height, input.Height, Easing.Linear);

				animation.Add(0, 1, labelFontSizeAnimation);
				animation.Add(0, 1, labelTranslationAnimation);
				animation.Add(0, 1, labelHeightRequestAnimation);
			}

			// This reverses the focus cross-fade, bringing the idle line back and hiding the
			// focused line.
			var opacityAnimationIn = new Animation(y => { inputLine2.Opacity = y; }, 1, 0, Easing.SinOut);
			var opacityAnimationOut = new Animation(y => { inputLine.Opacity = y; }, 0, 1, Easing.SinOut);

			animation.Add(0, 1, opacityAnimationIn);
			animation.Add(0, 1, opacityAnimationOut);

			animation.Commit(floatingLabel, nameof(floatingLabel), 16, 250);

			unfocusing = false;
		}

		private void UpdateBottomLabel()
		{
			// Error text takes precedence over helper text. Only one of them is shown, in its own
			// colour.
			if (HasErrorText)
			{
				bottomLabel.TextColor = ErrorTextColor;
				bottomLabel.Text = ErrorText;
				bottomLabel.IsVisible = true;

				UpdateBottomLabelRowHeight();
			}
			else if (!string.IsNullOrWhiteSpace(HelperText))
			{
				bottomLabel.TextColor = HelperTextColor;
				bottomLabel.Text = HelperText;
				bottomLabel.IsVisible = true;

				UpdateBottomLabelRowHeight();
			}
			else
			{
				bottomLabel.Text = string.Empty;
				bottomLabel.IsVisible = false;

				// With nothing to show, the row collapses to zero height.
				bottomLabelRow.Height = new GridLength(0);
			}
		}

		private void UpdateBottomLabelAutomationId()
		{
			bottomLabel.AutomationId = BottomLabelAutomationId;
		}

		private void UpdateBottomLabelRowHeight()
		{
			// On Android the bottom row gets an explicit height based on line count. Other
			// platforms use star sizing.
			if (Device.RuntimePlatform.Equals("Android"))
			{
				/*
				 * This if statement makes sure the this method executes when the floatingLabelSpacer has been measured.
				 * If we execute this method without checking for a valid height in floatingLabelSpacer,
				 * the value returned by this method could be wrong because "maxLines" wouldn't be taken.
				 */
				if (floatingLabelSpacer.Height > 0)
				{
					// Rounds the measured text height to a whole number of label lines, using the
					// spacer height as one line. For example, with a 20-unit line, a measured 55
					// has remainder 15, which is over half a line, so the result is 60. A measured
					// 50 has remainder 10, which is not over 10, so it stays 40. The grid width is
					// the width available for the text.
					var heightRaw = bottomLabel.MeasureTextHeight(grid.Width);
					var heightLines = floatingLabelSpacer.Height;
					var heightRemainder = heightRaw % heightLines;
					var heightRounded = heightRaw - heightRemainder;

					if (heightRemainder > heightLines / 2)
					{
						heightRounded += heightLines;
					}

					/*
					 * The bottom label height is dependent of the measurement of floatingLabelSpacer and
					 * the parent layout width. That's not available in the OnAppearing event, so
					 * here's an invocation in the main thread to make sure that we have that value.
					 */
					Device.BeginInvokeOnMainThread(() => { bottomLabelRow.Height = new GridLength(heightRounded); });
				}
			}
			else
			{
				bottomLabelRow.Height = GridLength.Star;
			}
		}

		private void UpdateFloatingLabelAutomationId()
		{
			floatingLabel.AutomationId = FloatingLabelAutomationId;
		}

		private void UpdateInputAutomationId()
		{
			input.AutomationId = InputAutomationId;
		}

		private void UpdateLabelAndLine()
		{
			if (input.IsFocused)
			{
				floatingLabel.TextColor = HasErrorText ? LabelTextColorError : LabelTextColorFocused;
			}
			else
			{
				floatingLabel.TextColor = HasErrorText ? LabelTextColorError : LabelTextColorIdle;
			}

			var lineColor = HasErrorText ? LineColorError : LineColorIdle;

			// A fully transparent line colour fades the line out instead of painting it. When the
			// line comes back from zero opacity, its colour is set before it fades in.
			if (lineColor.A.Equals(0))
			{
				inputLine.FadeTo(0, 250);
			}
			else
			{
				if (inputLine.Opacity.Equals(0))
				{
					inputLine.BackgroundColor = lineColor;
					inputLine.FadeTo(1, 250);
				}
				else
				{
					inputLine.BackgroundColor = lineColor;
				}
			}

			// inputLine2 is recoloured even while unfocused, so it already has the right colour
			// when focus fades it in.
			inputLine2.BackgroundColor = HasErrorText ? LineColorError : LineColorFocused;
		}

		private void UpdatePlaceholder()
		{
			if (input != null)
			{
				input.PlaceholderColor = PlaceHolderColor;

				// Without a label, the placeholder is always shown. With a label, the placeholder
				// shows only while focused, because the unfocused empty field shows the label in
				// the placeholder's place.
				if (string.IsNullOrEmpty(LabelText))
				{
					input.Placeholder = PlaceHolderText;
				}
				else
				{
					if (input.IsFocused)
					{
						input.Placeholder = PlaceHolderText;
					}
					else
					{
						input.Placeholder = string.Empty;
					}
				}
			}
		}

		private void UpdateSecureTextIcon()
		{
			// Non-password fields show the visible icon. Password fields start with the hidden
			// icon, matching the masked state.
			if (!IsPassword)
			{
				inputIcon.Source = ImageSource.FromFile(SecureTextIconVisible);
			}
			else
			{
				inputIcon.Source = ImageSource.FromFile(SecureTextIconHidden);
			}
		}

		private void UpdateSpacing()
		{
			spaceAboveInputBox.HeightRequest = SpaceAboveInput;
			spaceBelowInputBox.HeightRequest = SpaceBelowInput;
			spaceBelowInputLineBox.HeightRequest = SpaceBelowInputLine;

			// The spacer boxes and their grid rows are given the same height, so the two never
			// disagree.
			spaceAboveInputRow.Height = new GridLength(SpaceAboveInput);
			spaceBelowInputRow.Height = new GridLength(SpaceBelowInput);
			spaceBelowInputLineRow.Height = new GridLength(SpaceBelowInputLine);
		}

		private void UpdateVisibilityImageAutomationId()
		{
			inputIcon.AutomationId = VisibilityImageAutomationId;
		}

		#endregion Methods
	}
}
