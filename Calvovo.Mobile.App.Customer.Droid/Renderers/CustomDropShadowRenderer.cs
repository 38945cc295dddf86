using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomDropShadow), typeof(CustomDropShadowRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
    /// <summary>
    /// Draws a frame over a shadow drawable that sits around its content.
    /// </summary>
    public class CustomDropShadowRenderer : FrameRenderer
    {
        #region Variables
        /// <summary>
        /// Shadow thickness in Forms units, used both as negative margin and as padding.
        /// </summary>
        private const int elementBorder = 10;
        #endregion

        #region Properties
        private CustomDropShadow TypedElement => Element as CustomDropShadow;
        #endregion

        #region Constructor
        public CustomDropShadowRenderer(Android.Content.Context context) : base(context) { }
        #endregion

        #region Methods
        #region Override
        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                DrawBorder();
            }
        }
        #endregion

        private void DrawBorder()
        {
            if (TypedElement != null)
            {
                //Dado que utilizamos una sombra del tipo InsetBox, debemos añadir una margen negativo para que el contenido/hijo se pueda renderizar de forma correcta.
                TypedElement.Margin = new Thickness(-elementBorder, -elementBorder, -elementBorder, -elementBorder);
                // The padding offsets the negative margin, so content stays where it was while the
                // shadow fills the extra 10 on each side.
                TypedElement.Padding = new Thickness(elementBorder, elementBorder, elementBorder, elementBorder);

                //Definimos el drawable con la imagen que tiene la información de la sombra.
                ViewGroup.SetBackgroundResource(Resource.Drawable.shadow);
            }
        }

        #endregion
    }
}
