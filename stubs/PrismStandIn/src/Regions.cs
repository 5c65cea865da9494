// Stand-in for Prism.Regions: a region is a ContentControl named with RegionManager.RegionName; a view
// registered with that name is built by the container and put into it, whichever comes first.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Prism.Mvvm;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);
    }

    public class RegionManager : IRegionManager
    {
        private static readonly Dictionary<string, ContentControl> _hosts = new Dictionary<string, ContentControl>();
        private static readonly Dictionary<string, Type> _views = new Dictionary<string, Type>();

        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager),
                new PropertyMetadata(null, (d, e) =>
                {
                    if (d is ContentControl host && e.NewValue is string name)
                    {
                        _hosts[name] = host;
                        Fill(name);
                    }
                }));

        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);
        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            // A second view registered for the same region replaces the first here, and a host
            // that already has content keeps it; Prism keeps every view registered for a region.
            _views[regionName] = viewType;
            Fill(regionName);
            return this;
        }

        private static void Fill(string name)
        {
            if (_hosts.TryGetValue(name, out var host) && _views.TryGetValue(name, out var viewType) && host.Content == null)
                host.Content = ViewModelLocationProvider.Factory(viewType);
        }
    }
}
