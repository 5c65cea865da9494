// Stand-in for Prism.Ioc and Prism.Unity's PrismApplication over the real Unity container.
using System;
using System.Windows;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using Unity;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
        T Resolve<T>();
    }

    public interface IContainerRegistry
    {
        IContainerRegistry RegisterSingleton<T>();
    }
}

namespace Prism.Unity
{
    internal class UnityContainerExtension : IContainerProvider, IContainerRegistry
    {
        public IUnityContainer Instance { get; } = new UnityContainer();

        public object Resolve(Type type) => Instance.Resolve(type);
        public T Resolve<T>() => Instance.Resolve<T>();

        public IContainerRegistry RegisterSingleton<T>()
        {
            Instance.RegisterSingleton<T>();
            return this;
        }
    }

    /// <summary>
    /// On startup builds the container (holding one RegionManager), lets the application register its
    /// types and view models, then creates the shell and shows it.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        public IContainerProvider Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new UnityContainerExtension();
            container.Instance.RegisterInstance<IRegionManager>(new RegionManager());
            Container = container;
            RegisterTypes(container);
            ConfigureViewModelLocator();
            var shell = CreateShell();
            if (shell == null) return;
            MainWindow = shell;
            shell.Show();
        }

        protected virtual void RegisterTypes(IContainerRegistry containerRegistry) { }

        protected virtual void ConfigureViewModelLocator() => ViewModelLocationProvider.Factory = Container.Resolve;

        protected abstract Window CreateShell();
    }
}
