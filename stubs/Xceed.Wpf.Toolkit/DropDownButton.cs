// Stand-in for Xceed.Wpf.Toolkit.DropDownButton (not served), built on WPF's ToggleButton and Popup:
// the button shows Content; pressed, it opens DropDownContent in a popup below it (IsOpen).
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Derives from ToggleButton, unlike Xceed's DropDownButton, which is a ContentControl;
    /// IsChecked and IsOpen are kept in step both ways here.
    /// </summary>
    public class DropDownButton : ToggleButton
    {
        public static readonly DependencyProperty DropDownContentProperty = DependencyProperty.Register(
            "DropDownContent", typeof(object), typeof(DropDownButton), new PropertyMetadata(null, (d, e) => ((DropDownButton)d).popup.Child = e.NewValue as UIElement));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen", typeof(bool), typeof(DropDownButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DropDownButton)d).IsChecked = (bool)e.NewValue));

        private readonly Popup popup;

        public DropDownButton()
        {
            popup = new Popup { PlacementTarget = this, Placement = PlacementMode.Bottom, StaysOpen = false };
            popup.SetBinding(Popup.IsOpenProperty, new System.Windows.Data.Binding("IsOpen") { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });
            Checked += (s, e) => IsOpen = true;
            Unchecked += (s, e) => IsOpen = false;
        }

        public object DropDownContent
        {
            get { return GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }
    }
}
