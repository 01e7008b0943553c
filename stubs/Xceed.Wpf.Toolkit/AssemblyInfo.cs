// Stand-in for Xceed.Wpf.Toolkit (not served): the toolkit's XAML namespace, so that the project's XAML compiles unchanged.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]
