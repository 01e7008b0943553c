/*
 * A modal dialog that, once loaded, passes the caller's partnerid, fsz, s40 and iid values and its
 * own data provider to the embedded hivs40 control, then focuses that control's inner text box.
 * The caller must set these properties before showing the window, because they are read only in
 * the Loaded handler. The outcome is reported through DialogResult.
 */
namespace kontirdotnet.konyveles
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Data.SqlTypes;

    public partial class hivatkozass40 : Window
    {
        /// <summary>
        /// This instance is shared with hivs40 on load, so the control works through the window's
        /// provider.
        /// </summary>
        private kontirdataprovider dbclient = new kontirdataprovider();
        
        public bool tools;

        public int partnerid {get;set;}
        public string fsz { get; set; }
        public string s40 { get; set; }
        public int iid { get; set; }

        public hivatkozass40()
        {
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(hivatkozass40_Loaded);
            this.KeyDown += hivatkozass40_KeyDown;
            this.tools = false;
        }

        private void hivatkozass40_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape counts as cancel only while the cancel button is enabled.
            if (e.Key == System.Windows.Input.Key.Escape && btSe.IsEnabled) btSe_Click(btSe, null);
        }

        private void hivatkozass40_Loaded(object sender, RoutedEventArgs e)
        {
            hivs40.dbclient = this.dbclient;
            hivs40.partnerid = this.partnerid;
            hivs40.fsz = this.fsz;
            hivs40.Text = s40;
            hivs40.lastbsz = s40;
            hivs40.iid = this.iid;
            hivs40._textbox.Focus();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The caller must set Owner before showing the window, because Closed dereferences it
            // to hand focus back.
            this.Owner.Focus();
        }

        private void btOk_Click_1(object sender, RoutedEventArgs e)
        {
            // When the window is shown with ShowDialog, setting DialogResult closes it and returns
            // true to the caller.
            DialogResult = true;
        }

        private void btSe_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
