using System.Windows;

// TaxWindow's theme style is in this assembly's Themes/generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
