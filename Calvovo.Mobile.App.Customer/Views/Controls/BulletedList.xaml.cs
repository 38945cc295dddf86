/*
 * A content view with a two-way bindable font size and a bindable list of strings. It also exposes
 * a bullet font size that is always the font size plus a fixed offset.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public partial class BulletedList : ContentView
    {
        /// <summary>
        /// The fixed amount added to FontSize to get BulletFontSize.
        /// </summary>
        private int bulletFontSizeOffset = 10;

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(
            "FontSize",
            typeof(double),
            typeof(BulletedList),
            (double)0,
            BindingMode.TwoWay); 

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            "ItemsSource",
            typeof(List<string>),
            typeof(BulletedList),
            null,
            BindingMode.TwoWay); 

        /// <summary>
        /// This value is computed on each read and is not a bindable property itself. With the
        /// default FontSize of 14 it returns 24.
        /// </summary>
        public double BulletFontSize
        {
            get
            {
                return (double)this.GetValue(FontSizeProperty) + bulletFontSizeOffset;
            }
        }

        public double FontSize
        {
            get
            { 
                return (double)this.GetValue(FontSizeProperty);
            }

            set
            {
                this.SetValue(FontSizeProperty, value);
            } 
        }

        public List<string> ItemsSource
        {
            get
            {
                return (List<string>)this.GetValue(ItemsSourceProperty);
            }

            set
            {
                this.SetValue(ItemsSourceProperty, value);
            } 
        }

        public BulletedList()
        {
            // FontSize is set before InitializeComponent, so it already holds 14 when the XAML
            // content is built.
            this.FontSize = 14;

            InitializeComponent();
        }
    }
}
