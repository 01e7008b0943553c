/*
 * Builds, entirely in code, a fixed-size question dialog that is sized to its text, centred on
 * screen, and has Igen and Nem buttons.
 */
using System.Windows;
using System.Windows.Controls;

namespace kontirdotnet.pluginwinds
{
    /// <summary>
    /// Kérdés ablak a plugin lapjához: kiírja a szöveget, Igen esetén DialogResult = true
    /// </summary>
    public class pluginmessage : Window
    {
        public pluginmessage(string szoveg, string cim)
        {
            Title = cim;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            Button igen = new Button() { Content = "Igen", Width = 80, Margin = new Thickness(5), IsDefault = true };
            Button nem = new Button() { Content = "Nem", Width = 80, Margin = new Thickness(5), IsCancel = true };
            // Only Igen sets DialogResult to true. Nem is the cancel button, so Nem, Esc or the
            // close box end ShowDialog with false, and Enter triggers Igen.
            igen.Click += (s, e) => DialogResult = true;
            StackPanel gombok = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            gombok.Children.Add(igen);
            gombok.Children.Add(nem);
            StackPanel tartalom = new StackPanel() { Margin = new Thickness(10) };
            tartalom.Children.Add(new TextBlock() { Text = szoveg, Margin = new Thickness(5) });
            tartalom.Children.Add(gombok);
            Content = tartalom;
        }
    }
}
