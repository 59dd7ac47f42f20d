/*
 * Loads button images from files under the program's base directory and caches them by the
 * requested path string, so each path is read from disk once. The cache is locked, so calls from
 * several threads share one dictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace IS.DaldeNia.UI.Common.ViewModels.Controls
{
    /// <summary>Значки кнопок из папки Images рядом с программой ("/Images/Icons32/add_32.png").</summary>
    public static class BarIconHelper
    {
        private static readonly Dictionary<string, Image> Cache = new Dictionary<string, Image>();

        public static Image GetGlyph(string path)
        {
            lock (Cache)
            {
                Image image;
                if (Cache.TryGetValue(path, out image)) return image;
                // Leading slashes are trimmed so Path.Combine does not treat the path as rooted,
                // and '/' becomes the platform separator.
                var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('/', '\\').Replace('/', Path.DirectorySeparatorChar));
                if (File.Exists(file))
                {
                    // The image is copied into a new Bitmap, so the cached image does not depend
                    // on the disposed stream and the file is not kept open.
                    using (var stream = new MemoryStream(File.ReadAllBytes(file)))
                    using (var loaded = Image.FromStream(stream))
                        image = new Bitmap(loaded);
                }
                // A missing file caches null as well, so later calls for that path return null
                // without checking the disk again.
                return Cache[path] = image;
            }
        }
    }
}
