/*
 * Merges StringDictionary.xaml from the application's site of origin into the given window's
 * resources, so that window's XAML can look up the strings it defines.
 */
using System;
using System.Windows;

namespace WPFRes
{
    public class WpfResourceLoader
    {
        private ResourceDictionary m_stringDictionary = new ResourceDictionary();
        public WpfResourceLoader(Window window)
        {
            m_stringDictionary.Source = new System.Uri("pack://siteoforigin:,,,/StringDictionary.xaml", UriKind.RelativeOrAbsolute);
            window.Resources.MergedDictionaries.Add(m_stringDictionary);
        }
    }
}
