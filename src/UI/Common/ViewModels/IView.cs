using System.Windows;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>Окно, через которое модель представления задает вопросы пользователю.</summary>
    public interface IView
    {
        MessageBoxResult ShowMessage(string text, MessageBoxButton button, MessageBoxImage image);
        MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button, MessageBoxImage image);
    }
}
