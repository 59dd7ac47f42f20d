using System;

namespace IS.DaldeNia.UI.Common.ViewModels.Controls
{
    /// <summary>Как открывает свое действие команда: добавлением, отдельной формой или новой страницей.</summary>
    public enum MyParentCommandType { Add, Form, ClearAndCreateNavigate }

    /// <summary>Команда, открывающая другое окно; на панели отделяется от соседних.</summary>
    public class MyParentCommand : MyCommand
    {
        public MyParentCommand(MyParentCommandType type, Action execute) : this(type, execute, true) { }

        public MyParentCommand(MyParentCommandType type, Action execute, bool canExecute) : base(execute, canExecute)
        {
            Type = type;
        }

        public MyParentCommandType Type { get; private set; }
    }
}
