using System;
using System.IO;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>Служебные данные программы.</summary>
    public static class AdministrationDAO
    {
        /// <summary>Папка данных программы в профиле пользователя (создается при первом обращении).</summary>
        public static string GetAppDataFolder()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "IS.DaldeNia");
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
