using System.Collections.ObjectModel;

namespace IS.DaldeNia.UI.Common.ViewModels.Controls
{
    /// <summary>Выпадающая кнопка: сама ничего не выполняет, раскрывает список своих команд.</summary>
    public class MyGroupCommand : MyCommand
    {
        public MyGroupCommand() : base(null, true)
        {
            Commands = new ObservableCollection<MyCommand>();
        }

        public ObservableCollection<MyCommand> Commands { get; private set; }
    }
}
