/*
 * Records income and cost entries for vehicles in the Sytuacje table and shows them in a grid that
 * can be filtered by vehicle. Each handler opens its own FlotaDBEntities context, does its write
 * or query, and then reloads the grid from that context. Picking a grid row stores its Id in
 * updatingID, and delete, edit and save all read that value. Amounts are typed as positive numbers
 * and are stored negated unless balance index 1 is chosen. For some cost reasons, the amount is
 * computed from a price per litre times a quantity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace WpfApplication1
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// ToString joins the fields with ", " and appends " zł" after the amount, so Wartość 150
        /// gives "..., 150 zł, &lt;comment&gt;".
        /// </summary>
        public class User
        {
            public string Nazwa { get; set; }
            public string Data { get; set; }
            public string Bilans { get; set; }
            public string Powód { get; set; }
            public int Wartość { get; set; }
            public string Komentarz { get; set; }
            public override string ToString()
            {
                return Nazwa + ", " + Data + ", " + Bilans + ", " + Powód + ", " + Wartość.ToString() + " zł, " + Komentarz;
            }
        }
        /// <summary>
        /// Set by bilans_SelectionChanged to 1 for balance index 1 and to 0 otherwise.
        /// cause_SelectionChanged reads it to decide whether the price and quantity fields apply.
        /// </summary>
        public int bilansSymbol = 0;
        /// <summary>
        /// Set to 1 while the price and quantity fields are shown and to 0 when they are collapsed.
        /// </summary>
        public int litrPrice = 0;

        public MainWindow()
        {
            InitializeComponent();
            bilans.Text = "";
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // When this changes the selection, showCars_SelectionChanged runs and loads every row
            // into the grid.
            showCars.SelectedIndex = 0;
        }

        /// <summary>
        /// Balance index 1 stores the amount as typed; any other balance negates it, so typing 200
        /// stores -200. An empty or non-integer amount makes int.Parse throw, which shows the
        /// message and leaves the form filled.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            FlotaDBEntities db = new FlotaDBEntities();

            try
            {
                if (bilans.SelectedIndex == 1)
                {
                    Sytuacje nowaSytuacja = new Sytuacje
                    {
                        Nazwa = carName.Text,
                        Data = data.Text,
                        Bilans = bilans.Text,
                        Powód = cause.Text,
                        Wartość = int.Parse(valueTx.Text),
                        Komentarz = commentTx.Text
                    };

                    db.Sytuacjes.Add(nowaSytuacja);
                    db.SaveChanges();

                    dataSytuacje.ItemsSource = db.Sytuacjes.ToList();
                    // Hides the first grid column after each reload, because ItemsSource is
                    // replaced each time.
                    dataSytuacje.Columns[0].Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    Sytuacje nowaSytuacja = new Sytuacje
                    {
                        Nazwa = carName.Text,
                        Data = data.Text,
                        Bilans = bilans.Text,
                        Powód = cause.Text,
                        Wartość = int.Parse(valueTx.Text) * (-1),
                        Komentarz = commentTx.Text
                    };

                    db.Sytuacjes.Add(nowaSytuacja);
                    db.SaveChanges();

                    dataSytuacje.ItemsSource = db.Sytuacjes.ToList();
                    dataSytuacje.Columns[0].Visibility = System.Windows.Visibility.Collapsed;

                }

                carName.Text = "";
                bilans.Text = "";
                cause.Text = "";
                valueTx.Text = "";
                commentTx.Text = "";
                actualID.Text = "";
                priceTx.Text = "";
                fuelTx.Text = "";

                btnSave.Opacity = 0;
                btnCancel.Opacity = 0;

                // Resetting the vehicle filter to index 0 shows every row again, including the new
                // one.
                showCars.SelectedIndex = 0;
            }
            catch
            {
                MessageBox.Show("Popraw dane w formularzu");
            }

        }

        /// <summary>
        /// Id of the row last picked in the grid, with 0 meaning no row is held. It is reset to 0
        /// after delete, cancel and save, and a deselection leaves it unchanged.
        /// </summary>
        int updatingID = 0;
        private void dataSytuacje_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dataSytuacje.SelectedIndex != -1) // SelectedIndex = -1 when no row is selected.
            {
                // Only the first selected item is used, and only when it is a Sytuacje entity.
                if (dataSytuacje.SelectedItems.Count >= 0)
                {
                    Type t = dataSytuacje.SelectedItems[0].GetType();
                    if (t == typeof(Sytuacje))
                    {
                         Sytuacje selectRow = (Sytuacje)dataSytuacje.SelectedItems[0];
                         actualID.Text = selectRow.Id.ToString();
                        updatingID = selectRow.Id;
                    }
                }
            }

        }

        /// <summary>
        /// Looks up the row by updatingID. When nothing matches, for example while updatingID is 0,
        /// nothing is removed, but the grid is still reloaded and the form cleared.
        /// </summary>
        private void deleteBtn_Click(object sender, RoutedEventArgs e)
        {
            FlotaDBEntities db = new FlotaDBEntities();

            var query = from d in db.Sytuacjes where d.Id == updatingID select d;
            var result = query.SingleOrDefault();

            if (result != null)
            {
                db.Sytuacjes.Remove(result);
                db.SaveChanges();
            }

            actualID.Text = "";
            dataSytuacje.ItemsSource = db.Sytuacjes.ToList();
            dataSytuacje.Columns[0].Visibility = System.Windows.Visibility.Collapsed;

            carName.Text = "";
            data.Text = "";
            bilans.Text = "";
            cause.Text = "";
            valueTx.Text = "";
            commentTx.Text = "";
            actualID.Text = "";
            priceTx.Text = "";
            fuelTx.Text = "";
            updatingID = 0;

            btnSave.Opacity = 0;
            btnCancel.Opacity = 0;

            showCars.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills the form from the stored row so the user can change it. The save and cancel
        /// buttons are then made visible through opacity.
        /// </summary>
        private void editBtn_Click(object sender, RoutedEventArgs e)
        {
            FlotaDBEntities db = new FlotaDBEntities();

            var query = from d in db.Sytuacjes where d.Id == updatingID select d;
            var result = query.SingleOrDefault();

            if (result != null)
            {
                carName.Text = result.Nazwa;
                data.Text = result.Data;
                // bilans is set before cause because a matching bilans selection can fire
                // bilans_SelectionChanged. That handler rebuilds the cause list, which cause.Text
                // is then matched against.
                bilans.Text = result.Bilans;
                cause.Text = result.Powód;
                // Costs are stored negative, so they are negated back for display: a stored -200
                // shows as 200. A null Wartość stays null after multiplying and prints as an empty
                // string.
                if (result.Bilans == "Zysk")
                {
                    valueTx.Text = result.Wartość.ToString();
                }
                else
                {
                    valueTx.Text = (result.Wartość * (-1)).ToString();
                }
                commentTx.Text = result.Komentarz;
            }

            // The save and cancel buttons appear only when a row Id is held.
            if (updatingID != 0)
            {
                btnSave.Opacity = 1;
                btnCancel.Opacity = 1;
            }

            if (updatingID != 0)
            {
                btnSave.Opacity = 1;
                btnCancel.Opacity = 1;
            }
        }

        /// <summary>
        /// Clears the form and the held Id and hides save and cancel. The database and the grid are
        /// left as they are.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            carName.Text = "";
            data.Text = "";
            bilans.Text = "";
            cause.Text = "";
            valueTx.Text = "";
            commentTx.Text = "";
            actualID.Text = "";
            priceTx.Text = "";
            fuelTx.Text = "";
            updatingID = 0;

            btnSave.Opacity = 0;
            btnCancel.Opacity = 0;

        }

        /// <summary>
        /// Applies the same sign rule as btnAdd_Click to the row loaded by updatingID. The context
        /// tracks the loaded entity, so setting its properties and calling SaveChanges writes the
        /// update. Any exception, such as a non-integer amount, shows the message and keeps the
        /// form and the held Id.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                if (bilans.SelectedIndex == 1)
                {
                    FlotaDBEntities db = new FlotaDBEntities();

                    var query = from d in db.Sytuacjes where d.Id == updatingID select d;
                    var result = query.SingleOrDefault();

                    if (result != null)
                    {
                        result.Nazwa = carName.Text;
                        result.Data = data.Text;
                        result.Bilans = bilans.Text;
                        result.Powód = cause.Text;
                        result.Wartość = int.Parse(valueTx.Text);
                        result.Komentarz = commentTx.Text;
                        db.SaveChanges();
                    }

                    actualID.Text = "";
                    dataSytuacje.ItemsSource = db.Sytuacjes.ToList();
                    dataSytuacje.Columns[0].Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    FlotaDBEntities db = new FlotaDBEntities();

                    var query = from d in db.Sytuacjes where d.Id == updatingID select d;
                    var result = query.SingleOrDefault();

                    if (result != null)
                    {
                        result.Nazwa = carName.Text;
                        result.Data = data.Text;
                        result.Bilans = bilans.Text;
                        result.Powód = cause.Text;
                        result.Wartość = int.Parse(valueTx.Text) * (-1);
                        result.Komentarz = commentTx.Text;
                        db.SaveChanges();
                    }

                    actualID.Text = "";
                    dataSytuacje.ItemsSource = db.Sytuacjes.ToList();
                    dataSytuacje.Columns[0].Visibility = System.Windows.Visibility.Collapsed;

                }

                carName.Text = "";
                bilans.Text = "";
                cause.Text = "";
                valueTx.Text = "";
                commentTx.Text = "";
                actualID.Text = "";
                priceTx.Text = "";
                fuelTx.Text = "";
                updatingID = 0;

                btnSave.Opacity = 0;
                btnCancel.Opacity = 0;

                showCars.SelectedIndex = 0;
            }

            catch
            {
                MessageBox.Show("Nie można edytować tego wiersza i trzeba go usunąć w całości. Może kiedyś uda mi się to naprawić ;)");
            }

        }

        /// <summary>
        /// Rebuilds the reason list to match the balance type: index 1 gets the income reasons and
        /// any other index gets the cost reasons. Clearing the items also drops the current reason
        /// selection.
        /// </summary>
        private void bilans_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bilans.SelectedIndex == 1)
            {
                cause.Items.Clear();
                cause.Items.Add("Fracht");
                cause.Items.Add("Inne");
                bilansSymbol = 1;
            }
            else
            {
                
                cause.Items.Clear();
                cause.Items.Add("Paliwo");
                cause.Items.Add("Kasa dla kierowcy");
                cause.Items.Add("Oplata drogowa");
                cause.Items.Add("Ad blue");
                cause.Items.Add("Ubezpieczenie");
                cause.Items.Add("Awaria");
                cause.Items.Add("Inne");
                bilansSymbol = 0;
            }
        }

        private void cause_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // For costs, indexes 0 and 3 are "Paliwo" and "Ad blue", the reasons priced per litre.
            // The bilansSymbol check is needed because index 0 in the income list is "Fracht".
            if (bilansSymbol == 0 && (cause.SelectedIndex == 0 || cause.SelectedIndex == 3))
            {
                priceLbl.Visibility = System.Windows.Visibility.Visible;
                priceTx.Visibility = System.Windows.Visibility.Visible;
                fuelLbl.Visibility = System.Windows.Visibility.Visible;
                fuelTx.Visibility = System.Windows.Visibility.Visible;
                litrPrice = 1;
            }
            else
            {
                priceLbl.Visibility = System.Windows.Visibility.Collapsed;
                priceTx.Visibility = System.Windows.Visibility.Collapsed;
                fuelLbl.Visibility = System.Windows.Visibility.Collapsed;
                fuelTx.Visibility = System.Windows.Visibility.Collapsed;
                litrPrice = 0;
            }
        }

        /// <summary>
        /// Computes the amount as quantity times price, both parsed as float with the current
        /// culture, and writes a matching note into the comment. For example, 100.5 litres at 6.2
        /// gives 623.1, which becomes 623. An empty or unparsable price makes float.Parse throw, so
        /// the amount and comment keep their old text.
        /// </summary>
        private void fuelTx_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (fuelTx.Text != "")
                {
                    float sum = (float.Parse(fuelTx.Text)) * (float.Parse(priceTx.Text));
                    // Math.Round rounds halves to even, so 12.5 becomes 12 and 13.5 becomes 14.
                    valueTx.Text = ((int)Math.Round(sum)).ToString();
                    commentTx.Text = "Cena za litr: " + priceTx.Text + " zl, ilosc: " + fuelTx.Text + " litrow";
                }
                else
                {
                    valueTx.Text = "";
                }
            }
            catch
            {
                // no action required!
            }
        }

        /// <summary>
        /// Same calculation and note when the price changes; while the quantity is still empty,
        /// parsing it throws and the value stays as it was.
        /// </summary>
        private void priceTx_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (priceTx.Text != "" )
                {
                    float sum = (float.Parse(fuelTx.Text)) * (float.Parse(priceTx.Text));
                    valueTx.Text = ((int)Math.Round(sum)).ToString();
                    commentTx.Text = "Cena za litr: " + priceTx.Text + " zl, ilosc: " + fuelTx.Text + " litrow";
                }
                else
                {
                    // Emptying the price clears the amount even while a quantity is filled in.
                    valueTx.Text = "";
                }
            }
            catch
            {
                // no action required!
            }
        }

        /// <summary>
        /// Index 0 shows every row. Indexes 1 to 4 each map to one fixed vehicle name, and only
        /// rows whose Nazwa equals it exactly are shown.
        /// </summary>
        private void showCars_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (showCars.SelectedIndex == 0)
            {
                FlotaDBEntities db = new FlotaDBEntities();
                dataSytuacje.ItemsSource = db.Sytuacjes.ToList();
                dataSytuacje.Columns[0].Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // Any index above 4 leaves this empty, so only rows with an empty Nazwa are shown.
                string choosenCar = "";
                switch (showCars.SelectedIndex)
                {
                    case 1:
                        choosenCar = "Volvo - Jan";
                        break;
                    case 2:
                        choosenCar = "Renault - Jan II";
                        break;
                    case 3:
                        choosenCar = "Renault - Piotr";
                        break;
                    case 4:
                        choosenCar = "Renault - Marek";
                        break;
                }

                FlotaDBEntities db = new FlotaDBEntities();

                // The equality filter is translated into the database query, so only matching rows
                // are loaded.
                var data = from d in db.Sytuacjes where d.Nazwa == choosenCar select d;
                dataSytuacje.ItemsSource = data.ToList();
                dataSytuacje.Columns[0].Visibility = System.Windows.Visibility.Collapsed;
            }
        }


    }

}
