/*
 * Polls once per second on a background thread, moving files between this organization's outgoing
 * folder, a shared exchange folder taken from the Debug settings, and the incoming folder.
 * Outgoing files go from OutFolder/<code>/<part>/ to <shared>/<code>/<part>/. Files in
 * <shared>/<part>/<code>/ go to InFolder/<part>/<code>/, where code is the local organization's
 * code. Start launches the loop, and Stop ends it after the current pass.
 */
using System;
using System.IO;
using System.Threading;
using Courier.NET.engine;

namespace Courier.NET.Debug
{
  public class PfrFileExchange
  {
    private Thread exchangeThread;
    private bool isRunning;
    private string outFolder = "";
    private string inFolder = "";

    public PfrFileExchange()
    {
      // Both folders are read once here from the FileExchange element of the settings. The shared
      // folder is read only when the thread starts.
      outFolder = CourierEngine.Instance.Settings.SelectSingleNode("/Settings/FileExchange").Attributes["OutFolder"].Value;
      inFolder = CourierEngine.Instance.Settings.SelectSingleNode("/Settings/FileExchange").Attributes["InFolder"].Value;
    }

    public void Stop()
    {
      isRunning = false;
    }

    public void Start()
    {
      isRunning = true;

      exchangeThread = new Thread(new ThreadStart(() =>
      {
        DirectoryInfo selfDi = new DirectoryInfo(outFolder);
        DirectoryInfo destDi = new DirectoryInfo(CourierEngine.Instance.Settings.SelectSingleNode("/Settings/Debug").Attributes["CSCPFolder"].Value);
        string pfrFolderName = Path.Combine(outFolder, CourierEngine.Instance.LocalOrganization.code);
        while (isRunning)
        {
          if (Directory.Exists(pfrFolderName))
          {
            foreach (string pfrFileExchangePartName in Directory.GetDirectories(pfrFolderName))
            {
              DirectoryInfo currentDi = new DirectoryInfo(pfrFileExchangePartName);
              string destPfrFolder = Path.Combine(Path.Combine(destDi.FullName, CourierEngine.Instance.LocalOrganization.code), currentDi.Name);
              if (!Directory.Exists(destPfrFolder))
              {
                Directory.CreateDirectory(destPfrFolder);
              }

              foreach (FileInfo fi in currentDi.GetFiles())
              {
                // CopyTo without overwrite throws if the target exists; the file is then left in
                // place for a later pass. The source is deleted only after the copy
                // succeeds.
                try
                {
                  fi.CopyTo(Path.Combine(destPfrFolder,fi.Name));
                  fi.Delete();
                }
                catch (IOException)
                {
                }
              }
            }
          }

          // Every part folder of the shared folder is searched for a subfolder named after the
          // local code, so only files addressed to this organization are taken.
          if (destDi.Exists)
          {
              
            foreach (DirectoryInfo pfrFileExchangePart in destDi.GetDirectories())
            {
              string pfrFolderIn = Path.Combine(inFolder, pfrFileExchangePart.Name);
              foreach (DirectoryInfo pfrNameFolderSelf in pfrFileExchangePart.GetDirectories(CourierEngine.Instance.LocalOrganization.code))
              {
                string pfrFolderSelf = Path.Combine(pfrFolderIn, pfrNameFolderSelf.Name);
                if (!Directory.Exists(pfrFolderSelf))
                {
                    Directory.CreateDirectory(pfrFolderSelf);
                }

                // Same copy-then-delete scheme as the outgoing pass. A name already present in the
                // incoming folder leaves the file in place for a later pass.
                foreach (FileInfo fi in pfrNameFolderSelf.GetFiles())
                {
                  try
                  {
                    fi.CopyTo(Path.Combine(pfrFolderSelf, fi.Name));
                    fi.Delete();
                  }
                  catch (IOException)
                  {
                  }
                }
                  
              }
                
            }
              
          }            
          

          // Pauses one second between passes. Stop takes effect only when the loop condition is
          // next checked.
          Thread.Sleep(1000);
        }
      }));

      // A background thread does not keep the process alive on exit.
      exchangeThread.IsBackground = true;

      exchangeThread.Start();

    }
  }
}
