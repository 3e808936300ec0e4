/*
 * Tests archiving in the running host. The ARCHIVE_AUTO action marks old documents, the ARCHIVEDOC
 * action moves a selected document from its working folder into the archive, and the archive
 * filter panels search by file name or by attachment name. Documents are inserted directly through
 * newDoc, and folders are read back from the main window's document list, so the tests rely on the
 * shared host and on the GUI state left by earlier steps. Filter texts and panel visibility are
 * reset in finally blocks so later tests start with an empty filter.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using MelveLin.VisualControls;
using Xunit;

namespace Plugin018.Tests
{
    [Collection("host")]
    public class ArchiveTests
    {
        /// <summary>
        /// Inserts a document whose sender and receiver are both the local organisation. The file
        /// name comes from a fresh GUID, so documents made in repeated runs never share a name.
        /// createDate and isIncoming are set after init and before insert so that the stored row
        /// carries them.
        /// </summary>
        internal static CourierDocument newDoc(CourierEngine engine, string type, string state, DateTime created, bool incoming = false)
        {
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            doc.init(type, "", "", type + "_" + Guid.NewGuid().ToString("N") + ".xml", "", engine.LocalOrganization.Id, engine.LocalOrganization.Id, state);
            doc.createDate = created;
            doc.isIncoming = incoming;
            doc.insert();
            return doc;
        }

        [Fact]
        public void AutoArchiveMarksOnlyDocumentsOlderThanTheGivenDays()
        {
            CourierEngine engine = Host.Engine;
            // Documents 40 and 5 days old fall on either side of the 30-day limit passed below.
            CourierDocument oldDoc = newDoc(engine, "PLAINTEXT", "SENT", DateTime.Now.AddDays(-40));
            CourierDocument newOne = newDoc(engine, "PLAINTEXT", "SENT", DateTime.Now.AddDays(-5));

            using (User user = new User())
            {
                // User answers whatever the action shows, and its collected texts must contain the
                // report naming the 30-day limit.
                Assert.True(engine.performAction("ARCHIVE_AUTO 30"));
                Assert.Contains("старше 30 дней", user.All);
            }
            // The flag is read straight from the DOCS table, not through the document object, so
            // the test sees what the action actually stored.
            Assert.True(DBHelper.executeScalar<bool>("SELECT DOC_ARCHIVED FROM DOCS WHERE DOC_ID=@param1", oldDoc.Id));
            Assert.False(DBHelper.executeScalar<bool>("SELECT DOC_ARCHIVED FROM DOCS WHERE DOC_ID=@param1", newOne.Id));
        }
    
        /// <summary>
        /// Selecting the folder refreshes the shared document list. The ids are read from each
        /// item's Tag, which must hold a CourierDocument.
        /// </summary>
        private static int[] listed(string folder)
        {
            GenericArmGUI.getInstance().selectFolder(folder);
            return GenericArmGUI.DocList.Items.Cast<ListViewItem>().Select(i => ((CourierDocument)i.Tag).Id).ToArray();
        }

        [Fact]
        public void ArchivedDocumentsLeaveTheWorkingFoldersForTheArchiveWithItsFilter()
        {
            CourierEngine engine = Host.Engine;
            CourierNETMainForm form = (CourierNETMainForm)GenericArmGUI.mainForm;
            CourierDocument sent = newDoc(engine, "PLAINTEXT", "SENT", DateTime.Now);
            Assert.Contains(sent.Id, listed("SENT"));
            // The selection is cleared first so that ARCHIVEDOC acts on the new document alone.
            // Single then throws if that document is not listed exactly once.
            GenericArmGUI.DocList.SelectedItems.Clear();
            GenericArmGUI.DocList.Items.Cast<ListViewItem>().Single(i => ((CourierDocument)i.Tag).Id == sent.Id).Selected = true;
            using (new User())
                Assert.True(engine.performAction("ARCHIVEDOC"));
            // the action's own refresh of the list shown
            Assert.DoesNotContain(sent.Id, GenericArmGUI.DocList.Items.Cast<ListViewItem>().Select(i => ((CourierDocument)i.Tag).Id));
            // An outgoing archived document reappears in ARCHIVE_OUT, and selecting that folder
            // swaps in the archive filter panel checked next.
            Assert.Contains(sent.Id, listed("ARCHIVE_OUT"));
            Assert.Equal("ArchiveFilterPlugin", form.FilterBox.Controls[0].GetType().Name);

            // received documents: their archive is searched by the attachments' names
            CourierDocument received = newDoc(engine, "PLAINTEXT", "RECEIVED", DateTime.Now, true);
            received.attachFile("answer_" + received.Id + ".pdf", Encoding.ASCII.GetBytes("pdf"));
            // The flag is set directly rather than through an action, so the folder lists must
            // depend on DOC_ARCHIVED alone.
            DBHelper.execute("UPDATE DOCS SET DOC_ARCHIVED=1 WHERE DOC_ID=@param1", received.Id);
            Assert.DoesNotContain(received.Id, listed("INCOMING"));
            Assert.Contains(received.Id, listed("ARCHIVE_IN"));
            Control filter = form.FilterBox.Controls[0];
            Assert.Equal("ArchiveAttFilterPlugin", filter.GetType().Name);
            // The attachment-name box is reached through a public field read by reflection, then
            // through the FragmentTextBox's inner textBox.
            TextBox attachment = ((FragmentTextBox)filter.GetType().GetField("AttFileNameBox").GetValue(filter)).textBox;
            // The panel is made visible before searching, and hidden again in finally.
            form.FilterBox.Visible = true;
            try
            {
                attachment.Text = "answer_" + received.Id + ".pdf";
                ((DefaultFilterPlugin)filter).searchButton.PerformClick();
                // The attachment name embeds the document id, so exactly this one document must
                // match.
                Assert.Equal(new[] { received.Id }, GenericArmGUI.DocList.Items.Cast<ListViewItem>().Select(i => ((CourierDocument)i.Tag).Id));
            }
            finally
            {
                // Both the text and the visibility are restored even if an assertion fails,
                // because the panel is shared with later tests.
                attachment.Text = "";
                form.FilterBox.Visible = false;
            }
        }

        /// <summary>"Найти" of the archive filter lists the matching document, then none, and the panel stays usable.</summary>
        [Fact]
        public void ArchiveFilterSearchFindsTheMatchAndLeavesThePanelUsable()
        {
            CourierNETMainForm form = (CourierNETMainForm)GenericArmGUI.mainForm;
            CourierDocument doc = newDoc(Host.Engine, "PLAINTEXT", "SENT", DateTime.Now);
            // Archived by flag so that the document is listed in ARCHIVE_OUT, whose selection
            // below installs the DefaultFilterPlugin panel.
            DBHelper.execute("UPDATE DOCS SET DOC_ARCHIVED=1 WHERE DOC_ID=@param1", doc.Id);
            form.FilterBox.Visible = true;
            listed("ARCHIVE_OUT");
            DefaultFilterPlugin filter = (DefaultFilterPlugin)form.FilterBox.Controls[0];
            try
            {
                // The GUID-based file name matches only this document.
                filter.FileNameEdit.Text = doc.filename;
                filter.searchButton.PerformClick();
                Assert.Equal(new[] { doc.Id }, GenericArmGUI.DocList.Items.Cast<ListViewItem>().Select(i => ((CourierDocument)i.Tag).Id));
                filter.FileNameEdit.Text = "no_such_file";
                // An unmatched name must empty the list while leaving the panel enabled and the
                // list with a positive height.
                filter.searchButton.PerformClick();
                Assert.Empty(GenericArmGUI.DocList.Items);
                Assert.True(filter.Enabled);
                Assert.True(GenericArmGUI.DocList.Height > 0);
                Control[] fields = filter.Controls.Cast<Control>().Where(c => c.Visible).ToArray();
                // No two visible controls of the panel may have overlapping bounds.
                Assert.DoesNotContain(fields, a => fields.Any(b => b != a && b.Bounds.IntersectsWith(a.Bounds)));
            }
            finally
            {
                // Cleared so the next folder shown is not filtered by this name.
                filter.FileNameEdit.Text = "";
            }
        }
    }
}
