/*
 * Ties the calculation window's buttons to the ViewModel: most handlers call ViewModel methods and
 * then ShowResults, which repaints the output list, special grid, weight text and save list from
 * the ViewModel's state. The constructor configures the ViewModel before making it the
 * DataContext. Loading a save and closing the window first ask before discarding unsaved work.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SmartCalc.Calc;
using SmartCalc.Calc.EntityFramework;

namespace Kalkulationsprogramm
{
    public partial class MainWindow : Window
    {
        private readonly ViewModel viewModel;

        public MainWindow()
        {
            InitializeComponent();
            viewModel = new ViewModel();
            viewModel.SetFromConfig();
            viewModel.WarmUp();
            DataContext = viewModel;
            // Runs after DataContext is set, so the window opens showing the results of the
            // configured ViewModel.
            ShowResults();
        }

        private void ShowResults()
        {
            OutputList.ItemsSource = viewModel.GetOutput().ToList();
            // Commits any open row edit first, because Items.Refresh throws while a DataGrid row
            // is still in an edit transaction.
            SpecialGrid.CommitEdit(DataGridEditingUnit.Row, true);
            SpecialGrid.Items.Refresh();
            // Re-reads the weight from its binding source so the text reflects the action just
            // taken.
            WeightText.GetBindingExpression(TextBlock.TextProperty).UpdateTarget();
            SaveGrid.ItemsSource = viewModel.GetSaveList();
        }

        private bool ConfirmDiscard()
        {
            // Goes on without asking when ShouldSave is false; otherwise only a Yes answer returns
            // true.
            return !viewModel.ShouldSave || MessageBox.Show("Die Kalkulation ist nicht gespeichert. Trotzdem fortfahren?", Title, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }

        private void Recalc_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Recalc();
            ShowResults();
        }

        private void Special_Click(object sender, RoutedEventArgs e)
        {
            // Commits the row being typed so its quantity is read below; the special store is
            // cleared and refilled only with rows whose quantity is above zero, then recalculated.
            SpecialGrid.CommitEdit(DataGridEditingUnit.Row, true);
            viewModel.SpecialStoreClear();
            foreach (Position p in SpecialGrid.Items.OfType<Position>().Where(p => p.Quantity > 0))
            {
                viewModel.SpecialStoreAdd(p.Article.Number, p.Quantity);
            }
            viewModel.Recalc();
            ShowResults();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Save(DescriptionBox.Text);
            ShowResults();
        }

        private void Overwrite_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Save(DescriptionBox.Text, true);
            ShowResults();
        }

        private void Load_Click(object sender, RoutedEventArgs e)
        {
            Save save = SaveGrid.SelectedItem as Save;
            if (save != null && ConfirmDiscard())
            {
                viewModel.Load(save.ID);
                // The loaded description goes into the box because both save handlers read it from
                // there.
                DescriptionBox.Text = viewModel.SaveDescription;
                ShowResults();
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            Save save = SaveGrid.SelectedItem as Save;
            if (save != null)
            {
                viewModel.DeleteFromSaveList(save.ID);
                ShowResults();
            }
        }

        private void Pdf_Click(object sender, RoutedEventArgs e)
        {
            viewModel.PDF();
            ShowResults();
        }

        private void Export_Click(object sender, RoutedEventArgs e)
        {
            viewModel.Export(Properties.Settings.Default.ExportPath);
            ShowResults();
        }

        private void SaveConfig_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SaveToConfig();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Answering No cancels the close and keeps the window open.
            e.Cancel = !ConfirmDiscard();
        }
    }
}
