/*
 * Code-behind for the history tab that mirrors the list's event-type selection into the view
 * model's collection of selected history events.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using PM1703Software.ViewModel;

namespace PM1703Software.View
{
    /// <summary>
    /// Вкладка истории
    /// </summary>
    public partial class HistoryView : UserControl
    {
        public HistoryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// выбранные типы событий - фильтр истории
        /// </summary>
        private void OnEventTypesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If DataContext is not a HistoryViewModel, the selection change is ignored.
            var model = DataContext as HistoryViewModel;
            if (model == null)
                return;
            // Removals are applied before additions. Items are cast to Tuple<string, object>, so
            // any other item type throws InvalidCastException.
            foreach (var item in e.RemovedItems.Cast<Tuple<string, object>>())
                model.SelectedHistoryEventsDictionary.Remove(item);
            foreach (var item in e.AddedItems.Cast<Tuple<string, object>>())
                model.SelectedHistoryEventsDictionary.Add(item);
        }
    }
}
