using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace WpfApplication1
{
    /// <summary>
    /// Entity mapped to the Sytuacje table of FlotaDBEntities; Wartość is stored signed, positive
    /// for income and negative for costs, and Data holds the DatePicker text rather than a date.
    /// </summary>
    public class Sytuacje
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }
        public string Data { get; set; }
        public string Bilans { get; set; }
        public string Powód { get; set; }
        public int? Wartość { get; set; }
        public string Komentarz { get; set; }
    }

    public partial class WPD_1_EF_FMS : Window
    {
        public WPD_1_EF_FMS()
        {
            InitializeComponent();

            FlotaDBEntities db = new FlotaDBEntities();
            // The query is built but never enumerated, so no database call is made here.
            var result = db.Sytuacjes.Select(
                d => new { Nazwa_pojazdu = d.Nazwa}
            );
        }
    }
}
