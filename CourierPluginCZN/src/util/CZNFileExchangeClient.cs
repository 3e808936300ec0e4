/*
 * Implements the portal client over local directories. Posting writes the content as a file into
 * OutDir. Receiving lists CZN_*.zip files in InDir, reads them by name, and deletes each together
 * with its .reg companion when marked read. The returned XmlDocument objects are empty, and the
 * directory properties must be set before any call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using MelveLin.util;
using MelveLin.network;

namespace CourierPluginCZN.util
{
    /// <summary>
    /// Клиент для информационного обмена ФСС с использованием Zip-контейнеров, который обменивается файлами 
    /// с локальными директориями
    /// </summary>
    public class CZNFileExchangeClient :  IPortalClient
    {
        /// <summary>
        /// Директория для отправки сообщений: из которой сообщения потом по одному перегоняем в директорию приёма другого абонента
        /// </summary>
        private String outDir;
        public String OutDir
        {
            get { return outDir; }
            set { outDir = value; }
        }
        /// <summary>
        /// Директория для приёма сообщений
        /// </summary>
        private String inDir;
        public String InDir
        {
            get { return inDir; }
            set { inDir = value; }
        }
          /// <summary>
        /// Директория для сообщений с ошибками
        /// </summary>
        private String inErrorDir;
        public String InErrorDir
        {
            get { return inErrorDir; }
            set { inErrorDir = value; }
        }

        
        public XmlDocument PostMessage(String filename, String ExchangeId, String mailTo, byte[] content, out string warningMsg, int sentBytesCount = 0, String subject = "")
        {
            warningMsg = "";
            // создаём директорию под письма если её нету..
            Directory.CreateDirectory(OutDir);
            // An existing file with the same name is overwritten.
            File.WriteAllBytes(OutDir + "/" + filename, content);

            return new XmlDocument();
            
        }
        public byte[] getMessage(String id, String filename, int startPos = 0)
        {
           // Reads the whole file by name from InDir; a missing file throws.
           return  File.ReadAllBytes(InDir + "/" + filename);
        }

        public byte[] getRegistration(String id, String filename)
        {
            // A registration is an optional companion file with a .reg suffix; null means there is
            // none.
            String path = InDir + "/" + filename+".reg";
            if (!File.Exists(path))
                return null;
            return File.ReadAllBytes(path);
        }

        public XmlDocument MarkMessageRead(String id, String filename)
        {
            // Deletes both the message and its .reg file, skipping either one if it is absent.
            String path = InDir + "/" + filename;
            if (File.Exists(path))
                File.Delete(path);
            path = InDir + "/" + filename + ".reg";
            if (File.Exists(path))
                File.Delete(path);

            return new XmlDocument();
         }

        public void GetMessageStat(out int count, out long size)//можно было удалять помере приема но не удаляем все..
        {
            DirectoryInfo hdDirectoryInWhichToSearch = new DirectoryInfo(InDir);
            count = 0; size = 0;
            // Only CZN_*.zip files count, so .reg companions and other files are ignored.
            FileInfo[] filesInDir = hdDirectoryInWhichToSearch.GetFiles("CZN_*.zip");
            foreach (FileInfo foundFile in filesInDir)
            {
                count++;
                size += foundFile.Length;
            }
        }
        public List<HttpMsgInfo> GetMessageList(Boolean isQuickCheck=false)
        {
            DirectoryInfo hdDirectoryInWhichToSearch = new DirectoryInfo(InDir);
            List<HttpMsgInfo> lstfi = new List<HttpMsgInfo>();
            
            FileInfo[] filesInDir = hdDirectoryInWhichToSearch.GetFiles("CZN_*.zip");
            foreach (FileInfo foundFile in filesInDir)
            {
               
                 // The second constructor argument is the second underscore-separated part of the
                 // name: CZN_abc_1.zip gives abc, and CZN_abc.zip gives abc.zip.
                 String[] temp=foundFile.Name.Split('_');
                 HttpMsgInfo info=new HttpMsgInfo(foundFile.Name, temp[1], "", foundFile.Name);
                 lstfi.Add(info);
            }
            return lstfi;
        }

    }
}
