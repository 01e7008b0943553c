/*
 * Manages user groups and the users in each group through two grids, with every read and write
 * going through kontirdataprovider. Selecting a row in dgGroupItems reloads dgItems with that
 * group's users, and setting a selection in either grid triggers its SelectionChanged handler,
 * which sets which buttons are enabled. Each button opens a modal popup. When the popup is
 * confirmed, a record and an operation code go to the provider, and the returned id is used to
 * reload and reselect the affected row. Groupmuv and Usermuv carry that code from the button
 * handler through the dialog-closed handler to the completion handler, so they must be set before
 * the popup opens.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace kontirdotnet.parameterek
{
    public partial class felhasznalok : UserControl
    {
        /// <summary>
        /// Created in the constructor and used for every data call, which this control treats as
        /// synchronous and reads directly.
        /// </summary>
        kontirdataprovider dbclient = null;
        /// <summary>
        /// Group operation code: 0 sends a record without an id, 1 copies the selected group's id
        /// into it, and 2 sends the selected group after a delete confirmation.
        /// </summary>
        short Groupmuv = 0;
        /// <summary>
        /// User operation code with the same meanings as Groupmuv, read by OnUserDialogClosed and
        /// dbclient_UserMuvCompleted.
        /// </summary>
        short Usermuv = 0;
        /// <summary>
        /// Id returned by the last group operation; dbclient_GaetAllUsergroup reselects the row
        /// with this id, or the first row while it is 0.
        /// </summary>
        int krgroupid = 0;
        /// <summary>
        /// Id returned by the last user operation, used the same way in dbclient_GaetAllUsergroup's
        /// user counterpart; it is reset to 0 on every group change so that the first user gets
        /// selected.
        /// </summary>
        int kruserid = 0;

        public felhasznalok()
        {
            dbclient = new kontirdataprovider();
            InitializeComponent();
            // The handler is empty; the first data load happens in Window_Loaded.
            this.Loaded += new RoutedEventHandler(felhasznalok_Loaded);
        }

        void felhasznalok_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void dbclient_GaetAllGroupInUser(int uid)
        {
            // Assigning ItemsSource replaces the rows, and the as-cast below only works while the
            // provider returns a List<kruser>.
            dgItems.ItemsSource = dbclient.GaetAllGroupInUser(uid);
            List<kruser> itemsSource = dgItems.ItemsSource as List<kruser>;
            if (itemsSource.Count > 0)
            {
                // A positive kruserid means a user was just saved, so that row is reselected;
                // otherwise the first row is selected.
                if (kruserid > 0)
                {
                    foreach (kruser subsys_param in itemsSource)
                    {
                        if (subsys_param.kruserid == kruserid)
                        {
                            dgItems.SelectedItem = subsys_param;
                            // UpdateLayout generates the row containers so that ScrollIntoView can
                            // reach the newly selected row.
                            dgItems.UpdateLayout();
                            dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                        }
                    }
                }
                else
                {
                    dgItems.SelectedItem = itemsSource[0];
                    dgItems.UpdateLayout();
                    dgItems.ScrollIntoView(dgItems.SelectedItem, dgItems.Columns[0]);
                }
            }
            else
            {
                // An empty group leaves no row to act on, so delete, rights and modify are
                // disabled.
                btn_felhasznalodel.IsEnabled = false;
                btn_felhasznalojog.IsEnabled = false;
                btn_felhasznalomodi.IsEnabled = false;
            }
        }

        private void dgItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new user can always be added, even to an empty group.
            btn_felhasznalouj.IsEnabled = true;
            List<kruser> itemsSource = dgItems.ItemsSource as List<kruser>;
            if (itemsSource.Count > 0)
            {
                kruser subsys_param = dgItems.SelectedItem as kruser;
                if (subsys_param != null)
                {
                    // The user with id 1 can never be deleted or given rights, and no user in
                    // group 1 can be given rights. For example, user 5 in group 1 gets delete and
                    // modify but not rights.
                    btn_felhasznalodel.IsEnabled = (subsys_param.kruserid != 1);
                    btn_felhasznalojog.IsEnabled = (subsys_param.kruserid != 1) && (subsys_param.krusergroupid != 1);
                    btn_felhasznalomodi.IsEnabled = true;
                }
            }
            else
            {
                btn_felhasznalodel.IsEnabled = false;
                btn_felhasznalojog.IsEnabled = false;
                btn_felhasznalomodi.IsEnabled = false;
            }
        }

        private void btn_felhasznalouj_Click(object sender, RoutedEventArgs e)
        {
            UserPopup popup = new UserPopup();
            // The group combo is fixed to the currently selected group and disabled, so a new user
            // always joins that group.
            popup.txtTitle.Text = AppStrings.UI_NewGroup;
            popup.cb_jogkor.ItemsSource = dgGroupItems.ItemsSource as List<krusergroup>;
            popup.cb_jogkor.DisplayMemberPath = "ugnev";
            popup.cb_jogkor.SelectedItem = dgGroupItems.SelectedItem;
            popup.cb_jogkor.UpdateLayout();
            popup.cb_jogkor.IsEnabled = false;
            Usermuv = 0;
            popup.dp_devdat.datum.DisplayDate = System.DateTime.Today;
            popup.Owner = App.Current.MainWindow;
            popup.ShowDialog();
            if (popup.DialogResult.HasValue && popup.DialogResult.Value)
                OnUserDialogClosed(popup);
        }

        private void btn_felhasznalomodi_Click(object sender, RoutedEventArgs e)
        {
            kruser kruserMod = this.dgItems.SelectedItem as kruser;
            UserPopup popup = new UserPopup();
            popup.txtTitle.Text = AppStrings.UI_UpdateGroup;
            popup.cb_jogkor.ItemsSource = dgGroupItems.ItemsSource as List<krusergroup>;
            popup.cb_jogkor.DisplayMemberPath = "ugnev";
            popup.cb_jogkor.SelectedItem = dgGroupItems.SelectedItem;
            popup.cb_jogkor.UpdateLayout();
            // Only the user with id 1 is kept from changing group.
            popup.cb_jogkor.IsEnabled = kruserMod.kruserid != 1;
            Usermuv = 1;
            popup.tb_nev.Text = kruserMod.krusernev;
            popup.tb_usernev.Text = kruserMod.accnev;
            popup.sec = Convert.ToInt16(kruserMod.biztszint);
            popup.tb_email.Text = kruserMod.email != null ? kruserMod.email : string.Empty;
            popup.tb_sms.Text = kruserMod.mobilszam != null ? kruserMod.mobilszam : string.Empty;
            if (kruserMod.ervveg.HasValue)
                popup.dp_devdat.datum.DisplayDate = Convert.ToDateTime(kruserMod.ervveg);
            else
                popup.dp_devdat.datum.DisplayDate = System.DateTime.Now;
            // A null ervveg prints as an empty string, which OnUserDialogClosed reads as no expiry
            // date; only this Text is read back, while DisplayDate just positions the calendar.
            popup.dp_devdat.datum.Text = kruserMod.ervveg.ToString();
            // Both password boxes are filled with the stored value so that an unchanged password
            // passes any matching between the two boxes.
            popup.tb_pass1.Password = kruserMod.jelszo != null ? kruserMod.jelszo : string.Empty;
            popup.tb_pass2.Password = kruserMod.jelszo != null ? kruserMod.jelszo : string.Empty;
            popup.dp_devdat.datum.DisplayDate = System.DateTime.Today;
            popup.Owner = App.Current.MainWindow;
            popup.ShowDialog();
            if (popup.DialogResult.HasValue && popup.DialogResult.Value)
                OnUserDialogClosed(popup);
        }

        private void btn_felhasznalodel_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(AppStrings.UI_Delete, AppStrings.UI_Question, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                kruser kuser = dgItems.SelectedItem as kruser;
                Usermuv = 2;
                // Delete skips the popup and sends the selected row as it is, with code 2.
                dbclient_UserMuvCompleted(dbclient.UserMuv(kuser, Usermuv));
            }
        }

        private bool OnUserDialogClosed(object sender)
        {
            UserPopup popup = sender as UserPopup;
            kruser kruser = new kruser() ;
            if (Usermuv == 1)
                kruser.kruserid = (this.dgItems.SelectedItem as kruser).kruserid;
            kruser.krusernev = popup.tb_nev.Text.Trim();
            kruser.accnev = popup.tb_usernev.Text.Trim();
            kruser.biztszint = popup.sec;
            kruser.email = popup.tb_email.Text.Trim();
            // The password is sent untrimmed, unlike the text fields.
            kruser.jelszo = popup.tb_pass1.Password;
            // Taken from the combo, which a new user cannot change from the selected group.
            kruser.krusergroupid = (popup.cb_jogkor.SelectedItem as krusergroup).krusergroupid;
            kruser.mobilszam = popup.tb_sms.Text.Trim();
            if (!string.IsNullOrEmpty(popup.dp_devdat.datum.Text))
            {
                DateTime temp = Convert.ToDateTime(popup.dp_devdat.datum.Text);
                // Formatting and parsing back drops any time of day, giving midnight of the chosen
                // day; the parse depends on the current culture accepting this pattern.
                kruser.ervveg = Convert.ToDateTime(temp.ToString("yyyy.MM.dd 00:00:00"));
            }
            dbclient_UserMuvCompleted(dbclient.UserMuv(kruser, Usermuv));

            return true;
        }

        private void dbclient_UserMuvCompleted(int Result)
        {
            // A negative result is a failure. In a delete, 0 means the row was not deleted, and
            // any other result is treated as the id to reselect.
            if (Result >= 0)
            {
                if (Usermuv == 2 && Result == 0)
                {
                    MessageBox.Show(AppStrings.UI_Nocanbedel);
                }
                else 
                {
                    kruserid = Result;
                    // Reloads the users of the still-selected group so that the saved user is
                    // shown and reselected through kruserid.
                    int _id = (this.dgGroupItems.SelectedItem as krusergroup).krusergroupid;
                    dbclient_GaetAllGroupInUser(_id);
                }
            }
            else 
            {
                MessageBox.Show( AppStrings.Err_UnknownError );
            }
        }

        private void btn_felhasznalojog_Click(object sender, RoutedEventArgs e)
        {
            UserJogPopup popup = new UserJogPopup();
            kruser kruser = dgItems.SelectedItem as kruser;
            // The rights list is loaded before the dialog opens and edited in place through
            // popup.luj.
            popup.luj = dbclient.UserJogokKiolvas(kruser.kruserid);
            popup.txtTitle.Text = kruser.krusernev + AppStrings.UI_UserRights;
            popup.Owner = App.Current.MainWindow;
            popup.ShowDialog();
            if (popup.DialogResult.HasValue && popup.DialogResult.Value)
                OnUserJogDialogClosed(popup);
        }

        private bool OnUserJogDialogClosed(object sender)
        {
            UserJogPopup popup = sender as UserJogPopup;
            kruser kruser = new kruser() ;
            kruser.kruserid = (this.dgItems.SelectedItem as kruser).kruserid;
            // JogokWrite reports success as true, so the value is negated into the error flag
            // expected by the completion handler.
            dbclient_JogokWriteCompleted(!dbclient.JogokWrite(popup.luj, kruser.kruserid));

            return true;
        }

        private void dbclient_JogokWriteCompleted(bool Error)
        {
            if (!Error)
                MessageBox.Show( AppStrings.UI_Success);
            else
                MessageBox.Show( AppStrings.Err_RightsSaveError);
        }

        private void dbclient_GaetAllUsergroup()
        {
            dgGroupItems.ItemsSource = dbclient.GaetAllUsergroup();
            List<krusergroup> itemsSource = dgGroupItems.ItemsSource as List<krusergroup>;
            // Mirrors dbclient_GaetAllGroupInUser for groups, except that an empty list leaves the
            // button states unchanged.
            if (itemsSource.Count > 0)
            {
                if (krgroupid > 0)
                {
                    foreach (krusergroup subsys_param in itemsSource)
                    {
                        if (subsys_param.krusergroupid == krgroupid)
                        {
                            // Setting the selection fires dgGroupItems_SelectionChanged, which in
                            // turn loads this group's users.
                            dgGroupItems.SelectedItem = subsys_param;
                            dgGroupItems.UpdateLayout();
                            dgGroupItems.ScrollIntoView(dgGroupItems.SelectedItem, dgGroupItems.Columns[0]);
                        }
                    }
                }
                else 
                {
                    dgGroupItems.SelectedItem = itemsSource[0];
                    dgGroupItems.UpdateLayout();
                    dgGroupItems.ScrollIntoView(dgGroupItems.SelectedItem, dgGroupItems.Columns[0]);
                }
            }
        }

        private void dgGroupItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Throws if ItemsSource is not a List<krusergroup>, because the cast result is
            // dereferenced directly.
            int _count = (dgGroupItems.ItemsSource as List<krusergroup>).Count;
            krusergroup item = dgGroupItems.SelectedItem as krusergroup;
            btn_jogkoruj.IsEnabled = true;
            // A null selection, such as while rows are being replaced, updates only the new-group
            // button.
            if (item != null)
            {
                // Group 1 cannot be modified, deleted or given rights.
                btn_jogkormodi.IsEnabled = ((_count > 0) && (item.krusergroupid != 1));
                btn_jogkordel.IsEnabled = ((_count > 0) && (item.krusergroupid != 1));
                btn_jogkorjog.IsEnabled = ((_count > 0) && (item.krusergroupid != 1));
                // Clearing kruserid first makes the user grid select its first row instead of a
                // user id from another group.
                kruserid = 0;
                dbclient_GaetAllGroupInUser(item.krusergroupid);
            }
        }

        private void btn_jogkoruj_Click(object sender, RoutedEventArgs e)
        {
            krusergroup existing_kt = this.dgGroupItems.SelectedItem as krusergroup;
            UsergroupPopup popup = new UsergroupPopup();
            popup.txtTitle.Text = AppStrings.UI_NewUserRights;
            // The group popup starts empty and a new group gets no id.
            Groupmuv = 0;
            popup.Owner = App.Current.MainWindow;
            popup.ShowDialog();
            if (popup.DialogResult.HasValue && popup.DialogResult.Value)
                OnUserGroupDialogClosed(popup);
        }

        private void btn_jogkormodi_Click(object sender, RoutedEventArgs e)
        {
            krusergroup item = this.dgGroupItems.SelectedItem as krusergroup;
            UsergroupPopup popup = new UsergroupPopup();
            popup.txtTitle.Text = AppStrings.UI_UpdateUserRights;
            Groupmuv = 1;
            popup.tb_nev.Text = item.ugnev;
            if (item.ervveg.HasValue)
                popup.dp_devdat.datum.DisplayDate = Convert.ToDateTime(item.ervveg);
            else                
                popup.dp_devdat.datum.DisplayDate = System.DateTime.Now;
            // A null ervveg prints as empty, so OnUserGroupDialogClosed sends no expiry date
            // unless one is picked.
            popup.dp_devdat.datum.Text = item.ervveg.ToString();
            popup.Owner = App.Current.MainWindow;
            popup.ShowDialog();
            if (popup.DialogResult.HasValue && popup.DialogResult.Value)
                OnUserGroupDialogClosed(popup);
        }

        private void btn_jogkordel_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(AppStrings.UI_Delete, AppStrings.UI_Question, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                krusergroup kt = dgGroupItems.SelectedItem as krusergroup;
                Groupmuv = 2;
                // Like user delete, this sends the selected group directly with code 2 after the
                // confirmation.
                dbclient_UserGroupMuvCompleted(dbclient.UserGroupMuv(kt, Groupmuv));
            }
        }

        private bool OnUserGroupDialogClosed(object sender)
        {
            UsergroupPopup popup = sender as UsergroupPopup;
            krusergroup kt = new krusergroup();
            // Only a modify carries the selected group's id.
            if (Groupmuv == 1)
                kt.krusergroupid = (this.dgGroupItems.SelectedItem as krusergroup).krusergroupid;
            kt.ugnev = popup.tb_nev.Text.Trim();
            if (!string.IsNullOrEmpty(popup.dp_devdat.datum.Text))
            {
                DateTime temp = Convert.ToDateTime(popup.dp_devdat.datum.Text);
                // Drops any time of day in the same way as the user expiry date.
                kt.ervveg = Convert.ToDateTime( temp.ToString("yyyy.MM.dd 00:00:00"));
            }
            dbclient_UserGroupMuvCompleted( dbclient.UserGroupMuv(kt, Groupmuv));
            return true;
        }

        private void dbclient_UserGroupMuvCompleted(int Result)
        {
            if (Result >= 0)
            {
                // Same result rules as dbclient_UserMuvCompleted, but a success reloads the whole
                // group grid, which then reloads the users of the reselected group.
                if (Groupmuv == 2 && Result == 0)
                {
                    MessageBox.Show(AppStrings.UI_Nocanbedel);
                }
                else
                {
                    krgroupid = Result;
                    dbclient_GaetAllUsergroup();
                }
            }
            else
            {
                MessageBox.Show(AppStrings.Err_UnknownError );
            }
        }

        private void btn_jogkorjog_Click(object sender, RoutedEventArgs e)
        {
            krusergroup kt = dgGroupItems.SelectedItem as krusergroup;
            UsergroupJogPopup popup = new UsergroupJogPopup();
            popup.txtTitle.Text = AppStrings.UI_UpdateUserRightsV2;
            // The group's rights are loaded into popup.luj before the dialog opens and written
            // back from the same list.
            popup.luj = dbclient.GroupJogokKiolvas(kt.krusergroupid);
            popup.Owner = App.Current.MainWindow;
            popup.ShowDialog();
            if (popup.DialogResult.HasValue && popup.DialogResult.Value)
                OnUserGroupJogDialogClosed(popup);
        }

        private bool OnUserGroupJogDialogClosed(object sender)
        {
            UsergroupJogPopup popup = sender as UsergroupJogPopup;
            krusergroup kt = new krusergroup();
            kt.krusergroupid = (this.dgGroupItems.SelectedItem as krusergroup).krusergroupid;
            // The bool is negated in the same way as for user rights, turning a success result
            // into a false error flag.
            dbclient_GroupJogokWriteCompleted(!dbclient.GroupJogokWrite(popup.luj, kt.krusergroupid)); 
            return true;
        }

        private void dbclient_GroupJogokWriteCompleted(bool Error)
        {
            if (!Error)
                MessageBox.Show(AppStrings.UI_Success );
            else
                MessageBox.Show( AppStrings.Err_RightsSaveError );
        }

        /// <summary>
        /// Starts the chain: loading groups selects a group, and that selection loads its users.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dbclient_GaetAllUsergroup();
        }
    }
}
