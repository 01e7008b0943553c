/*
 * Shows a user group's permissions in a grid, one page of them at a time, and records which ones
 * the user ticks. The caller fills luj before the window loads. The grid always shows a filtered
 * view of luj, and the page combo box chooses the filter value. Checkbox clicks write straight
 * back into the shared luj items. The caller reads the results from luj after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace kontirdotnet.parameterek {
    public partial class UsergroupJogPopup : Window
    {
        public List<UserJog> luj;
        string error = string.Empty;
        public UsergroupJogPopup()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// Starts on page 0. luj has no null check here, so it must be assigned before the window
        /// loads.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            dgGroupJogItems.ItemsSource = luj.Where(w => w.pager == 0);

        }
       

        /// <summary>
        /// DialogResult becomes true only when btOk raised the click; any other sender gives false.
        /// </summary>
        private void btOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = sender == btOk;
        }

        private void jogkortip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null check covers selection changes that fire before luj has been assigned.
            if (luj != null)
            {
                // The page number is taken from the selected item's Tag, so a Tag of "1" shows
                // only the items whose pager is 1.
                short pager = Convert.ToInt16((((sender as ComboBox).SelectedItem) as ComboBoxItem).Tag);
                dgGroupJogItems.UpdateLayout();
                dgGroupJogItems.ItemsSource = luj.Where(w => w.pager == pager);
                dgGroupJogItems.UpdateLayout();
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Every entry with this jogkod is updated, on all pages, because the loop runs over
            // the whole of luj. If IsChecked is null, it converts to false.
            int jogkod = Convert.ToInt32((sender as CheckBox).Tag);
            foreach (UserJog item in luj)
            {
                if (item.jogkod == jogkod) item.van = Convert.ToBoolean((sender as CheckBox).IsChecked);
            }
       }
    }
}
