/*
 * Maps string keys to page types and pushes new instances onto the NavigationPage given to
 * Initialize. Configure must register a key, and Initialize must run, before NavigateTo or
 * CurrentPageKey is used. Pages are built by reflection, so each page needs a constructor that
 * matches the parameter count and, when a parameter is passed, its exact runtime type. Every read
 * and write of the dictionary happens under a lock on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalaSoft.MvvmLight.Views;
using Xamarin.Forms;

namespace CyveVel.Helpers
{
    /// <summary>
    /// MVVM Light's navigation over the NavigationPage given to Initialize: each key names a page
    /// type, built with the constructor that takes the navigation parameter.
    /// </summary>
    public class NavigationService : INavigationService
    {
        private readonly Dictionary<string, Type> _pagesByKey = new Dictionary<string, Type>();
        private NavigationPage _navigation;

        public string CurrentPageKey
        {
            get
            {
                lock (_pagesByKey)
                {
                    if (_navigation.CurrentPage == null)
                    {
                        return null;
                    }

                    var pageType = _navigation.CurrentPage.GetType();
                    // Reverse lookup that returns the first key whose type equals the current
                    // page's type, or null if that type was never configured.
                    return _pagesByKey.ContainsValue(pageType) ? _pagesByKey.First(p => p.Value == pageType).Key : null;
                }
            }
        }

        public void GoBack()
        {
            _navigation.PopAsync();
        }

        public void NavigateTo(string pageKey)
        {
            NavigateTo(pageKey, null);
        }

        public void NavigateTo(string pageKey, object parameter)
        {
            lock (_pagesByKey)
            {
                if (!_pagesByKey.ContainsKey(pageKey))
                {
                    throw new ArgumentException(string.Format("No such page: {0}. Did you forget to call NavigationService.Configure?", pageKey), nameof(pageKey));
                }

                var type = _pagesByKey[pageKey];
                // A null parameter selects a parameterless constructor, and any other value
                // selects a one-argument constructor.
                var parameters = parameter == null ? new object[0] : new[] { parameter };
                var constructor = type.GetTypeInfo().DeclaredConstructors.FirstOrDefault(c =>
                {
                    var p = c.GetParameters();
                    // Matching is exact, so a constructor taking object or a base type does not
                    // match a parameter of a derived type.
                    return p.Length == parameters.Length && (p.Length == 0 || p[0].ParameterType == parameter.GetType());
                });

                if (constructor == null)
                {
                    throw new InvalidOperationException("No suitable constructor found for page " + pageKey);
                }

                var page = constructor.Invoke(parameters) as Page;
                // The push is started but not awaited, so NavigateTo returns before the page
                // appears.
                _navigation.PushAsync(page);
            }
        }

        public void Configure(string pageKey, Type pageType)
        {
            lock (_pagesByKey)
            {
                // Registering a key again replaces its type instead of throwing.
                _pagesByKey[pageKey] = pageType;
            }
        }

        public void Initialize(NavigationPage navigation)
        {
            _navigation = navigation;
        }
    }
}
