// Stand-in for Unity 4's Microsoft.Practices.Unity names used by this app, mapped onto Unity 5.11 (namespace Unity).
using System;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;
using U5 = Unity;

namespace Microsoft.Practices.Unity
{
    /// <summary>The container as Unity 4 code names it; it is a Unity 5 container.</summary>
    public interface IUnityContainer : U5.IUnityContainer
    {
    }

    public class ContainerControlledLifetimeManager : U5.Lifetime.ContainerControlledLifetimeManager
    {
    }

    public class InjectionConstructor : U5.Injection.InjectionConstructor
    {
        public InjectionConstructor(params object[] parameterValues) : base(parameterValues)
        {
        }
    }

    public class InjectionParameter<TParameter> : U5.Injection.InjectionParameter<TParameter>
    {
        public InjectionParameter(TParameter parameterValue) : base(parameterValue)
        {
        }
    }

    /// <summary>
    /// Constructor parameter values by name, for Resolve: <c>new ParameterOverrides { { "name", value } }</c>.
    /// Each applies to every constructor parameter of that name met while resolving (as in Unity 4).
    /// </summary>
    public class ParameterOverrides : U5.Resolution.ParameterOverrides
    {
        internal ResolverOverride[] ToOverrides()
        {
            var overrides = new System.Collections.Generic.List<ResolverOverride>();
            foreach (var item in this)
            {
                if (item is ResolverOverride resolverOverride) overrides.Add(resolverOverride);
            }
            return overrides.ToArray();
        }
    }

    public static class UnityContainerExtensions
    {
        public static T Resolve<T>(this IUnityContainer container, params ResolverOverride[] overrides)
            => U5.UnityContainerExtensions.Resolve<T>(container, overrides);

        public static T Resolve<T>(this IUnityContainer container, ParameterOverrides overrides)
            => U5.UnityContainerExtensions.Resolve<T>(container, overrides?.ToOverrides() ?? new ResolverOverride[0]);

        public static IUnityContainer RegisterInstance(this IUnityContainer container, Type type, object instance)
        {
            U5.UnityContainerExtensions.RegisterInstance(container, type, instance);
            return container;
        }

        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, TInterface instance)
        {
            U5.UnityContainerExtensions.RegisterInstance(container, instance);
            return container;
        }

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, ITypeLifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
            where TTo : TFrom
        {
            U5.UnityContainerExtensions.RegisterType<TFrom, TTo>(container, lifetimeManager, injectionMembers);
            return container;
        }
    }
}
