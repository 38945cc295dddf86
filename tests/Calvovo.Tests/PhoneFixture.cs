using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.StubServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Prism.Navigation;
using Unity;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms keeps the application, the platform and the main thread in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calvovo.Tests
{
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<PhoneFixture>
    {
    }

    /// <summary>What the test classes share: the fixture, its phone, the server's state and the steps several take.</summary>
    public abstract class PhoneTests
    {
        protected readonly PhoneFixture fixture;

        protected PhoneTests(PhoneFixture fixture)
        {
            this.fixture = fixture;
        }

        protected Phone Phone => fixture.Phone;

        protected Store Store => fixture.Server.Services.GetRequiredService<Store>();

        /// <summary>A command that the phone carries out (no "?" or "!" note); returns the screen.</summary>
        protected string Do(string command)
        {
            var screen = Phone.Do(command);
            Assert.False(screen.StartsWith("?") || screen.StartsWith("!"), $"{command}:\n{screen}");
            return screen;
        }

        /// <summary>Types the new password and its confirmation, then taps the button that sends them.</summary>
        protected void EnterNewPassword(string password, string button)
        {
            Phone.Do("type newPasswordInput " + password);
            Phone.Do("type confirmNewPasswordInput " + password);
            Phone.Do("tap " + button);
        }
    }

    /// <summary>
    /// The stub server in process on http://localhost:5001 and the app started on the host's phone
    /// (same platform, initializer and start as the host), with a fresh data folder. One app for the
    /// whole run, as on a phone: tests bring it to the page they need.
    /// </summary>
    public sealed class PhoneFixture : IDisposable
    {
        public PhoneFixture()
        {
            Server = ServerApp.Build(Array.Empty<string>(), url: ServerApp.DefaultUrl);
            Server.Use(async (context, next) =>
            {
                lock (requests) requests.Add($"{context.Request.Method} {context.Request.Path}");
                await next();
            });
            Server.StartAsync().GetAwaiter().GetResult();

            DataFolder = Path.Combine(Path.GetTempPath(), "calvovo-tests", Guid.NewGuid().ToString("N"));
            Phone = Phone.Start(DataFolder);
            StartScreen = Phone.Screen();
            StartRootPage = (Phone.App.MainPage as NavigationPage)?.RootPage;
            StartRequests = Requests;
        }

        private readonly List<string> requests = new List<string>();

        public WebApplication Server { get; }
        public string DataFolder { get; }
        public Phone Phone { get; }

        /// <summary>What the start showed, and the page under any modal one.</summary>
        public string StartScreen { get; }
        public Page StartRootPage { get; }

        /// <summary>Requests the server got ("METHOD /path"): during the start, and so far.</summary>
        public IReadOnlyList<string> StartRequests { get; }
        public IReadOnlyList<string> Requests { get { lock (requests) return requests.ToList(); } }

        public T Resolve<T>() => Phone.App.Container.Resolve<T>();

        /// <summary>Navigates as the app does, from the application's main page.</summary>
        public void Navigate(string path, NavigationParameters parameters = null) => Phone.Run(() => Resolve<INavigationService>().NavigateAsync(path, parameters));

        /// <summary>The login page, awake, online, with no dialog open (the user may still be logged in).</summary>
        public void ToLoginPage()
        {
            if (Phone.Asleep) Phone.Do("resume");
            Phone.Do("network on");
            while (Phone.Dialogs.Count > 0) Phone.Do("answer " + Phone.Dialogs.Last().Buttons.Last());
            Navigate("/CustomNavigationPage/LoginPage");
            // Until it has been seen once, the login page opens the welcome tour over itself.
            if (Phone.TopPage is WelcomePage) Phone.Do("tap loginButton");
        }

        /// <summary>Logs in on the login page as the user does; the fingerprint offer is closed.</summary>
        public void LogIn(string user = "jane.doe@example.com", string password = "Spring2024!")
        {
            ToLoginPage();
            Phone.Do("type usernameInput " + user);
            Phone.Do("type passwordInput " + password);
            var screen = Phone.Do("tap loginButton");
            if (Phone.TopPage is LocalAuthenticationPage) screen = Phone.Do("tap actionButton");
            if (Phone.TopPage is LoginPage) throw new InvalidOperationException("The login did not go through:\n" + screen);
        }

        public void Dispose()
        {
            Server.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)Server).Dispose();
            Log.FilePath = null;
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
