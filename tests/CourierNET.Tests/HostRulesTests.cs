/*
 * Checks the rules that document commands rest on. These are the fallback of the create-plugin
 * lookup, the actions the default document plugin allows in each state, and the history rows its
 * delete and undelete leave. They also cover which certificates the sign-rights check offers, and
 * the named patterns a field check expands. newDocument inserts a DOCS row for the local
 * organisation and loads it back as a CourierDocument.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.util;
using Xunit;

namespace CourierNET.Tests
{
    /// <summary>Правила, на которых стоят команды над документами: поиск плагина по ключу, состояния, права подписи.</summary>
    [Collection("start")]
    public class HostRulesTests
    {
        private CourierEngine engine { get { return CourierEngine.Instance; } }

        public HostRulesTests(CourierStartFixture f) { }

        /// <summary>
        /// Uses the smallest DOC_TYPES id, so at least one type must exist. It reloads by
        /// MAX(DOC_ID), taken as the row just inserted.
        /// </summary>
        private CourierDocument newDocument(string state)
        {
            DBHelper.execute("INSERT INTO DOCS (DOC_FILENAME, DOC_DESCRIPTION, DOC_CREATE_DATE, DOC_SENDER_ABN_ID, DOC_RECIPIENT_ABN_ID, DOC_STATE, DOC_TYPE_ID) "
                + "VALUES ('rules.xml', 'Правила', GETDATE(), @param1, @param1, @param2, (SELECT MIN(DT_ID) FROM DOC_TYPES))", engine.LocalOrganization.Id, state);
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            doc.getById(DBHelper.executeScalar<int>("SELECT MAX(DOC_ID) FROM DOCS"));
            return doc;
        }

        [Fact]
        public void PluginKey_FallsFromTypeCodeVersionToTypeCode_ThenToDefaultPlugin()
        {
            // No plugin is registered for version 5.01, so TESTDOC/C1 falls back to the compiled
            // TestCreatePlugin. C2 has no plugin and gets the default one.
            Assert.Equal("TestPlugins.TestCreatePlugin", engine.PluginsManager.getCreateDocPlugin("TESTDOC", "C1", "5.01").GetType().FullName);
            Assert.IsType<DefaultCreateDocPlugin>(engine.PluginsManager.getCreateDocPlugin("TESTDOC", "C2", "5.01"));
        }

        [Fact]
        public void DocumentStates_DeleteAndUndelete_ThroughDefaultPlugin_WithHistory()
        {
            CourierDocument doc = newDocument("SIGNED");
            DefaultDocumentPlugin plugin = Assert.IsType<DefaultDocumentPlugin>(engine.PluginsManager.getDocPlugin(doc));
            // A SIGNED document may be encrypted, but not sent and not undeleted.
            Assert.True(plugin.isActionEnabled(CourierAction.ARM_ACTION_CRYPT));
            Assert.False(plugin.isActionEnabled(CourierAction.ARM_ACTION_SEND));
            Assert.False(plugin.isActionEnabled(CourierAction.ARM_ACTION_UNDELETE));

            Assert.True(plugin.performAction(CourierAction.ARM_ACTION_DELETE, ""));
            Assert.Equal("DELETED", doc.state);
            Assert.False(plugin.isActionEnabled(CourierAction.ARM_ACTION_SIGN));
            Assert.True(plugin.performAction(CourierAction.ARM_ACTION_UNDELETE, ""));
            // After undelete the document returns to an editable state.
            Assert.Contains(doc.state, new[] { "DRAFT", "CHECKED" });
            // One DELETE and one UNDELETE history row, exactly two in all.
            Assert.Equal(2, DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOC_HISTORY WHERE DH_DOC_ID=@param1 AND DH_TYPE IN ('DELETE', 'UNDELETE')", doc.Id));
        }

        /// <summary>
        /// Reaches the protected chooseCertHandlerCondition by setting the permitted flags first.
        /// </summary>
        private class SignRightsPlugin : GenericDocPlugin
        {
            public bool offers(int permitted, List<CourierSignature> signatures, CourierCert cert)
            {
                permittedSignFlags = permitted;
                return chooseCertHandlerCondition(signatures, new ListViewItem("cert"), cert);
            }
        }

        [Fact]
        public void SignRights_CertificateOfferedOnlyWithPermittedRightAndNotSignedYet()
        {
            SignRightsPlugin p = new SignRightsPlugin();
            CourierCert director = new CourierCert { Thumbprint = "AA", SignRights = 1 };
            List<CourierSignature> none = new List<CourierSignature>();
            // Rights are bit flags. The certificate holds 1, so 7 includes it and 4 does not.
            Assert.True(p.offers(7, none, director));
            Assert.False(p.offers(4, none, director));
            // The existing signature's thumbprint "aa" matches "AA", so the comparison ignores
            // case and the certificate is not offered again.
            Assert.False(p.offers(7, new List<CourierSignature> { new CourierSignature { CertThumbprint = "aa", Flags = 1 } }, director));
            // 3 = 1|2, so the flags are named in bit order and joined with ", ".
            Assert.Equal("Руководитель, Гл. бухгалтер", engine.SignRights.getSignRightsString(3));
        }

        [Fact]
        public void FieldCheck_NamedPatternsStandForTheirRegex()
        {
            Courier.NET.VisualComponents.CourierLabeledEdit field = new Courier.NET.VisualComponents.CourierLabeledEdit();
            // Reuses one field, setting its pattern and text before each check.
            System.Func<string, string, bool> check = (pattern, value) =>
            {
                string message;
                field.CheckPattern = pattern;
                field.textBox.Text = value;
                return Courier.NET.VisualComponents.VisualComponentUtils.checkField(field, out message, false);
            };
            // {$inn} accepts the 10 digits and rejects 8. A trailing '-' in {$currency-} allows a
            // minus sign, and a plain regular expression is applied as it is.
            Assert.True(check("{$inn}", "7701234567"));
            Assert.False(check("{$inn}", "77012345"));
            Assert.True(check("{kpp?}", "7701AB001"));
            Assert.True(check("{$currency-}", "-1234.50"));
            Assert.False(check("{$currency}", "-1234.50"));
            Assert.True(check("^\\d{3}$", "123"));
        }
    }
}
