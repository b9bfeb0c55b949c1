// Stand-in for Microsoft.Practices.ServiceLocation (CommonServiceLocator 1.3), over MVVM Light's
// SimpleIoc, which implements no service-locator interface in MvvmLightLibsStd10.
using System;
using GalaSoft.MvvmLight.Ioc;

namespace Microsoft.Practices.ServiceLocation
{
    public interface IServiceLocator
    {
        TService GetInstance<TService>();
    }

    public static class ServiceLocator
    {
        static Func<SimpleIoc> provider;

        public static IServiceLocator Current
        {
            get { return new SimpleIocLocator(provider()); }
        }

        /// <summary>
        /// Takes a SimpleIoc factory, where the library's provider delegate returns an
        /// IServiceLocator itself.
        /// </summary>
        public static void SetLocatorProvider(Func<SimpleIoc> newProvider)
        {
            provider = newProvider;
        }

        class SimpleIocLocator : IServiceLocator
        {
            readonly SimpleIoc container;

            public SimpleIocLocator(SimpleIoc container)
            {
                this.container = container;
            }

            public TService GetInstance<TService>()
            {
                return container.GetInstance<TService>();
            }
        }
    }
}
