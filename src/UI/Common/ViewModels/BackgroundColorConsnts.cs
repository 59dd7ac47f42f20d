namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>Цвета фона полей (имена цветов System.Drawing.Color).</summary>
    public static class BackgroundColorConsnts
    {
        public const string Red = "Red";
        public const string Green = "LightGreen";
    }
}
