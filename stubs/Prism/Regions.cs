// Stand-in for Prism's region navigation (Prism is not served here): only the members this project
// calls. A region is a ContentControl; navigating resolves the view registered under the given name
// from the service locator and shows it there, telling the old and new views' DataContexts.
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);

        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public class NavigationContext
    {
        public NavigationContext(RegionNavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        public RegionNavigationService NavigationService { get; }
    }

    public interface IRegionManager
    {
        IDictionary<string, Region> Regions { get; }

        void RequestNavigate(string regionName, string source);
    }

    public class RegionManager : IRegionManager
    {
        public IDictionary<string, Region> Regions { get; } = new Dictionary<string, Region>();

        public void RequestNavigate(string regionName, string source)
        {
            Regions[regionName].NavigationService.RequestNavigate(source);
        }
    }

    public class Region
    {
        public Region(ContentControl host)
        {
            NavigationService = new RegionNavigationService(host);
        }

        public RegionNavigationService NavigationService { get; }
    }

    public class RegionNavigationService
    {
        readonly ContentControl _host;

        public RegionNavigationService(ContentControl host)
        {
            _host = host;
            Journal = new RegionNavigationJournal(this);
        }

        public RegionNavigationJournal Journal { get; }

        /// <summary>
        /// Unlike Prism, which asks the views already in a region through IsNavigationTarget and
        /// reuses one that answers true, this stub never calls IsNavigationTarget and always
        /// resolves a new view from the locator.
        /// </summary>
        public void RequestNavigate(string source)
        {
            Show(source, () => Journal.Record(source));
        }

        /// <summary>
        /// Shows the view named source; record updates the journal before the new view is told.
        /// </summary>
        internal void Show(string source, Action record)
        {
            var context = new NavigationContext(this);
            ((_host.Content as FrameworkElement)?.DataContext as INavigationAware)?.OnNavigatedFrom(context);
            var view = ServiceLocator.Current.GetInstance<object>(source);
            _host.Content = view;
            record();
            ((view as FrameworkElement)?.DataContext as INavigationAware)?.OnNavigatedTo(context);
        }
    }

    public class RegionNavigationJournal
    {
        readonly RegionNavigationService _navigationService;
        readonly List<string> _entries = new List<string>();
        int _current = -1;

        public RegionNavigationJournal(RegionNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public bool CanGoBack => _current > 0;

        public void GoBack()
        {
            if (CanGoBack)
                _navigationService.Show(_entries[_current - 1], () => _current--);
        }

        internal void Record(string source)
        {
            _entries.RemoveRange(_current + 1, _entries.Count - _current - 1);
            _entries.Add(source);
            _current++;
        }
    }
}
