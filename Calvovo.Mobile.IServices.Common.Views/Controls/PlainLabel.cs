/*
 * A Label subclass that adds a settable MeasureTextHeight delegate mapping a double to an int.
 */
using Xamarin.Forms;
using System;

namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
    public sealed class PlainLabel : Label
    {
        public Func<double,int> MeasureTextHeight { get; set; }
        public PlainLabel()
        {
        }
    }
}
