/*
 * JSON Patch operation names, written in lower case to match the standard's op strings.
 */
namespace Calvovo.Mobile.IServices.Common.Models
{
	internal enum JsonPatchOperation
	{
		add,
		remove,
        replace,
        move,
        copy,
        test
	}
}
