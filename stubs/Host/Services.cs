// Stands in for the phone (Android host): the platform services AndroidInitializer registers, as plain stand-ins kept in the host's app-data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Services;
using Microsoft.Practices.Unity;
using Newtonsoft.Json;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Calvovo.Host
{
    /// <summary>What AndroidInitializer registers: one instance of each service.</summary>
    public class HostInitializer : Prism.Unity.IPlatformInitializer
    {
        public HostInitializer(string dataFolder)
        {
            DataFolder = dataFolder;
            DeviceCapability = new HostDeviceCapabilityService();
        }

        public string DataFolder { get; }

        public HostDeviceCapabilityService DeviceCapability { get; }

        public void RegisterTypes(IUnityContainer container)
        {
            container.RegisterInstance<ISecureStorageAccountStoreService>(new SecureStorageAccountStoreService(new HostAccountStore(Path.Combine(DataFolder, "accounts.json"))));
            container.RegisterInstance<IDeviceCapabilityService>(DeviceCapability);
            container.RegisterInstance<IDisplay>(new HostDisplay());
            container.RegisterInstance<IDateTimeHelper>(new HostDateTimeHelper());
            container.RegisterInstance<IAppDocumentHelper>(new HostDocumentHelper(Path.Combine(DataFolder, "files")));
            container.RegisterInstance<IPrintService>(new HostPrintService());
            container.RegisterInstance<ICookieService>(new HostCookieService());
        }
    }

    /// <summary>The phone's account store: accounts per service id in a JSON file.</summary>
    public class HostAccountStore : IAccountStoreService
    {
        private readonly string path;
        private readonly object gate = new object();

        public HostAccountStore(string path) { this.path = path; }

        public void Delete(Account account, string serviceId) => Change(serviceId, list => list.RemoveAll(a => a.Username == account.Username));

        public Task DeleteAsync(Account account, string serviceId) { Delete(account, serviceId); return Task.CompletedTask; }

        public IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (gate) return Read().TryGetValue(serviceId, out var list) ? list : new List<Account>();
        }

        public Task<List<Account>> FindAccountsForServiceAsync(string serviceId) => Task.FromResult(FindAccountsForService(serviceId).ToList());

        /// <summary>An account with the same user name is replaced.</summary>
        public void Save(Account account, string serviceId) => Change(serviceId, list => { list.RemoveAll(a => a.Username == account.Username); list.Add(account); });

        public Task SaveAsync(Account account, string serviceId) { Save(account, serviceId); return Task.CompletedTask; }

        private void Change(string serviceId, Action<List<Account>> change)
        {
            lock (gate)
            {
                var all = Read();
                if (!all.TryGetValue(serviceId, out var list)) all[serviceId] = list = new List<Account>();
                change(list);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(all));
            }
        }

        private Dictionary<string, List<Account>> Read() => File.Exists(path)
            ? JsonConvert.DeserializeObject<Dictionary<string, List<Account>>>(File.ReadAllText(path)) ?? new Dictionary<string, List<Account>>()
            : new Dictionary<string, List<Account>>();
    }

    /// <summary>
    /// The phone's sensors: a fingerprint sensor (until `sensor off`) whose prompt shows on the text
    /// screen and is answered there; no face sensor, as on Android; it can make calls.
    /// </summary>
    public class HostDeviceCapabilityService : IDeviceCapabilityService
    {
        public const string Touch = "Touch", Fail = "Fail", Cancel = "Cancel";

        public bool SensorOn { get; set; } = true;

        /// <summary>Raised when the fingerprint prompt opens: the reason, and the answer to give back (one of Touch, Fail, Cancel).</summary>
        public event Action<string, Action<string>> PromptOpened;

        public Task<FingerprintAuthenticationResult> AttemptFaceAuthentication(string reason) =>
            Task.FromResult(new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable, ErrorMessage = "No face authentication available" });

        public Task<FingerprintAuthenticationResult> AttemptTouchAuthentication(string reason)
        {
            if (!SensorOn)
                return Task.FromResult(new FingerprintAuthenticationResult { Status = FingerprintAuthenticationResultStatus.NotAvailable, ErrorMessage = "No fingerprint sensor" });

            var result = new TaskCompletionSource<FingerprintAuthenticationResult>();
            PromptOpened?.Invoke(reason, answer => result.TrySetResult(new FingerprintAuthenticationResult
            {
                Status = answer == Touch ? FingerprintAuthenticationResultStatus.Succeeded
                    : answer == Fail ? FingerprintAuthenticationResultStatus.Failed
                    : FingerprintAuthenticationResultStatus.Canceled
            }));
            return result.Task;
        }

        public Task<bool> CanDoFaceAuthentication() => Task.FromResult(false);

        public Task<bool> CanDoTouchAuthentication() => Task.FromResult(SensorOn);

        public bool CanMakePhoneCalls() => true;

        public void OpenNotifications() => Console.WriteLine("* phone opens notification settings");

        public void RequestAuthorizationForNotifications()
        {
        }
    }

    public class HostDisplay : IDisplay
    {
        public int ScreenHeight => 667;
        public int ScreenWidth => 375;
        public int SafeAreaInsetLeft => 0;
        public int SafeAreaInsetRight => 0;
        public int SafeAreaInsetTop => 0;
        public int SafeAreaInsetBottom => 0;
    }

    /// <summary>The Android helper's logic (plain .NET).</summary>
    public class HostDateTimeHelper : IDateTimeHelper
    {
        public DateTime ConvertFromTimeZoneToLocal(DateTime dateTime, string timeZoneId)
        {
            if (dateTime.Kind != DateTimeKind.Unspecified)
            {
                dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            }

            return TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.FindSystemTimeZoneById(timeZoneId), TimeZoneInfo.Local);
        }
    }

    /// <summary>Document files in the host's app-data folder, with System.IO as the Android helper does; results are 0 (success) or -1.</summary>
    public class HostDocumentHelper : IAppDocumentHelper
    {
        private const int SuccessResultCode = 0;
        private const int FailureResultCode = -1;
        private readonly string filesFolder;

        public HostDocumentHelper(string filesFolder)
        {
            this.filesFolder = filesFolder;
            Directory.CreateDirectory(filesFolder);
        }

        public void CreateFolder(string folderPath) => Directory.CreateDirectory(folderPath);

        public void DeleteDocuments(List<string> documentPathsToDelete) => documentPathsToDelete?.ForEach(doc => File.Delete(doc));

        public DocumentResult DumpFile(byte[] file, string path)
        {
            var result = new DocumentResult(string.Empty, string.Empty, path, 0, SuccessResultCode, false);
            try
            {
                File.WriteAllBytes(path, file);
            }
            catch (Exception ex)
            {
                result.ResultCode = FailureResultCode;
                result.ResultCodeText = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// The phone's imaging library merges the pages into a multi-page TIFF. The host has no image
        /// decoder: it writes a TIFF with one blank 1x1 page per file, and fails if a file is missing.
        /// </summary>
        public DocumentResult FinalizeDocument(List<string> filePaths)
        {
            var path = $"{GetDocumentsFolder()}/{BitConverter.ToInt64(RandomNumberGenerator.GetBytes(8), 0)}.tif";
            var ok = filePaths.Count > 0 && filePaths.All(File.Exists);
            if (ok) File.WriteAllBytes(path, BlankTiff(filePaths.Count));
            return new DocumentResult(string.Empty, string.Empty, path, 0, ok ? SuccessResultCode : FailureResultCode, false);
        }

        public byte[] GetDocument(string filePath) => File.ReadAllBytes(filePath);

        public string GetDocumentsFolder() => filesFolder;

        public List<string> GetExistingDocuments(string pathToSearch) => new List<string>(Directory.GetFiles(pathToSearch));

        public string GetFileExtension(string path) => Path.GetExtension(path);

        public async Task<DocumentResult> SaveDocumentWithoutProcessing(string fileName, string fileExtension, Stream fileStream, string path)
        {
            using (var writeStream = File.Create(path))
            {
                await fileStream.CopyToAsync(writeStream);
            }

            return new DocumentResult(fileName, fileExtension, path, new FileInfo(path).Length, SuccessResultCode, false);
        }

        /// <summary>A little-endian TIFF of <paramref name="pages"/> white 1x1 grey pages.</summary>
        private static byte[] BlankTiff(int pages)
        {
            using (var stream = new MemoryStream())
            using (var w = new BinaryWriter(stream))
            {
                w.Write(new byte[] { 0x49, 0x49, 42, 0 });
                w.Write(8u);
                // Each page: 8 tags (2 + 8 * 12 + 4 bytes), then its one pixel.
                const int ifdSize = 2 + 8 * 12 + 4;
                for (var i = 0; i < pages; i++)
                {
                    var start = 8 + i * (ifdSize + 2);
                    var pixel = (uint)(start + ifdSize);
                    w.Write((ushort)8);
                    void Tag(ushort tag, ushort type, uint value) { w.Write(tag); w.Write(type); w.Write(1u); w.Write(value); }
                    Tag(256, 4, 1);      // width
                    Tag(257, 4, 1);      // height
                    Tag(258, 3, 8);      // bits per sample
                    Tag(259, 3, 1);      // no compression
                    Tag(262, 3, 1);      // black is zero
                    Tag(273, 4, pixel);  // strip offset
                    Tag(278, 4, 1);      // rows per strip
                    Tag(279, 4, 1);      // strip byte count
                    w.Write(i == pages - 1 ? 0u : (uint)(start + ifdSize + 2));
                    w.Write(new byte[] { 0xFF, 0 });
                }
                w.Flush();
                return stream.ToArray();
            }
        }
    }

    public class HostPrintService : IPrintService
    {
        public void Print(string filePath) => Console.WriteLine($"* phone prints {filePath}");
    }

    public class HostCookieService : ICookieService
    {
        public void ClearAllCookies() => Console.WriteLine("* phone clears the web views' cookies");
    }

    /// <summary>Where the phone keeps Application.Properties: a JSON file in the app-data folder.</summary>
    public class HostPropertyStore : IDeserializer
    {
        private readonly string path;

        public HostPropertyStore(string path) { this.path = path; }

        /// <summary>
        /// Json.NET reads each value back into object as its own choice of type, so an int saved
        /// here comes back as a long, a string that looks like a date may come back as a DateTime,
        /// and anything nested comes back as a JObject. The Android store of Xamarin.Forms writes
        /// the dictionary with DataContractSerializer, which gives each primitive back as the type
        /// it was saved with.
        /// </summary>
        public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult<IDictionary<string, object>>(
            File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : null);

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }
}
