/*
 * Holds one toolbar section's commands; DataBarManager puts a separator before every section after
 * the first.
 */
using System.Collections.ObjectModel;

namespace IS.DaldeNia.UI.Common.ViewModels.Controls
{
    /// <summary>Одна панель инструментов: команды в порядке показа.</summary>
    public class BarModel
    {
        public BarModel()
        {
            Commands = new ObservableCollection<MyCommand>();
        }

        public ObservableCollection<MyCommand> Commands { get; private set; }
    }
}
