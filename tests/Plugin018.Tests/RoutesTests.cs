/*
 * Drives the running Courier.NET host through menu actions and page links, then checks the page
 * file the last action wrote and the message-box texts the User helper collected. All tests share
 * one engine and main form. Folder selection, filter text and the period a link sets carry over
 * from step to step, so each test first puts the tree into a known folder. The day-link test
 * builds its own documents in the database and moves their transfer dates so that only one
 * document per folder falls on the chosen day.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Xunit;

namespace Plugin018.Tests
{
    [Collection("host")]
    public class RoutesTests
    {
        /// <summary>
        /// Reads whatever the last action wrote, so call it only after the action under test.
        /// </summary>
        private static string page()
        {
            return File.ReadAllText(Path.Combine(GenericArmEngine.TempPath, "page.htm"), Encoding.GetEncoding(1251));
        }

        /// <summary>Menu items and page links reach the classes that do their work (config/actions.xml).</summary>
        [Fact]
        public void MenuItemsAndPageLinksReachTheirScreens()
        {
            CourierEngine engine = Host.Engine;
            using (User user = new User())
            {
                Assert.True(engine.performAction("MY_RIGHTS"), user.All);
                // The page shows the user's name in the same HTML-filtered form as this call
                // produces.
                Assert.Contains(HTMLHelper.filterHTML(engine.User.name, false), page());
                Assert.True(engine.performAction("EDIT_USER"));
                // This text comes from a message box answered while EDIT_USER ran.
                Assert.Contains("[Пользователь " + engine.User.login + "]", user.All);
                Assert.True(engine.performAction("DAILY_BLOG"), user.All);
                // The trailing space checks that the link names exactly this action and is not
                // just the prefix of a longer one.
                Assert.Contains("#cc_action_DAILY_BLOG ", page());
                Assert.True(engine.performWebAction("#cc_action_DAILY_JOURNAL"));
                Assert.Contains("#cc_action_DAILY_JOURNAL ", page());
                // the retroconversion replies are document actions: with no document selected nothing is done
                Assert.False(engine.performAction("REPLY_RETRO_YES"));
                Assert.False(engine.performAction("REPLY_RETRO_NO"));
                // Checks that none of the actions above ended in the host's message that no plugin
                // handles it.
                Assert.DoesNotContain("отсутствия в имеющихся плагинах", user.All);
                Assert.DoesNotContain("###", page());
            }
        }

        /// <summary>The daily page's day links select Входящие / Отправленные with the documents the page shows under that day
        /// (sent that day, one drafted earlier among them, whatever text the folder's filter was left with); the folder can then be left and selected again in the tree.</summary>
        [Fact]
        public void DayLinksOfTheDailyPageListThatDaysDocuments()
        {
            CourierEngine engine = Host.Engine;
            // Noon ten days back, so that shifting by one or two days stays on separate calendar
            // days inside the one-day period.
            DateTime day = DateTime.Today.AddDays(-10).AddHours(12);
            // The daily page sorts documents by DOC_TRANSFER_DATE, so the helper sets it apart
            // from the creation date.
            Func<bool, DateTime, DateTime, CourierDocument> moved = (incoming, created, date) =>
            {
                CourierDocument d = ArchiveTests.newDoc(engine, "PLAINTEXT", incoming ? "RECEIVED" : "SENT", created, incoming);
                DBHelper.execute("UPDATE DOCS SET DOC_TRANSFER_DATE=@param1 WHERE DOC_ID=@param2", date, d.Id);
                return d;
            };
            // Both are transferred on the chosen day, but the sent one was created two days
            // earlier, so the listing must go by transfer date.
            CourierDocument received = moved(true, day, day), sent = moved(false, day.AddDays(-2), day);
            // Decoys: an incoming document from the day before, and an outgoing one created on the
            // day but transferred the day after. Neither may show up in the day's list.
            moved(true, day.AddDays(-1), day.AddDays(-1));
            moved(false, day, day.AddDays(1));
            CourierNETMainForm form = (CourierNETMainForm)GenericArmGUI.mainForm;
            form.FilterBox.Visible = true;
            // Starts from DRAFT so that the link itself has to switch folders.
            GenericArmGUI.getInstance().selectGUIFolder("DRAFT");
            // The same day twice makes the range from and to a single day, in the form " PERIOD
            // dd.MM.yyyy dd.MM.yyyy INIT".
            string period = " PERIOD " + day.ToString("dd.MM.yyyy") + " " + day.ToString("dd.MM.yyyy") + " INIT";
            using (User user = new User())
                Assert.True(engine.performAction("DAILY_BLOG"), user.All);
            foreach (CourierDocument doc in new[] { received, sent })
            {
                string folder = doc.isIncoming ? "INCOMING" : "SENT", link = "#cc_select_folder_" + folder + period;
                // text left in the folder's filter from an earlier search: the link's INIT clears it
                form.MainTreeView.SelectedNode = GenericArmGUI.getInstance().findFolderNode(folder);
                // The cast holds only while the folder uses DefaultFilterPlugin.
                DefaultFilterPlugin filter = (DefaultFilterPlugin)GenericArmGUI.getInstance().currentFolder.filterPlugin;
                (doc.isIncoming ? filter.DescBox : filter.FileNameEdit).Text = "нет такого";
                // Leaves the folder again, so the link has to select it and apply INIT itself.
                form.MainTreeView.SelectedNode = GenericArmGUI.getInstance().findFolderNode("DRAFT");
                Assert.Contains(link, page());
                using (User user = new User())
                {
                    Assert.True(engine.performWebAction(link));
                    // An empty list means no message box was shown.
                    Assert.Equal("", user.All);
                }
                // Exactly one item: the decoys and the document of the other direction are
                // filtered out.
                Assert.Equal(new[] { doc.Id }, GenericArmGUI.DocList.Items.Cast<ListViewItem>().Select(i => ((CourierDocument)i.Tag).Id));
                Assert.Equal(folder, form.MainTreeView.SelectedNode.Tag);
                Assert.Equal("ПАПКА \"" + (doc.isIncoming ? "Входящие" : "Отправленные") + "\"", form.FilterBox.Text);
                // Both edits are empty, so INIT cleared the leftover search text.
                Assert.Equal("", filter.FileNameEdit.Text + filter.DescBox.Text);
                ((IFilterPlugin)GenericArmGUI.getInstance().currentFolder.filterPlugin).resetFilter();
                form.MainTreeView.SelectedNode = GenericArmGUI.getInstance().findFolderNode("DRAFT");
                form.MainTreeView.SelectedNode = GenericArmGUI.getInstance().findFolderNode(folder);
                Assert.Equal(folder, GenericArmGUI.getInstance().currentFolder.name);
                // Contains rather than Equal, because other tests add documents to the same
                // folders.
                Assert.Contains(doc.Id, GenericArmGUI.DocList.Items.Cast<ListViewItem>().Select(i => ((CourierDocument)i.Tag).Id));
            }
        }

        /// <summary>After "Установить обновления" fails (no CourierUpdater.exe) folders open again.</summary>
        [Fact]
        public void FoldersOpenAfterAFailedUpdateInstall()
        {
            // Opens a folder first, so the failed install happens while a folder is open.
            GenericArmGUI.getInstance().selectFolder("SENT");
            using (User user = new User())
            {
                // The action reports true even though the updater could not be started; the
                // failure shows only as the message.
                Assert.True(Host.Engine.performAction("UPDATE INSTALL"));
                Assert.Contains("Не удалось запустить утилиту обновления!", user.All);
            }
            GenericArmGUI.getInstance().selectFolder("DRAFT");
            Assert.Equal("DRAFT", GenericArmGUI.getInstance().currentFolder.name);
        }
    }
}
