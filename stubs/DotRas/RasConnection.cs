// Stand-in for DotRas (Windows Remote Access Service, dial-up connections), which can't be had here:
// only the members the suite calls. There is no RAS on this machine: no connection is ever active and
// dialing fails with RasException, which the callers report as a connection error.
using System;
using System.Collections.ObjectModel;

namespace DotRas
{
    public class RasException : Exception
    {
        public RasException(string message) : base(message) { }
    }

    public class RasDevice
    {
        public string Name { get; internal set; }
        public string DeviceType { get; internal set; }
    }

    public class RasConnectionStatus
    {
        public string ErrorMessage { get; internal set; }
        public string PhoneNumber { get; internal set; }
    }

    public class RasHandle
    {
    }

    public class RasConnection
    {
        public string EntryName { get; internal set; }
        public RasDevice Device { get; internal set; }
        private RasConnectionStatus status = new RasConnectionStatus() { ErrorMessage = "", PhoneNumber = "" };

        public RasConnectionStatus GetConnectionStatus()
        {
            return status;
        }

        public void HangUp()
        {
            status = new RasConnectionStatus() { ErrorMessage = "Соединение разорвано", PhoneNumber = status.PhoneNumber };
        }

        /// <summary>Активные удаленные соединения: без RAS их нет</summary>
        public static ReadOnlyCollection<RasConnection> GetActiveConnections()
        {
            return new ReadOnlyCollection<RasConnection>(new RasConnection[0]);
        }
    }

    public class RasDialer : IDisposable
    {
        public string EntryName { get; set; }

        public RasHandle Dial()
        {
            throw new RasException("Удаленное соединение \"" + EntryName + "\" невозможно: служба удаленного доступа (RAS) на этом компьютере недоступна");
        }

        public void Dispose()
        {
        }
    }
}
