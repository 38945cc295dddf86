/*
 * Supplies the Android implementations of the app's platform services to the Unity container. Each
 * service is built once here and registered as an instance, so every resolution of its interface
 * returns that same object. MainActivity hands this initializer to App at startup.
 */
using Prism.Ioc;
using Calvovo.Mobile.App.Customer.Droid.Services;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.IServices.Common.Android.Services;
using Calvovo.Mobile.IServices.Common.Services;
using Calvovo.Mobile.IServices.Common.Models;
using Microsoft.Practices.Unity;
using Calvovo.Mobile.IServices.Common.Android;

namespace Calvovo.Mobile.App.Customer.Droid
{
    public class AndroidInitializer : Prism.Unity.IPlatformInitializer
    {
        public void RegisterTypes(IUnityContainer container)
        {
            // The account store service is wrapped by hand around a new SecureStorageAccountStore
            // rather than being resolved from the container.
            ISecureStorageAccountStoreService accountStore = new SecureStorageAccountStoreService(new SecureStorageAccountStore());
            container.RegisterInstance<ISecureStorageAccountStoreService>(accountStore);

            IDeviceCapabilityService smsHelper = new DeviceCapabilityService();
            container.RegisterInstance<IDeviceCapabilityService>(smsHelper);

            IDisplay display = new DisplayService();
            container.RegisterInstance<IDisplay>(display);

            IDateTimeHelper dateTimeHelper = new DateTimeHelper();
            container.RegisterInstance<IDateTimeHelper>(dateTimeHelper);

            IAppDocumentHelper appDocumentHelper = new AppDocumentHelper();
            container.RegisterInstance<IAppDocumentHelper>(appDocumentHelper);

            IPrintService printService = new PrintService();
            container.RegisterInstance<IPrintService>(printService);

            // In Unity, registering the same interface again later replaces this instance.
            ICookieService cookieService = new CookieService();
            container.RegisterInstance<ICookieService>(cookieService);
        }
    }
}
