using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace kontirdotnet.usercontrols
{
    public partial class MDatePicker
    {
        private bool warning;

        static MDatePicker()
        {
            EventManager.RegisterClassHandler(typeof(MDatePicker), DatePicker.SelectedDateChangedEvent,
                new EventHandler<SelectionChangedEventArgs>((s, e) =>
                {
                    var dp = (MDatePicker)s;
                    if (dp.datum.SelectedDate.HasValue && dp.datum.SelectedDate.Value != DateTime.MinValue)
                        dp.elozodat = dp.datum.SelectedDate.Value;
                }));
        }

        /// <summary>
        /// Az utoljára megadott dátum (még nincs: DateTime.MinValue); ürítés után ezzel indul a következő tétel
        /// </summary>
        public DateTime elozodat { get; private set; } = DateTime.MinValue;

        /// <summary>
        /// Figyelmeztetés: a dátum nem engedélyezett hónapba esik
        /// </summary>
        public bool Warning
        {
            get { return warning; }
            set
            {
                warning = value;
                datum.Background = value ? Brushes.LightSalmon : Brushes.White;
            }
        }
    }
}
