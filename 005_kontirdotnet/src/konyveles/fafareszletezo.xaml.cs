/*
 * A WPF dialog lists the item rows stored under one key (VTSZ, quantity, amount) and lets the user
 * add, modify or delete them through kontirdataprovider. The window switches between a list mode,
 * with LayoutRoot enabled, and an edit mode, with only MasodikGrid enabled. New and modify both
 * fill the edit controls and set newormod to 0 or 1, and delete uses 2. The OK handler saves
 * through fafaadatokUjModi and then reloads the grid, reselecting the row whose id is held in
 * f_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace kontirdotnet.konyveles
{
	/// <summary>
	/// Interaction logic for fafareszletezo.xaml
	/// </summary>
	public partial class fafareszletezo : Window
	{
		/// <summary>
		/// Passed unchanged to every dbclient read and write.
		/// </summary>
		public bool tools;
		kontirdataprovider dbclient;
		/// <summary>
		/// Key for loading rows, also stamped on each saved item.
		/// </summary>
		public int kulcs;
		public double maxertek;
		public string devrovnev;
		/// <summary>
		/// When true, the dialog opens directly in new-item entry and goes back to it after every
		/// save.
		/// </summary>
		public bool rogzit;
		public string adoszam;
		/// <summary>
		/// Id of the row being edited or just saved, or 0 for a new row; the reload uses it to
		/// reselect that row.
		/// </summary>
		int f_id;
		// 0 - beirt tetel rogzitese
		// 1 - modositott tetel rogzitese
		short newormod;

		public fafareszletezo()
		{
			tools = false;
			dbclient = new kontirdataprovider();
			kulcs = 0;
			maxertek = 0;
			devrovnev = "HUF";
			rogzit = false;
			adoszam = string.Empty;
			f_id = 0;
			newormod = 0;
			InitializeComponent( );
			this.KeyDown += Fafareszletezo_KeyDown;
			this.Loaded += Window_Loaded;
			dgItems.SelectionChanged += DgItems_SelectionChanged;
		}

		/// <summary>
		/// An empty selection clears the edit fields with a blank item instead of leaving stale
		/// values.
		/// </summary>
		private void DgItems_SelectionChanged(object sender , SelectionChangedEventArgs e)
		{
			var f = dgItems.SelectedItem as fafatetelekdisplay;
			if ( f == null ) Controlba( new fafatetelekdisplay() );
			else Controlba( f );
		}

		private void Window_Loaded(object sender , RoutedEventArgs e)
		{
			txtTitle.Text = string.IsNullOrEmpty( adoszam ) ? "Fafa részletező" : "Fafa részletező (" + adoszam;
			if ( !string.IsNullOrEmpty( adoszam ) ) txtTitle.Foreground = Brushes.Black;

			vtsztextb.tukor = dbclient.GetAllVtsz( );

			// Starts in list mode, with the edit area disabled.
			strproc.Controlsenable( false , MasodikGrid );
			dgItemsItemsSourcebeallit( true );

			// rogzitesi modban, uj erteket is azonnal be tudja es mindjart rogziti
			// ha nem nyomott elore
			if ( rogzit ) btn_uj_Click( btn_uj , null );
			else btn_uj.Focus( );
		}
		/// <summary>
		/// When btCancel is enabled, Escape closes the dialog with DialogResult false; otherwise it
		/// leaves edit mode as btSe does.
		/// </summary>
		private void Fafareszletezo_KeyDown(object sender , KeyEventArgs e)
		{
			// hc kuldi az ok gomb eseményet
			if ( e.Key == Key.Escape && btCancel.IsEnabled ) btOk_Click( btCancel , null );
			if ( e.Key == Key.Escape && !btCancel.IsEnabled ) btSe_Click( btSe , null );
		}

		/// <summary>
		/// With kell false, the current ItemsSource is kept and only the selection is redone.
		/// ItemsSource is expected to be a List&lt;fafatetelekdisplay&gt;. For example, after
		/// saving row 42, f_id is 42, so that row is selected; a missing id or 0 selects the first
		/// row.
		/// </summary>
		private void dgItemsItemsSourcebeallit( bool kell = true )
		{
			if ( kell ) dgItems.ItemsSource = dbclient.GetAllfafareszletezo( kulcs , this.tools );
			if ( (dgItems.ItemsSource as List<fafatetelekdisplay>).Count( ) > 0 )
			{
				if ( f_id != 0 )
				{
					var f = ( dgItems.ItemsSource as List<fafatetelekdisplay> ).Find( x=> x.fafaadatokid == f_id );
					if ( f != null )
					{
						dgItems.SelectedItem = f;
						// The layout is updated first so the selected row exists before it is
						// scrolled into view.
						dgItems.UpdateLayout( );
						dgItems.ScrollIntoView( dgItems.SelectedItem , dgItems.Columns[0] );
					}
					else
					{
						dgItems.SelectedIndex = 0;
						dgItems.UpdateLayout( );
						dgItems.ScrollIntoView( dgItems.SelectedItem , dgItems.Columns[0] );
					}
				}
				else
				{
					dgItems.SelectedIndex = 0;
					dgItems.UpdateLayout( );
					dgItems.ScrollIntoView( dgItems.SelectedItem , dgItems.Columns[0] );
				}
			}
			else
			{
				// An empty list leaves nothing to modify or delete.
				btn_modi.IsEnabled = false;
				btn_del.IsEnabled = false;
				Controlba( new fafatetelekdisplay() );
			}
		}

		private void Window_Closed(object sender , EventArgs e)
		{
			this.Owner.Focus( );
		}
		private void btOk_Click(object sender , RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		private void btSe_Click(object sender , RoutedEventArgs e)
		{
			// Returns to list mode and re-evaluates the modify and delete buttons.
			strproc.Controlsenable( true , LayoutRoot );
			strproc.Controlsenable( false , MasodikGrid );
			controlsenable( false );
			// csak frissitjuk, nem kell ujrabeallitani
			dgItemsItemsSourcebeallit( false );
			dgItems.Focus( );
		}
		/// <summary>
		/// ena true means editing. Modify and delete are enabled only outside editing with at least
		/// one row, so 3 rows and ena false enables both.
		/// </summary>
		void controlsenable(bool ena )
		{
			btn_modi.IsEnabled = ( dgItems.ItemsSource as List<fafatetelekdisplay> ).Count( ) > 0 && !ena;
			btn_del.IsEnabled = ( dgItems.ItemsSource as List<fafatetelekdisplay> ).Count( ) > 0 && !ena;
		}

		void Controlba(fafatetelekdisplay adat )
		{
			// LastVTSZ is set along with Text because the OK handler validates and saves LastVTSZ.
			vtsztextb.LastVTSZ = adat.vtsz;
			vtsztextb.Text = adat.vtsz;
			mennyiseg.Value = Convert.ToDouble( adat.mennyiseg );
			brutto.Value = Convert.ToDouble( adat.osszeg );
		}

		private void btn_uj_Click(object sender , RoutedEventArgs e)
		{
			f_id = 0;
			strproc.Controlsenable( false , LayoutRoot );
			strproc.Controlsenable( true , MasodikGrid );
			controlsenable( true );
			var at = new fafatetelekdisplay();
			Controlba( at );
			newormod = 0;
			strproc.FocusKeres( MasodikGrid );
		}

		private void btOk_Click_1(object sender , RoutedEventArgs e)
		{
			// A blank VTSZ, or a quantity or amount of 0, is rejected and the dialog stays in edit
			// mode.
			if ( string.IsNullOrWhiteSpace( vtsztextb.LastVTSZ ) || mennyiseg.Value == 0 ||
				brutto.Value == 0 )
			{
				MessageBox.Show( "VTSZ, mennyiség és nettó érték kitöltése kötelező!" );
			}
			else
			{
				fafatetelekdisplay jsondata = new fafatetelekdisplay();
				jsondata.kulcs = kulcs;
				jsondata.vtsz = vtsztextb.LastVTSZ;
				jsondata.mennyiseg = Convert.ToDecimal( mennyiseg.Value );
				jsondata.osszeg = Convert.ToDecimal( brutto.Value );
				jsondata.fafaadatokid = f_id;
				if ( dbclient.fafaadatokUjModi( null , jsondata , newormod , this.tools ) )
				{
					// The id is read back from jsondata after the call, so the reload can reselect
					// the saved row.
					f_id = jsondata.fafaadatokid;
					dgItemsItemsSourcebeallit( true );
				}
				else
				{
					MessageBox.Show( "Nem sikerült a tétel rögzítése." );
				}

				// The edit mode is left even after a failed save.
				if ( rogzit ) btn_uj_Click( btn_uj , null );
				else btSe_Click( btSe , null );
			}
		}

		private void btn_modi_Click(object sender , RoutedEventArgs e)
		{
			var f = dgItems.SelectedItem as fafatetelekdisplay;
			if ( f == null ) return;
			// Remembered so the save updates this row and the reload reselects it.
			f_id = f.fafaadatokid;
			strproc.Controlsenable( false , LayoutRoot );
			strproc.Controlsenable( true , MasodikGrid );
			controlsenable( true );
			Controlba( f );
			newormod = 1;
			strproc.FocusKeres( MasodikGrid );
		}

		private void btn_del_Click(object sender , RoutedEventArgs e)
		{
			var jsondata = dgItems.SelectedItem as fafatetelekdisplay;
			if ( jsondata == null ) return;
			if ( MessageBox.Show( "Biztosan törli a tételt?" , "Törlés" , MessageBoxButton.OKCancel ) == MessageBoxResult.OK )
			{
				// Delete passes the selected row object itself in mode 2. f_id is reset so the
				// reload selects the first row.
				newormod = 2;
				if ( dbclient.fafaadatokUjModi( null , jsondata , newormod , this.tools ) )
				{
					f_id = 0;
					dgItemsItemsSourcebeallit( true );
				}
				else
				{
					MessageBox.Show( "Nem sikerült a tétel rögzítése." );
				}
			}
		}
	}
}
