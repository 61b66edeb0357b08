using System.Windows;

// The default styles (Themes/Generic.xaml) live in this assembly; there are no per-theme
// dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
