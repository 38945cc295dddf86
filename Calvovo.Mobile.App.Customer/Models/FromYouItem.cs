/*
 * Plain property bag for one list item: title, subtitle, identifier, file name, source and image
 * format.
 */
namespace Calvovo.Mobile.App.Customer.Models
{
    class FromYouItem
    {
        public string FileName { get; set; }
        public string Identifier { get; set; }
        public string ImageFormat { get; set; }
        public string Source { get; set; }
        public string Subtitle { get; set; }
        public string Title { get; set; }
    }
}
