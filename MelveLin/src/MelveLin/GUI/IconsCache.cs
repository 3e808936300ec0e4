/*
 * Loads icons by name and pixel size from an images folder tree and caches them by size and name,
 * so each icon is looked up on disk at most once per size. getIcon tries the size-specific
 * subfolder first and then the common folder. It rescales an image whose size differs, and it
 * caches a blank bitmap when nothing loads, so a missing file is not retried.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using MelveLin.util;

namespace MelveLin.GUI
{
    /// <summary>
    /// Кэш иконок из каталога images/ (images/16x16, images/24x24 ... по размеру, иначе images/).
    /// Отсутствующая иконка заменяется пустой картинкой нужного размера.
    /// </summary>
    public class IconsCache
    {
        private readonly Dictionary<string, Image> cache = new Dictionary<string, Image>();

        public Image getIcon(string name, int size = 16)
        {
            // A null or empty name falls back to "empty.png".
            if (string.IsNullOrEmpty(name)) name = "empty.png";
            // Example: size 24 and "sign.png" give the key "24/sign.png", kept apart from the
            // 16-pixel entry for the same name.
            string key = size + "/" + name;
            Image img;
            if (cache.TryGetValue(key, out img)) return img;
            string[] candidates = { "images/" + size + "x" + size + "/" + name, "images/" + name };
            foreach (string f in candidates)
            {
                if (!File.Exists(f)) continue;
                try
                {
                    Bitmap b = GUIUtils.loadBitmapNoLock(f);
                    // An image of any other size is scaled into a new bitmap of exactly size by
                    // size pixels.
                    img = (b.Width == size && b.Height == size) ? b : new Bitmap(b, size, size);
                    break;
                }
                catch (Exception e)
                {
                    // A load failure is logged and the next candidate is tried.
                    RennefenLogger.warn("Не удалось загрузить иконку " + f + ": " + e.Message);
                }
            }
            // When no candidate loads, a transparent bitmap of the requested size is used so
            // callers always get an image.
            if (img == null) img = new Bitmap(size, size);
            cache[key] = img;
            return img;
        }
    }
}
