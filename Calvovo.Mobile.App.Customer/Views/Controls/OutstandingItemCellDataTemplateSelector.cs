/*
 * Chooses one of four outstanding-item cell layouts for each list item from its declared cell
 * type. The four templates are built once and reused for every item. Each selection also stores
 * the container's binding context on the returned template as the command context.
 */
namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    using Views.Abstractions;
    using Views.Models;
    using Xamarin.Forms;

    public class OutstandingItemCellDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate dateFieldCellTemplate;

        private readonly DataTemplate noActionsCellTemplate;

        private readonly DataTemplate oneActionCellTemplate;

        private readonly DataTemplate twoActionCellTemplate;

        public OutstandingItemCellDataTemplateSelector()
        {
            // Each template is created once and shared by every item that selects it.
            dateFieldCellTemplate = new DataTemplate(typeof(OutstandingItemCellDateField));
            noActionsCellTemplate = new DataTemplate(typeof(OutstandingItemCellNoAction));
            oneActionCellTemplate = new DataTemplate(typeof(OutstandingItemCellOneAction));
            twoActionCellTemplate = new DataTemplate(typeof(OutstandingItemCellTwoAction));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var outstandingItemCell = item as IOutstandingItemCell;

            // The no-action layout is the default for items that are not IOutstandingItemCell and
            // for CellType values that no case matches.
            var template = noActionsCellTemplate;
            if (outstandingItemCell != null)
            {
                switch (outstandingItemCell.CellType)
				{
                    case OutstandingItemTypeCell.DateFieldCell:
                        template = dateFieldCellTemplate;
                        break;
                    case OutstandingItemTypeCell.NoActionCell:
                        template = noActionsCellTemplate;
                        break;
                    case OutstandingItemTypeCell.OneActionCell:
                        template = oneActionCellTemplate;
                        break;
                    case OutstandingItemTypeCell.TwoActionCell:
                        template = twoActionCellTemplate;
                        break;
                }
            }
            // The value is written on the shared template instance, so each call replaces the
            // context left by the previous selection. The container must not be null here.
            template.SetValue(OutstandingItemCellBase.CommandContextProperty, container.BindingContext);

            return template;
        }
    }
}
