/*
 * Wraps calls to remote reporting, security, company and session services for the viewer.
 * GetFromDalrirenReport fetches a report body by name, writes it to a file in the configured
 * temporary folder and returns that file's path. connection logs a Session in, sets a global flag
 * on success and reports failures through message boxes. The company and session helpers build a
 * new client for each call. When a call throws, they fall back to an empty list, null, an empty
 * string or no action instead of passing the exception on.
 */
namespace ReportingCloud.Viewer
{
    using DalrirenReferences.ReportingServices;
    using DalrirenEntities.Sessions;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Configuration;
    using System.Windows.Forms;

    class DalrirenServices
    {
        /// <summary>
        /// Chooses the service operation by the global flag: only when it equals "1" is GetReporte
        /// called with the extra system value, otherwise GetReport is used; either result goes to
        /// disk and the file path is returned.
        /// </summary>
        internal static string GetFromDalrirenReport(string name)
        {
            DalrirenReferences.ReportingServices.ReportingServices reportingServices = new DalrirenReferences.ReportingServices.ReportingServices();

            string directorio = ConfigurationManager_AppSetting.configurationmanager_appsetting("applicationServerUrl");
            reportingServices.Url = directorio;
            string listato = null;

            if (Globals.ejecutaCodigoMULTIAPP == "1")
            {
                listato = reportingServices.GetReporte(null, name, Globals.sistemaPAQ, true);
            } else {
                listato = reportingServices.GetReport(null, name);
            }
            // The temporary folder is read straight from AppSettings here, while the server URL
            // above goes through the ConfigurationManager_AppSetting helper.
            return createTemporalFile(System.Configuration.ConfigurationManager.AppSettings["reportingPathTemp"], name, listato);
        }

        /// <summary>
        /// Joins folder and name with a backslash, so a folder value that already ends in one gives
        /// a doubled separator. StreamWriter creates the file or overwrites an existing one, and
        /// WriteLine adds a newline after the body. Exceptions from a bad path reach the caller.
        /// </summary>
        private static string createTemporalFile(string path, string fileName, string body)
        {
            using (StreamWriter file = new StreamWriter(@path + "\\" + fileName))
            {
                file.WriteLine(body);
            }
            return path + "\\" + fileName;
        }

        /// <summary>
        /// Delegates to connection, so the caller's session is replaced only when login succeeds.
        /// </summary>
        public static void createDalrirenSession(ref Session session)
        {
            connection(ref session);
        }

        internal static void connection(ref Session session)
        {
            try
            {
                DalrirenReferences.SecurityService.SecurityServicesClient securityService = new DalrirenReferences.SecurityService.SecurityServicesClient("BasicHttpBinding_ISecurityServices", ConfigurationManager_AppSetting.configurationmanager_Client("http://203.0.113.1:9080/dalriren/sacisecurity"));

                // On success the caller's session is replaced with the one Login returns, and only
                // then is the global flag set to "1"; if Login throws, both stay unchanged.
                session = securityService.Login(session);
                Globals.Session_creada_viewer = "1";
            }
            catch (Exception e)
            {
                // The message is lowercased and compared with the English and Spanish invalid-user
                // texts; any other exception shows the generic connection message, and neither
                // branch rethrows.
                if (e.Message.ToLower() == "invalid user" || e.Message.ToLower() == "usuario inválido")
                    MessageBox.Show("Usuario inválido. Revise que el código y la clave de acceso sean correctas.");
                else
                    MessageBox.Show("No se pudo establecer la conexión con el servidor. Verifique que el servidor esté activo, así como revisar que el usuario y su clave sean correctas.");

            }
        }

        /// <summary>
        /// Any exception leaves empresas null, so callers receive an empty list instead of an
        /// error; a null reply from the service is handled the same way.
        /// </summary>
        public static List<string> getEmpresas(Session session)
        {
            string[] empresas = null;
            try
            {
                DalrirenReferences.AdminpaqsdkServices.AdminpaqSDKServicesClient adminpaqsdk = new DalrirenReferences.AdminpaqsdkServices.AdminpaqSDKServicesClient("BasicHttpBinding_IAdminpaqSDKServices", ConfigurationManager_AppSetting.configurationmanager_Client("http://203.0.113.1:9080/dalriren/adminpaqsdk"));

                empresas = adminpaqsdk.GetEmpresas(session);
            }
            catch
            {
            }

            if (empresas == null)
                return new List<string>();
            return new List<string>(empresas);
        }

        /// <summary>
        /// Returns null when the call throws, so callers need to check for null before using the
        /// path.
        /// </summary>
        public static string getRuta(Session session, string Empresa)
        {
            string empresas = null;
            try
            {
                DalrirenReferences.AdminpaqsdkServices.AdminpaqSDKServicesClient adminpaqsdk = new DalrirenReferences.AdminpaqsdkServices.AdminpaqSDKServicesClient("BasicHttpBinding_IAdminpaqSDKServices", ConfigurationManager_AppSetting.configurationmanager_Client("http://203.0.113.1:9080/dalriren/adminpaqsdk"));

                empresas = adminpaqsdk.getRuta(session, Empresa );
            }
            catch
            {
            }

            return empresas;
        }

        /// <summary>
        /// Persona is always sent as an empty string, and any failure is swallowed, so the caller
        /// gets no sign of whether the company opened.
        /// </summary>
        public static void empresaAbrir(Session session, string Ruta)
        {
            string Persona = "";

            try
            {
                DalrirenReferences.AdminpaqsdkServices.AdminpaqSDKServicesClient adminpaqsdk = new DalrirenReferences.AdminpaqsdkServices.AdminpaqSDKServicesClient("BasicHttpBinding_IAdminpaqSDKServices", ConfigurationManager_AppSetting.configurationmanager_Client("http://203.0.113.1:9080/dalriren/adminpaqsdk"));

                adminpaqsdk.empresaAbrir(session, Ruta, Persona);
                }
            catch
            {
            }
        }

        public static void empresaCerar(Session session, string Ruta)
        {
        }

        /// <summary>
        /// Only the guid is set on the Session sent to the service, and the method returns true in
        /// every case.
        /// </summary>
        public static bool setValue(string guid, string name, string value)
        {
            DalrirenReferences.SessionsServices.SessionServicesClient sessionservices = new DalrirenReferences.SessionsServices.SessionServicesClient("BasicHttpBinding_ISessionServices", ConfigurationManager_AppSetting.configurationmanager_Client("http://203.0.113.1:9080/dalriren/sessions"));

            Session session = new Session();
            session.guid = guid;

            try
            {
                sessionservices.SetValue(session, name, value);
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Returns the initial empty string when the call throws, so a failure and an empty stored
        /// value look the same to the caller.
        /// </summary>
        public static string getValue(string guid, string name)
        {
            string value ="";

            DalrirenReferences.SessionsServices.SessionServicesClient sessionservices = new DalrirenReferences.SessionsServices.SessionServicesClient("BasicHttpBinding_ISessionServices", ConfigurationManager_AppSetting.configurationmanager_Client("http://203.0.113.1:9080/dalriren/sessions"));

            Session session = new Session();
            session.guid = guid;

            try
            {
                value = sessionservices.GetValue(session, name);
            }
            catch { }
            return value;
        }

        /// <summary>
        /// Returns null on any exception, including one raised while building the client.
        /// </summary>
        public static DalrirenReferences.AdminpaqsdkServices.Company empresaLeerInfoSession(Session session)
        {
            try
            {
                DalrirenReferences.AdminpaqsdkServices.AdminpaqSDKServicesClient adminpaqsdk = new DalrirenReferences.AdminpaqsdkServices.AdminpaqSDKServicesClient("BasicHttpBinding_IAdminpaqSDKServices", ConfigurationManager_AppSetting.configurationmanager_Client("http://203.0.113.1:9080/dalriren/adminpaqsdk"));
                return adminpaqsdk.empresaLeerInfoSession(session);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Release failures are ignored, and although the session is passed by ref it is never
        /// reassigned here.
        /// </summary>
        public static void releaseSession(ref Session session)
        {
            try 
            { 
                DalrirenReferences.AdminpaqsdkServices.AdminpaqSDKServicesClient adminpaqsdk = new DalrirenReferences.AdminpaqsdkServices.AdminpaqSDKServicesClient("BasicHttpBinding_IAdminpaqSDKServices", ConfigurationManager_AppSetting.configurationmanager_Client("http://203.0.113.1:9080/dalriren/adminpaqsdk"));
                adminpaqsdk.Release(session);
            } 
            catch { }
        }

    }
}
