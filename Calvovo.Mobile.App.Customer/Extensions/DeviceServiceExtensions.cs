/*
 * Opens the device's dialer or mail handler by turning a phone number or email address into a tel:
 * or mailto: URI and passing it to OpenUri.
 */
using Prism.Services;
using System;

namespace Calvovo.Mobile.App.Customer.Extensions
{
    public static class DeviceServiceExtensions
    {
        public static void Call(this IDeviceService deviceService, string phoneNumber)
        {
            deviceService.OpenUri(new Uri($"tel:{phoneNumber}"));
        }

        public static void Email(this IDeviceService deviceService, string emailAddress)
        {
            deviceService.OpenUri(new Uri($"mailto:{emailAddress}"));
        }
    }
}
