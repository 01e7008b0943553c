/*
 * Sets up application-wide keyboard and focus behaviour for WPF controls, plus a global error
 * dialog. OnStartup registers class handlers, so every TextBox, DatePicker, ComboBox, RadioButton,
 * CheckBox and PasswordBox, including subclasses, gets the same treatment in every window. Enter
 * moves focus to the next control, and single-line TextBoxes select all their text on focus. The
 * TextBox key-down and key-up handlers share the shift field so that Left Shift+Enter does not
 * jump focus. Unhandled dispatcher exceptions are caught and shown with a choice to continue or
 * exit, and a recursive logical-tree search collects Popups so they can be closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Documents;


namespace kontirdotnet
{
    /// <summary>
    /// App.xaml interakciós logikája
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Tracks whether Left Shift is held; it is set in TextBox_PreviewKeyDown and cleared in
        /// TextBox_PreviewKeyUp, so it only changes when a key event routes through a TextBox, and
        /// Right Shift is never counted.
        /// </summary>
        bool shift = false;
        protected override void OnStartup(StartupEventArgs e)
        {
           // Class handlers fire for every instance of the registered type and its subclasses, so
           // these calls cover controls in all windows without wiring each control.
           EventManager.RegisterClassHandler(typeof(System.Windows.Controls.TextBox), UIElement.GotKeyboardFocusEvent, new RoutedEventHandler(TextBox_GotFocus));
            // NumericTextBox gets its own focus handler, which hands focus on to its inner text
            // box.
            EventManager.RegisterClassHandler(typeof(TextBox.NumericTextBox), UIElement.GotKeyboardFocusEvent, new RoutedEventHandler(NumericTextBox_GotFocus));
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.DatePicker), DatePicker.PreviewKeyDownEvent, new KeyEventHandler(DatePicker_PreviewKeyDown));
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.TextBox), UIElement.PreviewKeyDownEvent, new KeyEventHandler(TextBox_PreviewKeyDown));
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.TextBox), UIElement.PreviewKeyUpEvent, new KeyEventHandler(TextBox_PreviewKeyUp));
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.ComboBox), ComboBox.PreviewKeyDownEvent, new KeyEventHandler(ComboBox_PreviewKeyDown));
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.RadioButton), RadioButton.PreviewKeyDownEvent, new KeyEventHandler(RadioButton_PreviewKeyDown));
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.CheckBox), CheckBox.PreviewKeyDownEvent, new KeyEventHandler(CheckBox_PreviewKeyDown));
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.PasswordBox), PasswordBox.PreviewKeyDownEvent, new KeyEventHandler(PasswordBox_PreviewKeyDown));

           // Catches exceptions that reach the UI dispatcher unhandled; ShowUnhandeledException
           // marks them handled, so the application keeps running unless the user chooses to exit.
           Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            base.OnStartup(e);
        }

        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            ShowUnhandeledException(e);
        }

        private void ShowUnhandeledException(DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled stops WPF from terminating the process; whether the
            // app exits is then left to the dialogs below.
            e.Handled = true;
            // When an inner exception exists, its message is appended on a new line; otherwise
            // null is concatenated, which adds nothing to the text.
            string errorMessage = string.Format("Hiba történt!\r\n A hiba oka:\r\n{0}\r\n\r\n Folytatja?", e.Exception.Message + (e.Exception.InnerException != null ? "\n" +
               e.Exception.InnerException.Message : null));
            // Yes and Cancel both continue. Only No leads to the exit prompt, and there only Yes
            // shuts the application down.
            if (MessageBox.Show(errorMessage, "Hiba", MessageBoxButton.YesNoCancel, MessageBoxImage.Error)
                == MessageBoxResult.No)
            {
                if (MessageBox.Show("Alkalmazás kilépése?", "Kilépés?", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    this.Shutdown();
                }
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Wrapping (multi-line) text boxes keep the caret where the click placed it instead of
            // selecting all their text.
            if ((sender as System.Windows.Controls.TextBox).TextWrapping == TextWrapping.Wrap) return;
            if (sender.GetType().Name == "combobox") return;
            (sender as System.Windows.Controls.TextBox).SelectAll();
        }
        private void Control_GotFocus(object sender, RoutedEventArgs e)
        {
            Control control1 = (Control)sender;
            BrushConverter bc1 = new BrushConverter();
            // prgvar.Cc is parsed as a colour string; if the converted brush is not a
            // SolidColorBrush, the as-cast yields null and the background is set to null.
            SolidColorBrush sclrb1 = bc1.ConvertFromString(prgvar.Cc) as SolidColorBrush;
            control1.Background = sclrb1;
        }
        private void Control_LostFocus(object sender, RoutedEventArgs e)
        {
            Control control1 = (Control)sender;
            control1.Background = Brushes.Transparent;
        }
        private void ComboControl_LostFocus(object sender, RoutedEventArgs e)
        {
            Control control1 = (Control)sender;
            // Combo controls go back to white rather than transparent when they lose focus.
            control1.Background = Brushes.White;
        }

        private void DatePicker_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DatePicker dtpicker = sender as DatePicker;
            if (dtpicker == null) return;
            UIElement source = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                // Handling the Enter press stops the DatePicker from acting on it; focus then
                // moves to the next control in tab order.
                e.Handled = true;
                source.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            System.Windows.Controls.TextBox txbox = sender as System.Windows.Controls.TextBox;
            if (txbox == null) return;
            // Wrapping text boxes are skipped, so Enter is left to the TextBox itself in them.
            if (txbox.TextWrapping == TextWrapping.Wrap) return;

            UIElement source = e.OriginalSource as UIElement;
            if (e.Key == System.Windows.Input.Key.LeftShift) shift = true;

            // Enter without Left Shift moves focus to the next control; e.Handled is left false,
            // so the key event keeps routing.
            if (e.Key == Key.Return && shift == false)
            {
                e.Handled = false;
                source.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.LeftShift) shift = false;
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            ComboBox cbox = sender as ComboBox;
            if (cbox == null) return;
            UIElement source = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                // Uses the same Enter-to-next pattern as the DatePicker; moving from the original
                // source lets focus leave whichever inner element of the ComboBox held it.
                source.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        private void RadioButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            RadioButton rbutt = sender as RadioButton;
            if (rbutt == null) return;
            UIElement source = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                source.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        private void CheckBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            CheckBox chbox = sender as CheckBox;
            if (chbox == null) return;
            UIElement source = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                source.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
        private void PasswordBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            PasswordBox pbbox = sender as PasswordBox;
            if (pbbox == null) return;
            UIElement source = e.OriginalSource as UIElement;
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                source.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }


        /// <summary>
        /// Forwards keyboard focus to the wrapped _textbox, so focusing the control itself lands in
        /// its editable part.
        /// </summary>
        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox.NumericTextBox)._textbox.Focus();
        }
        public void RemoveTextBoxHandler(System.Windows.Controls.TextBox sender)
        {
        }
        /// <summary>
        /// Closes every Popup found in the logical tree of each open window, so none stays open
        /// while the application is inactive.
        /// </summary>
        private void App_Deactivated(object sender, EventArgs e)
        {
            //Close any instances of a Popup control
            foreach (Window window in Application.Current.Windows)
            {
                List<Popup> popups = GetLogicalChildCollection<Popup>(window);
                foreach (Popup p in popups)
                {
                    p.IsOpen = false;
                }
                if (window.Name == "KonyvtarSelect")
                {
                    //startup nincs bezárva
                }
            }

        }
        /// <summary>
        /// Returns all descendants of type T in the logical tree of parent, in depth-first order;
        /// if none exist, it returns an empty list.
        /// </summary>
        public static List<T> GetLogicalChildCollection<T>(object parent) where T : DependencyObject
        {
            List<T> logicalCollection = new List<T>();
            GetLogicalChildCollection<T>(parent as DependencyObject, logicalCollection);
            return logicalCollection;
        }
        /// <summary>
        /// Every DependencyObject child is visited. A match is added before its own children are
        /// searched, so nested matches are found too, while non-DependencyObject children such as
        /// plain string content are skipped.
        /// </summary>
        private static void GetLogicalChildCollection<T>(DependencyObject parent, List<T> logicalCollection) where T : DependencyObject
        {
            System.Collections.IEnumerable children = LogicalTreeHelper.GetChildren(parent);
            foreach (object child in children)
            {
                if (child is DependencyObject)
                {
                    DependencyObject depChild = child as DependencyObject;
                    if (child is T)
                    {
                        logicalCollection.Add(child as T);
                    }
                    GetLogicalChildCollection(depChild, logicalCollection);
                }
            }
        }



    }
}
