using CommonServiceLocator;
using Configurator.Services;
using Configurator.ViewModels;
using Configurator.Views;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Windows;
using Unity;

namespace Configurator
{
    /// <summary>
    /// Start of the program: a Unity container behind the service locator, the shared instances,
    /// the two screens, and the main window showing the device choice.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            IUnityContainer container = new UnityContainer();
            // Set before any view model is resolved, since some call the locator in their
            // constructors.
            var locator = new UnityServiceLocator(container);
            ServiceLocator.SetLocatorProvider(() => locator);

            // One instance each: the code fetches these from the locator on every use and expects
            // the same object. All keys share the one formula editor.
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<IRegionManager, RegionManager>();
            container.RegisterSingleton<ConfigurationService>();
            container.RegisterSingleton<DeviceService>();
            container.RegisterSingleton<OutputService>();
            container.RegisterSingleton<ProgressBarViewModel>();
            container.RegisterSingleton<Xceed.Wpf.Toolkit.RichTextBox>();

            // The screens "ContentRegion" navigates to, by name.
            container.RegisterType<object, SelectDeviceView>("SelectDeviceView");
            container.RegisterType<object, PelnoNixView>("PelnoNixView");

            new MainWindow().Show();
            container.Resolve<IRegionManager>().RequestNavigate("ContentRegion", "SelectDeviceView");
        }

        /// <summary>
        /// Service locator over the Unity container.
        /// </summary>
        private class UnityServiceLocator : ServiceLocatorImplBase
        {
            private readonly IUnityContainer _container;

            public UnityServiceLocator(IUnityContainer container)
            {
                _container = container;
            }

            protected override object DoGetInstance(Type serviceType, string key)
            {
                return _container.Resolve(serviceType, key);
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                return _container.ResolveAll(serviceType);
            }
        }
    }
}
