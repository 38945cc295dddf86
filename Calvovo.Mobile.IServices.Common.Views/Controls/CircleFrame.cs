/*
 * Keeps a frame circular: when its laid-out height or width changes, the other side is requested
 * to match and the corner radius becomes half the smaller side.
 */
using System;
using Xamarin.Forms;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
	public class CircleFrame : Frame
	{
		float CornerRadius { get; set; }
		Thickness Padding { get; set; }

		public CircleFrame()
		{
            base.Padding = new Thickness (0);
			HasShadow = false;
		}

		protected override void OnPropertyChanged (string propertyName = null)
		{
			base.OnPropertyChanged (propertyName);

			if (propertyName.Equals (HeightProperty.PropertyName))
			{
				WidthRequest = Height;
				UpdateCornerRadius ();
			}
			else if (propertyName.Equals (WidthProperty.PropertyName))
			{
				HeightRequest = Width;
				UpdateCornerRadius ();
			}
		}

		void UpdateCornerRadius ()
		{
			// Height 80 and width 60 give a radius of 30; a negative size is clamped to 0 first.
			base.CornerRadius = (float)Math.Max (Math.Min (Height, Width), 0) / 2f;
		}
    }
}
