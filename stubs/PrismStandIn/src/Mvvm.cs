// Stand-in for Prism.Mvvm: BindableBase, the view model locator and its XAML attached property.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) =>
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);
    }

    /// <summary>
    /// Finds a view's view model: a registered pair first, else the naming convention
    /// "X.Views.Foo" -> "X.ViewModels.FooViewModel" in the view's assembly. The view model is built by
    /// the factory PrismApplication sets (the container), else by its parameterless constructor.
    /// </summary>
    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<Type, Type> _registered = new Dictionary<Type, Type>();
        internal static Func<Type, object> Factory = Activator.CreateInstance;

        public static void Register<TView, TViewModel>() => _registered[typeof(TView)] = typeof(TViewModel);

        internal static object CreateViewModel(Type viewType)
        {
            if (!_registered.TryGetValue(viewType, out var vmType))
            {
                var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
                vmType = viewType.Assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
            }
            return vmType == null ? null : Factory(vmType);
        }
    }

    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty =
            DependencyProperty.RegisterAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator),
                new PropertyMetadata(false, (d, e) =>
                {
                    // This stub builds and sets the view model in the designer too; Prism skips
                    // auto-wiring when the element is in design mode.
                    if ((bool)e.NewValue && d is FrameworkElement view
                        && ViewModelLocationProvider.CreateViewModel(view.GetType()) is object viewModel)
                        view.DataContext = viewModel;
                }));

        public static bool GetAutoWireViewModel(DependencyObject obj) => (bool)obj.GetValue(AutoWireViewModelProperty);
        public static void SetAutoWireViewModel(DependencyObject obj, bool value) => obj.SetValue(AutoWireViewModelProperty, value);
    }
}
