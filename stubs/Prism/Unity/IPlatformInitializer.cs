// Stand-in for Prism's platform initializer interfaces (Prism 6.3 shape: Prism.IPlatformInitializer<T>, Prism.Unity.IPlatformInitializer).
namespace Prism
{
    public interface IPlatformInitializer<T>
    {
        void RegisterTypes(T container);
    }
}

namespace Prism.Unity
{
    /// <summary>Registers the platform's services; PrismApplication calls it after the app's RegisterTypes.</summary>
    public interface IPlatformInitializer : IPlatformInitializer<Microsoft.Practices.Unity.IUnityContainer>
    {
    }
}
