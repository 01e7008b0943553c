/*
 * A numeric account-number entry control: a text box limited to a character set, with a popup grid
 * of szamlatukor rows that the user can search, browse with the keyboard and pick from. Mask sets
 * the mode. With "#" it allows digits and '.', hides the f02 label and appends picked f01 values
 * joined by '#'. Otherwise it allows digits and ',', shows the picked row's f02 and replaces the
 * text with the picked f01. Typing, navigation, Enter, double click and the new-account dialog all
 * copy the grid's selected row into aktadat through Aktadatnakertekad, and most text changes end
 * with Controleanble switching the dependent controls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using kontirdotnet;
using KifejezesKiertekeloLib;
using kontirdotnet.torzsek;

namespace TextBox
{
	/// <summary>
	/// Interaction logic for szamlaszamTextBox.xaml
	/// </summary>
	public partial class SzamlaszamTextBox : UserControl
	{
		public delegate void GetAlltukor();
		/// <summary>
		/// Copy of the last picked grid row; Aktadatnakertekad fills it field by field rather than
		/// replacing the instance.
		/// </summary>
		public szamlatukor aktadat = new szamlatukor();
		/// <summary>
		/// Only f01 is used: _textbox_LostFocus saves the picked number here and F2 writes it back
		/// into the box.
		/// </summary>
		public szamlatukor elozodat = new szamlatukor();
		/// <summary>
		/// Invoked by btNew_Click after a new account is saved, before the new number is looked up
		/// in the grid's list.
		/// </summary>
		public GetAlltukor Getalltukor;
		/// <summary>
		/// Controls switched by Controleanble; only exact AfagyujtoTextBox, AfaTextBox and
		/// NumericTextBox types are touched, because of the GetType comparison.
		/// </summary>
		public List<System.Windows.Controls.UserControl> enabledcontrols = new List<System.Windows.Controls.UserControl>();
		/// <summary>
		/// Extra condition that AfagyujtoTextBox entries need before they are enabled.
		/// </summary>
		public bool afagyujtokell = false;

		/// <summary>
		/// Characters accepted from typing and pasting; the setters and handlers reset it from
		/// Mask, and the default matches "#" mode.
		/// </summary>
		private string _ertekkeszlet = "0123456789.";
		/// <summary>
		/// Last comma-separated segment of the current text, used for exact-match lookups in the
		/// grid.
		/// </summary>
		public string LastSzamlaszam { get; set; }

		public static readonly DependencyProperty MaskProperty =
			DependencyProperty.Register("Mask", typeof(string), typeof(SzamlaszamTextBox), new PropertyMetadata("", MaskChanged));

		public static readonly DependencyProperty TextProperty =
				DependencyProperty.Register("Text", typeof(string), typeof(SzamlaszamTextBox), new PropertyMetadata(""));

		public static readonly DependencyProperty ReadOnlyProperty =
				DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(SzamlaszamTextBox), new PropertyMetadata(false));

		/// <summary>
		/// The grid's ItemsSource viewed as a list; it is null if the source is not a
		/// List&lt;szamlatukor&gt;, so every lookup checks it first.
		/// </summary>
		public List<szamlatukor> tukor
		{
			get { return cdatagrid.ItemsSource as List<szamlatukor>; }
			set { cdatagrid.ItemsSource = value; }
		}

		/// <summary>
		/// Only assignments through this property switch the character set, the f02 visibility and
		/// the column span; in "#" mode the text box also takes the f02 column.
		/// </summary>
		public string Mask
		{
			get { return (string)GetValue(MaskProperty); }
			set
			{
				SetValue(MaskProperty, value);
				if (value == "#")
				{
					_ertekkeszlet = "0123456789.";
					f02.Visibility = Visibility.Collapsed;
					Grid.SetColumnSpan(_textbox, 2);
				}
				else
				{
					_ertekkeszlet = "0123456789,";
					f02.Visibility = Visibility.Visible;
					Grid.SetColumnSpan(_textbox, 1);
				}
			}
		}
		private static void MaskChanged(DependencyObject sender,
														   DependencyPropertyChangedEventArgs e)
		{
			String val = (string)e.NewValue;
		}
		/// <summary>
		/// The getter reads the inner text box, not TextProperty.
		/// </summary>
		public string Text
		{
			get { return _textbox.Text; }
			set
			{
				SetValue(TextProperty, value);
				if (Mask == "#")
				{
					_ertekkeszlet = "0123456789.";
					f02.Visibility = Visibility.Collapsed;
					Grid.SetColumnSpan(_textbox, 2);
				}
				else
				{
					_ertekkeszlet = "0123456789,";
					f02.Visibility = Visibility.Visible;
					Grid.SetColumnSpan(_textbox, 1);
				}
				// Characters outside the set are dropped, not rejected: when Mask is not "#",
				// "38.1,4a" becomes "381,4".
				if (value != null)
				{
					f02.Text = string.Empty;
					string megengedettstr = value;
					string ertekkeszlet = _ertekkeszlet;
					string result = string.Empty;
					foreach (char c1 in megengedettstr)
					{
						if (ertekkeszlet.IndexOf(c1) != -1)
						{
							result = result + c1;
						}
					}
					_textbox.Text = result;
					LastSzamlaszamSet(result);
					// Exact match on the last segment, so the label shows the name only for a
					// fully typed account and otherwise stays empty after the clearing above.
					if (Mask!="#")
					{
						if ((tukor != null) && (!string.IsNullOrEmpty(LastSzamlaszam)))
						{
							szamlatukor findttukor = (cdatagrid.ItemsSource as List<szamlatukor>).Find(dsp => dsp.f01 == LastSzamlaszam);
							if (findttukor != null)
							{
								f02.Text = findttukor.f02;
							}
						}
					}
				}
				Controleanble();
			}
		}

		/// <summary>
		/// Recomputed from the current text on every call: text "381" with afagyujtokell false
		/// enables AfaTextBox and NumericTextBox and disables AfagyujtoTextBox.
		/// </summary>
		private void Controleanble()
		{
			foreach(UserControl comp in enabledcontrols)
			{
				bool ena = !string.IsNullOrEmpty(_textbox.Text);
				if (comp.GetType()==typeof(AfagyujtoTextBox))
				{
					(comp as AfagyujtoTextBox).IsEnabled = ena && afagyujtokell;
				}
				if (comp.GetType() == typeof(AfaTextBox))
					(comp as AfaTextBox).IsEnabled =  ena;
				if (comp.GetType() == typeof(NumericTextBox))
					(comp as NumericTextBox).IsEnabled = ena;
			}
		}

		/// <summary>
		/// Read-only stops focus and navigation keys from opening the popup and blocks F3.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return _textbox.IsReadOnly;
			}
			set
			{
				_textbox.IsReadOnly = value;
				SetValue(ReadOnlyProperty, value);
			}
		}

		/// <summary>
		/// Mirrors btNew's enabled state, which F3 also checks.
		/// </summary>
		public bool NewFokszamEnable
		{
			get
			{
				return btNew.IsEnabled;
			}
			set
			{
				btNew.IsEnabled = value;
			}

		}
		/// <summary>
		/// The control's own GotFocus and LostFocus open and close the popup; the new-account
		/// button starts disabled.
		/// </summary>
		public SzamlaszamTextBox()
		{
			InitializeComponent();
			_textbox.TextChanged += _textbox_TextChanged;
			_textbox.PreviewKeyDown += _textbox_KeyDown;
			_textbox.GotFocus += _textbox_GotFocus;
			LostFocus += _textbox_LostFocus;
			GotFocus += SzamlaszamTextBox_GotFocus;
			NewFokszamEnable = false;
		}
		/// <summary>
		/// Sends every grid selection change down the same commit path as a double click.
		/// </summary>
		private void cdatagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			cdatagrid_MouseDoubleClick(sender, null);
		}
		private void SzamlaszamTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			if (!_textbox.IsReadOnly)
				popup1.IsOpen = true;
		}
		/// <summary>
		/// A non-empty box is snapped back to the last picked row through the Text setter, which
		/// refilters it, and that number is saved for F2.
		/// </summary>
		private void _textbox_LostFocus(object sender, RoutedEventArgs e)
		{
			if (Mask!="#")
			{
				if (!string.IsNullOrEmpty(_textbox.Text))
				{
					Text = aktadat.f01;
					f02.Text = aktadat.f02;
				}
			}
			elozodat.f01 = aktadat.f01 ?? string.Empty;
			popup1.IsOpen = false;
			Controleanble();
		}
		/// <summary>
		/// Reselects and scrolls to the row that exactly matches LastSzamlaszam, so reopening the
		/// box shows the current account.
		/// </summary>
		private void _textbox_GotFocus(object sender, RoutedEventArgs e)
		{
			if (Mask == "#")
				_ertekkeszlet = "0123456789.";
			else
				_ertekkeszlet = "0123456789,";
			szamlatukor findttukor = (tukor != null) ? (cdatagrid.ItemsSource as List<szamlatukor>).Find(dsp => dsp.f01 == LastSzamlaszam) : null;
			if (findttukor != null)
			{
				cdatagrid.SelectedItem = findttukor;
				cdatagrid.UpdateLayout();
				cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
				Aktadatnakertekad();
			}
			Controleanble();
		}
		/// <summary>
		/// Navigation keys first open the popup and then move the selection. Other keys pass only
		/// if their character is in the allowed set.
		/// </summary>
		private void _textbox_KeyDown(object sender, KeyEventArgs e)
		{
			int idx = -1;
			int ugrik = 5; // billentyu az eltolas  
			int l = 0;
			bool mozgott = false;
			// idx stays -1 when the list is missing or empty, which later blocks any move.
			if (tukor != null)
			{
				l = tukor.Count;
				if (l > 0)
				{
					idx = cdatagrid.SelectedIndex;
				}
			}
			switch (e.Key)
			{
				case Key.F2:
					if (!string.IsNullOrEmpty(elozodat.f01))
					{
						_textbox.Text = elozodat.f01;
					}
					e.Handled = false;
					break;
				case Key.F3:
					if ((btNew.Visibility == Visibility.Visible) && (btNew.IsEnabled) && (!IsReadOnly))
					{
						btNew_Click(btNew, null);
					}
					e.Handled = false;
					break;
				case Key.Back:
				case Key.Tab:
				case Key.Left:
				case Key.Right:
				case Key.Delete:
					e.Handled = false;
					break;
				case Key.PageUp:
					if (!popup1.IsOpen)
					{
						if (!_textbox.IsReadOnly)
							popup1.IsOpen = true;
					}
					else
					{
						// Example: idx 3 becomes -2 and is clamped to 0; with an empty list
						// Math.Min gives -1.
						idx = idx - ugrik;
						if (idx < 0)
							idx = Math.Min(0, l - 1);
						mozgott = true;
						e.Handled = false;
					}
					break;
				case Key.PageDown:
					if (!popup1.IsOpen)
					{
						if (!_textbox.IsReadOnly)
							popup1.IsOpen = true;
					}
					else
					{
						// Example: idx 3 with 6 rows becomes 8 and is clamped to 5.
						idx = idx + ugrik;
						if (idx >= l)
							idx = l - 1;
						mozgott = true;
						e.Handled = false;
					}
					break;
				case Key.Down:
					if (!popup1.IsOpen)
					{
						if (!_textbox.IsReadOnly)
							popup1.IsOpen = true;
					}
					else
					{
						// With no selection idx is -1, so the first Down selects row 0.
						if (idx < l - 1) idx++;
						mozgott = true;
						e.Handled = false;
					}
					break;
				case Key.Up:
					if (!popup1.IsOpen)
					{
						if (!_textbox.IsReadOnly)
							popup1.IsOpen = true;
					}
					else
					{
						if (idx > 0) idx--;
						mozgott = true;
						e.Handled = false;
					}
					break;
				// In "#" mode Enter appends the selected number; otherwise it takes the selected
				// row, or clears aktadat when the box is empty.
				case Key.Enter:
					if (Mask != "#")
					{
						if (!string.IsNullOrEmpty(_textbox.Text))
						{
							Aktadatnakertekad();
							if ((tukor != null) && (aktadat != null))
							{
								_textbox.Text = aktadat.f01;
							}
						}
						else
						{
							aktadat.f01 = string.Empty;
							aktadat.egyenleg = 0;
							aktadat.f00 = string.Empty;
							aktadat.f02 = string.Empty;
							aktadat.hasznalt = 0;
							aktadat.idegen = string.Empty;
							aktadat.idoszak_azonosito = 0;
						}
					}
					else
					{
						textboxertekfelsorolva();
					}
					break;
				default:
					// a billentyű karaktere (D1, NumPad1: "1", OemComma: ","), nem a neve: a megengedett karakterek közt azt keresi
					e.Handled = !_ertekkeszlet.Contains(e.Key >= Key.D0 && e.Key <= Key.D9 ? (e.Key - Key.D0).ToString() : e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9 ? (e.Key - Key.NumPad0).ToString() : e.Key == Key.OemComma ? "," : e.Key == Key.OemPeriod || e.Key == Key.Decimal ? "." : e.Key.ToString());
					break;
			}

			// The default branch blocked letter keys, so these checks let Ctrl+C, X and V through;
			// for paste the Text setter first refilters the current contents.
			if ((e.Key == Key.V) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
			{
				Text = _textbox.Text;
				e.Handled = false;
			}
			if ((e.Key == Key.C) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
			{
				e.Handled = false;
			}
			if ((e.Key == Key.X) && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
			{
				e.Handled = false;
			}

			// Moves are applied after the switch so all navigation keys share one update; writing
			// the number into the box raises TextChanged again.
			if (mozgott)
			{
				if ((idx != -1) && tukor != null && popup1.IsOpen)
				{
					cdatagrid.SelectedIndex = idx;
					cdatagrid.SelectedItem = (cdatagrid.ItemsSource as List<szamlatukor>)[idx];
					cdatagrid.UpdateLayout();
					cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
					Aktadatnakertekad();
					if (Mask != "#")
					{
						_textbox.Text = aktadat.f01;
						f02.Text = aktadat.f02;
					}
				}
			}
		}
		/// <summary>
		/// Appends the selected f01 after '#', so "381" plus row "384" gives "381#384"; an empty
		/// box just receives the number.
		/// </summary>
		private void textboxertekfelsorolva()
		{
			if (tukor != null)
			{
				szamlatukor adat = cdatagrid.SelectedItem as szamlatukor;
				if (adat != null)
				{
					if (!string.IsNullOrEmpty(_textbox.Text))
					{
						_textbox.Text += "#" + adat.f01;
					}
					else
					{
						_textbox.Text = adat.f01;
					}
				}
			}
		}
		/// <summary>
		/// While the popup is open the grid follows the typing. In "#" mode it needs an exact match
		/// on the last segment. Otherwise it picks the first row whose f01 starts with the whole
		/// text, ignoring case, so "38" selects "381" if that row comes first.
		/// </summary>
		private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (Mask == "#")
				_ertekkeszlet = "0123456789.";
			else
				_ertekkeszlet = "0123456789,";
			// The accept button is shown only outside "#" mode.
			btnPopupK.Visibility = prgvar.BooleanToVisibility(_ertekkeszlet == "0123456789,");
			LastSzamlaszamSet((sender as System.Windows.Controls.TextBox).Text);
			szamlatukor findttukor = null;
			
			if ((tukor != null)&&(popup1.IsOpen))
			{
				if (Mask == "#")
				{
					findttukor = (cdatagrid.ItemsSource as List<szamlatukor>).Find(dsp => dsp.f01 == LastSzamlaszam);
				}
				else
				{
					string keres = (sender as System.Windows.Controls.TextBox).Text.ToUpper();
					findttukor = (cdatagrid.ItemsSource as List<szamlatukor>).Find(dsp => (string.Compare(dsp.f01.ToUpper(), 0, keres, 0, keres.Length, true) == 0));
				}
				if (findttukor != null)
				{
					cdatagrid.SelectedItem = findttukor;
					cdatagrid.UpdateLayout();
					cdatagrid.ScrollIntoView(cdatagrid.SelectedItem, cdatagrid.Columns[0]);
					Aktadatnakertekad();
				}
			}
			Controleanble();
		}

		/// <summary>
		/// Strips one trailing comma and takes the last piece: "381,384," gives "384", "381" gives
		/// "381", and null or empty gives an empty string.
		/// </summary>
		private void LastSzamlaszamSet(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				LastSzamlaszam = string.Empty;
			}
			else
			{
				if (str[str.Length - 1] == ',') str = str.Substring(0, str.Length - 1);
				string[] strarr = str.Split(',');
				LastSzamlaszam = strarr.Last<string>();
			}
		}

		/// <summary>
		/// Without a list or a selection nothing is copied and aktadat keeps its previous values.
		/// </summary>
		private void Aktadatnakertekad()
		{
			if (tukor != null)
			{
				szamlatukor adat = cdatagrid.SelectedItem as szamlatukor;
				if (adat != null)
				{
					aktadat.f01 = adat.f01;
					aktadat.egyenleg = adat.egyenleg;
					aktadat.f00 = adat.f00;
					aktadat.f02 = adat.f02;
					aktadat.hasznalt = adat.hasznalt;
					aktadat.idegen = adat.idegen;
					aktadat.idoszak_azonosito = adat.idoszak_azonosito;
				}
			}
		}
		/// <summary>
		/// The handlers are detached while the text is written and focus is taken, so this
		/// programmatic change does not rerun the prefix search or the reselection.
		/// </summary>
		private void cdatagrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (Mask != "#")
			{
				Aktadatnakertekad();
				if ((tukor != null) && (aktadat != null))
				{
					_textbox.TextChanged -= _textbox_TextChanged;
					_textbox.GotFocus -= _textbox_GotFocus;
					_textbox.Text = aktadat.f01;
					_textbox.Focus();
					_textbox.TextChanged += _textbox_TextChanged;
					_textbox.GotFocus += _textbox_GotFocus;
					popup1.IsOpen = false;
				}
			}
			else
			{
				textboxertekfelsorolva();
			}
		}
		/// <summary>
		/// Shared by both buttons: cancel closes the popup, accept commits the selection as a
		/// double click does.
		/// </summary>
		private void btnPopupK_Click(object sender, RoutedEventArgs e)
		{
			if (sender == btnPopupC)
			{
				popup1.IsOpen = false;
			}
			if (sender == btnPopupK)
			{
				cdatagrid_MouseDoubleClick(sender, null);
			}
		}


		/// <summary>
		/// False if any character falls outside the mode's set; an empty string is allowed.
		/// </summary>
		private bool IsTextAllowed(string _text)
		{
			bool result = true;
			if (Mask == "#")
				_ertekkeszlet = "0123456789.";
			else
				_ertekkeszlet = "0123456789,";
			string ertekkeszlet = _ertekkeszlet;
			string result2 = string.Empty;
			string text2 = _text;
			foreach (char c in text2)
			{
				if (ertekkeszlet.IndexOf(c) == -1)
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// A paste that is not text, or that holds any disallowed character, is cancelled whole
		/// instead of filtered.
		/// </summary>
		private void _textbox_Pasting(object sender, DataObjectPastingEventArgs e)
		{
			if (e.DataObject.GetDataPresent(typeof(String)))
			{
				String text = (String)e.DataObject.GetData(typeof(String));
				if (!IsTextAllowed(text))
					e.CancelCommand();
			}
			else
				e.CancelCommand();
		}

		/// <summary>
		/// Opens the modal new-account dialog for the current period. On success Getalltukor runs
		/// first, so the lookup of the new f01 sees the list it leaves in the grid. A miss clears
		/// LastSzamlaszam. Focus returns to the box in every case.
		/// </summary>
		private void btNew_Click(object sender, RoutedEventArgs e)
		{
			popup1.IsOpen = false;
			fokonyvitorzspopup okonyvitorzspopup = new fokonyvitorzspopup();
			okonyvitorzspopup.txtTitle.Text = "új főkönyvi szám";
			okonyvitorzspopup.idoszak_id = prgvar.Aktidoszak_id;
			okonyvitorzspopup.f01 = string.Empty;
			okonyvitorzspopup.adat.hasznalt = 0;
			okonyvitorzspopup.newormodi = 0;
			okonyvitorzspopup.Owner = Application.Current.MainWindow;
			okonyvitorzspopup.ShowDialog();
			if (okonyvitorzspopup.DialogResult.HasValue && okonyvitorzspopup.DialogResult.Value)
			{
				Getalltukor.Invoke();
				LastSzamlaszam = okonyvitorzspopup.f01;
				szamlatukor findttukor= (cdatagrid.ItemsSource as List<szamlatukor>).Find(dsp => dsp.f01 == LastSzamlaszam);
				if (findttukor!=null)
				{
					cdatagrid.SelectedItem = findttukor;
					cdatagrid.UpdateLayout();
					cdatagrid.ScrollIntoView(findttukor, cdatagrid.Columns[0]);
					_textbox.Text = findttukor.f01;
					Aktadatnakertekad();
					f02.Text = aktadat.f02;
				}
				else
				{
					LastSzamlaszam = string.Empty;
				}
			}
			_textbox.Focus();
		}
		/// <summary>
		/// Opens the popup without the read-only check that the focus and key handlers apply.
		/// </summary>
		public void focus()
		{
			if (_textbox != null)
			{
				_textbox.Focus();
				popup1.IsOpen = true;
			}
		}
	}
}
