/*
 * Holds a directory entry's name and length, copied once from a CSCPDirIterator entry.
 */
using com.rennefen.net.cscp.client;


namespace CSCPClient
{
    public class CSCPFileEntry
    {
        public string filename;
        public long size;

        public CSCPFileEntry(CSCPDirIterator.Entry entry)
        {
            filename = entry.getName();
            size = entry.length();
        }
    }
}
