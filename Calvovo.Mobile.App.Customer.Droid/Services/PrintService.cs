/*
 * Provides the Android print abstraction; Print takes a file path and returns without acting on
 * it.
 */
using Android.Content;
using Android.Print;
using Calvovo.Mobile.App.Customer.Abstractions;

namespace Calvovo.Mobile.App.Customer.Droid.Services
{
    public class PrintService : IPrintService
    {
        public void Print(string filePath)
        {
        }
    }
}
