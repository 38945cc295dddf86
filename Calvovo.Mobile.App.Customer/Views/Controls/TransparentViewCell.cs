/*
 * Empty ViewCell subclass; derived cells inherit plain ViewCell behavior.
 */
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
  public class TransparentViewCell: ViewCell {}
}
