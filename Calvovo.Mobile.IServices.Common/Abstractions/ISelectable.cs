/*
 * Marks an item whose selected state can be read and changed.
 */
namespace Calvovo.Mobile.IServices.Common.Abstractions
{
	public interface ISelectable
	{
		bool IsSelected { get; set; }
	}
}
