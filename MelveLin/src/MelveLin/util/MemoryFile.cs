/*
 * Keeps a file name with its bytes, and offers static lookups over a plain list of such entries.
 * Names match with an ordinal case-insensitive comparison, so "A.XML" and "a.xml" count as the
 * same file. Lists are searched in order, so when names repeat the first match wins.
 */
using System;
using System.Collections.Generic;

namespace MelveLin.util
{
    public class MemoryFile
    {
        string _filename;
        public string FileName
        {
            get { return _filename; }
            set { _filename = value; }
        }

        byte[] _content;
        public byte[] Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public MemoryFile(string filename, byte[] content)
        {
            this.FileName = filename;
            this.Content = content;
        }

        /// <summary>
        /// Returns the content of the first matching entry. A missing name throws a plain Exception
        /// whose message names the file, so callers that may miss should test with fileExists
        /// first.
        /// </summary>
        public static byte[] readMemoryFile(string filename, List<MemoryFile> files)
        {
            foreach (MemoryFile file in files)
            {
                if (file.FileName.Equals(filename, StringComparison.OrdinalIgnoreCase))
                {
                    return file.Content;
                }
            }
            throw new Exception("Не удалось найти в памяти файл " + filename);
        }

        public static bool fileExists(string filename, List<MemoryFile> files)
        {
            foreach (MemoryFile file in files)
            {
                if (file.FileName.Equals(filename, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool deleteFile(string filename, List<MemoryFile> files)
        {
            foreach (MemoryFile file in files)
            {
                if (file.FileName.Equals(filename, StringComparison.OrdinalIgnoreCase))
                {
                    // Returning straight after Remove means the foreach never advances over the
                    // changed list. Only the first match is removed.
                    return files.Remove(file);
                }
            }
            return false;
        }
    }
}
