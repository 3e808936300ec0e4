/*
 * Binds a report to a reporting session when the report is constructed. If AppSession.id already
 * names a session, it copies that id and a four-character flag string into the report definition
 * and stops. Otherwise, when Reader has no user and company, it shows DialogApplicationSession to
 * collect them. Then, for a non-empty user and company, it creates or reuses a Saci session,
 * registers it with Reader, and writes the same flags. GlobalAgrega_obSession decides whether it
 * also opens the company and publishes an ObSession, or only stores the company value.
 */
using ReportingCloud.Reader;
using ReportingCloud.Viewer.Properties;
using SaciEntities.Sessions;
using SaciEntities.Sessions.Etc;
using SaciSession;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace ReportingCloud.Viewer.Domain {
	using Reader = ReportingCloud.Reader.Reader;

	internal class ApplicationSession
	{
		public ApplicationSession(ReportingCloud.Engine.Report report)
		{
			if (AppSession.id != null && AppSession.id.Length > 0)
			{
				report.ReportDefinition.Session = AppSession.id;
				// Each setting adds one flag character: the value is appended with a default and
				// then cut to its position, so an empty value yields the default. Example: Prev
				// "1", Copia "", Cancel "1" and ImprZero "" give "1", then "10", "101" and "1011".
				string text = "";
				text = Reader.reportingSessions[AppSession.id].GlobalreportingRDLPrev + "0";
				text = text.Substring(0, 1);
				text = text + Reader.reportingSessions[AppSession.id].GlobalreportingRDLCopia + "0";
				text = text.Substring(0, 2);
				text = text + Reader.reportingSessions[AppSession.id].GlobalreportingRDLCancel + "0";
				text = text.Substring(0, 3);
				// ImprZero is padded with "1" rather than "0", so an empty value makes the fourth
				// flag 1.
				text = text + Reader.reportingSessions[AppSession.id].GlobalreportingRDLImprZero + "1";
				text = text.Substring(0, 4);
				report.ReportDefinition._parametros = text;
				// Returning here skips the login path, so an existing session is not created
				// again.
				return;
			}
			if (Reader.GlobalreportingRDLUser == "" && Reader.GlobalreportingRDLEmpresa == "")
			{
				using (DialogApplicationSession dialogApplicationSession = new DialogApplicationSession(report))
				{
					dialogApplicationSession.StartPosition = FormStartPosition.CenterParent;
					dialogApplicationSession.FormBorderStyle = FormBorderStyle.SizableToolWindow;
					// A null URL from the dialog counts as a cancelled login and asks the
					// application to exit.
					bool flag = dialogApplicationSession.GetUrl() != null;
					if (!flag)
					{
						Application.Exit();
					}
				}
			}
			// Both user and company must be non-empty to log in; otherwise the report is left
			// without a session.
			if (Reader.reportingSessions[AppSession.id].GlobalreportingRDLUser != "" && Reader.reportingSessions[AppSession.id].GlobalreportingRDLEmpresa != "")
			{
				Cursor.Current = Cursors.WaitCursor;
				AppSession.id = "";
				SaciEntities.Sessions.Session session = new SaciEntities.Sessions.Session();
				session.aplication = new SaciEntities.Sessions.Aplication();
				session.aplication.type = (SaciEntities.Sessions.Type)1;
				session.user = new SaciEntities.Sessions.User();
				session.user.name = Reader.reportingSessions[AppSession.id].GlobalreportingRDLUser;
				session.user.password = Reader.reportingSessions[AppSession.id].GlobalreportingRDLPsw;
				// An empty stored session guid means a new Saci session is created and its guid is
				// filled in through the ref argument; otherwise the stored guid is reused.
				if (Reader.reportingSessions[AppSession.id].GlobalreportingRDLSession == "")
				{
					SaciServices.createSaciSession(ref session);
				}
				else
				{
					session.guid = Reader.reportingSessions[AppSession.id].GlobalreportingRDLSession;
				}
				AppSession.id = session.guid;
				report.ReportDefinition.Session = session.guid;
				string text2 = "";
				// This is called before the lookups below that are keyed by session.guid.
				Reader.addSessionDictionary(session.guid);
				text2 = Reader.reportingSessions[session.guid].GlobalreportingRDLPrev + "0";
				text2 = text2.Substring(0, 1);
				text2 = text2 + Reader.reportingSessions[session.guid].GlobalreportingRDLCopia + "0";
				text2 = text2.Substring(0, 2);
				text2 = text2 + Reader.reportingSessions[session.guid].GlobalreportingRDLCancel + "0";
				text2 = text2.Substring(0, 3);
				text2 = text2 + Reader.reportingSessions[session.guid].GlobalreportingRDLImprZero + "1";
				text2 = text2.Substring(0, 4);
				report.ReportDefinition._parametros = text2;
				Cursor.Current = Cursors.Default;
				// Only a value of exactly "1" selects the path that opens the company and
				// publishes an ObSession; any other value only stores the company name.
				bool flag2 = Reader.reportingSessions[session.guid].GlobalAgrega_obSession == "1";
				if (flag2)
				{
					AppSession.application = Reader.reportingSessions[session.guid].GlobalreportingRDLEmpresa;
					SaciServices.setValue(session.guid, "Empresa", Reader.reportingSessions[session.guid].GlobalreportingRDLEmpresa);
					string text3 = "";
					text3 = SaciServices.getRuta(session, Reader.reportingSessions[session.guid].GlobalreportingRDLEmpresa);
					SaciServices.empresaAbrir(session, text3);
					string text4 = "";
					// Collects the characters after the last backslash of the company path,
					// scanning no lower than index 2. Example: "C:\Data\Comp1" yields "Comp1".
					for (int num = text3.Length - 1; num > 1 && text3[num] != '\\'; num--)
					{
						text4 = text3[num] + text4;
					}
					SaciServices.setValue(session.guid, "BaseDeDatos", text4);
					SaciReferences.AdminpaqsdkServices.Company company = new SaciReferences.AdminpaqsdkServices.Company();
					company = SaciServices.empresaLeerInfoSession(session);
					// Any exception while building or sending the ObSession is caught and
					// discarded, so the constructor still completes.
					try
					{
						SaciReferences.SessionsServices.SessionServicesClient sessionServicesClient = new SaciReferences.SessionsServices.SessionServicesClient("BasicHttpBinding_ISessionServices", ConfigurationManager_AppSetting.configurationmanager_Client("http://203.0.113.1:9080/saci/sessions"));
						ObSession obSession = new ObSession();
						obSession.Company = company.Name;
						obSession.CompanyPath = text4;
						obSession.Guid = company.GuidDSL;
						obSession.IdCompany = company.ID;
						obSession.User = Reader.reportingSessions[AppSession.id].GlobalreportingRDLUser;
						ControlTagSaci controlTagSaci2 = obSession.ControlTagSaci = new ControlTagSaci();
						obSession.ControlTagSaci.GuidDSL = company.GuidDSL;
						obSession.ControlTagSaci.licenciamiento = null;
						obSession.ControlTagSaci.Rfc = company.RFC;
						obSession.ControlTagSaci.timeZone = null;
						obSession.ControlTagSaci.version = "3.0.0.0";
						sessionServicesClient.SetValueObSession(session, "ObSession", obSession);
					}
					catch
					{
					}
				}
				else
				{
					AppSession.application = Reader.reportingSessions[session.guid].GlobalreportingRDLEmpresa;
					((ISessionServices)new SessionServices()).SetValue(session, "Empresa", Reader.reportingSessions[session.guid].GlobalreportingRDLEmpresa);
				}
			}
		}
	}
}
