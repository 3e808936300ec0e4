// Stand-in for IWshRuntimeLibrary (the Windows Script Host COM library), which can't be had here: only the
// members the suite calls. CreateShortcut reads an existing Windows shortcut (.lnk, the Shell Link binary
// format): its target path and its description.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string FullName { get; }
        string TargetPath { get; set; }
        string Description { get; set; }
    }

    public class IWshShell_Class
    {
        /// <summary>
        /// Windows Script Host's CreateShortcut requires a path ending in .lnk or .url and gives a
        /// URL shortcut object for .url; this stub takes any path, leaves TargetPath and
        /// Description empty when the file is missing, and throws InvalidDataException for an
        /// existing file that is not a Shell Link.
        /// </summary>
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private const int HasLinkTargetIDList = 0x1, HasLinkInfo = 0x2, HasName = 0x4, IsUnicode = 0x80;

        public string FullName { get; private set; }
        public string TargetPath { get; set; }
        public string Description { get; set; }

        public WshShortcut(string pathLink)
        {
            FullName = Path.GetFullPath(pathLink);
            TargetPath = "";
            Description = "";
            if (File.Exists(pathLink))
                read(File.ReadAllBytes(pathLink));
        }

        private void read(byte[] b)
        {
            if (b.Length < 0x4C || BitConverter.ToInt32(b, 0) != 0x4C)
                throw new InvalidDataException(FullName + " не является ярлыком Windows");
            int flags = BitConverter.ToInt32(b, 0x14);
            int pos = 0x4C;
            if ((flags & HasLinkTargetIDList) != 0)
                pos += 2 + BitConverter.ToUInt16(b, pos);
            if ((flags & HasLinkInfo) != 0)
            {
                int info = pos;
                int headerSize = BitConverter.ToInt32(b, info + 4);
                int infoFlags = BitConverter.ToInt32(b, info + 8);
                string suffix = headerSize >= 0x24 && BitConverter.ToInt32(b, info + 0x20) != 0
                    ? unicodeZ(b, info + BitConverter.ToInt32(b, info + 0x20)) : ansiZ(b, info + BitConverter.ToInt32(b, info + 0x18));
                if ((infoFlags & 1) != 0)
                {
                    string basePath = headerSize >= 0x24 && BitConverter.ToInt32(b, info + 0x1C) != 0
                        ? unicodeZ(b, info + BitConverter.ToInt32(b, info + 0x1C)) : ansiZ(b, info + BitConverter.ToInt32(b, info + 0x10));
                    TargetPath = basePath + suffix;
                }
                else if ((infoFlags & 2) != 0)
                {
                    int net = info + BitConverter.ToInt32(b, info + 0x14);
                    string netName = ansiZ(b, net + BitConverter.ToInt32(b, net + 8));
                    TargetPath = suffix.Length > 0 ? netName.TrimEnd('\\') + "\\" + suffix : netName;
                }
                pos += BitConverter.ToInt32(b, info);
            }
            if ((flags & HasName) != 0)
            {
                int count = BitConverter.ToUInt16(b, pos);
                Description = (flags & IsUnicode) != 0 ? Encoding.Unicode.GetString(b, pos + 2, count * 2) : Encoding.Default.GetString(b, pos + 2, count);
            }
        }

        private static string ansiZ(byte[] b, int start)
        {
            int end = start;
            while (end < b.Length && b[end] != 0) end++;
            return Encoding.Default.GetString(b, start, end - start);
        }

        private static string unicodeZ(byte[] b, int start)
        {
            int end = start;
            while (end + 1 < b.Length && (b[end] != 0 || b[end + 1] != 0)) end += 2;
            return Encoding.Unicode.GetString(b, start, end - start);
        }
    }
}
