/*
 * Exercises editing, storing and deleting quota rows in the tree view, checking both what the view
 * shows and what the local server holds afterwards through Harness.ServerCell. Click raises the
 * view's protected mouse-click handler at a point inside a chosen cell, and Edit uses it to open
 * the cell editor, type text and commit it. Store and delete results are waited for with
 * Harness.Pump and a condition, such as the checked list emptying or a count of log lines. Rows
 * are identified by their QuotaToken, read through Harness.Member.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace QuotaClientUI.Tests
{
    public class QuotaTreeTests
    {
        private static void Click(ObjectListView view, OLVListItem item, int column)
        {
            // The click lands 4 pixels in from the cell's left edge at its vertical middle; a cell
            // at X 100, Y 40, height 20 is clicked at (104, 50).
            var bounds = item.SubItems[column].Bounds;
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view,
                new object[] { new MouseEventArgs(MouseButtons.Left, 1, bounds.X + 4, bounds.Y + bounds.Height / 2, 0) });
        }

        private static void Edit(Harness ui, int token, int column, string text)
        {
            Click(ui.QuotaView, ui.Row(ui.QuotaView, token), column);
            ui.QuotaView.CellEditor.Text = text;
            // An accepted edit leaves its row checked, which is how StoreChecked later finds the
            // rows to send.
            ui.QuotaView.FinishCellEdit();
        }

        [Fact]
        public void EditedLimitsAreCheckedAndStoreCheckedPutsThem()
        {
            using (var ui = new Harness())
            {
                ui.SelectSurvey(1);
                // Clicking the first cell of 101 expands it, so its child 201 has a row that Edit
                // can reach.
                Click(ui.QuotaView, ui.Row(ui.QuotaView, 101), 0);
                Edit(ui, 201, 3, "55");
                Edit(ui, 103, 2, "3");
                // Column 4 gets non-numeric text, so the edit is refused and 102 stays unchecked.
                Edit(ui, 102, 4, "not a number");

                Assert.Equal("55", ui.Row(ui.QuotaView, 201).SubItems[3].Text);
                Assert.True(ui.Row(ui.QuotaView, 201).Checked);
                Assert.False(ui.Row(ui.QuotaView, 102).Checked);
                Assert.Equal(new[] { 201, 103 }, ui.QuotaView.CheckedObjects.Cast<object>().Select(x => (int)Harness.Member(x, "QuotaToken")));

                ui.Get<ToolStripButton>("StoreCheckedBtn").PerformClick();
                // An empty checked list marks the store as finished.
                Harness.Pump(() => ui.QuotaView.CheckedObjects.Count == 0);

                Assert.False(ui.Row(ui.QuotaView, 201).Checked);
                Assert.Equal(55, (int)Harness.ServerCell(1, 201)["TargetMaximum"]);
                // The parent token is kept in the stored quota, so 201 stays under 101 on the
                // server.
                Assert.Equal(101, (int)Harness.ServerCell(1, 201)["QuotaParentToken"]);
                Assert.Equal(3, (int)Harness.ServerCell(1, 103)["TargetPolicyId"]);
                Assert.Equal(3, ui.Get<ToolStripProgressBar>("ProgressBar").Value);
                Assert.Contains("Request PUT http://127.0.0.1:5870/api/quotas/201, state: True", ui.Log);
            }
        }

        [Fact]
        public void DeleteCheckedDeletesOnlyTheTopmostCheckedQuotas()
        {
            using (var ui = new Harness())
            {
                ui.SelectSurvey(1);
                ui.QuotaView.ExpandAll();
                // 201 lies under the checked 101, so only 101 and 203 get a DELETE; removing 101
                // also removes its children 201 and 202 on the server, while 102 remains.
                foreach (var token in new[] { 101, 201, 203 })
                    ui.Row(ui.QuotaView, token).Checked = true;

                ui.Get<ToolStripButton>("DeleteCheckedBtn").PerformClick();
                Harness.Pump(() => ui.Log.Split('\n').Count(x => x.Contains("DELETE")) == 2);

                Assert.Contains("Request DELETE http://127.0.0.1:5870/api/quotas/101, state: True, HTTP status: NoContent", ui.Log);
                Assert.Contains("Request DELETE http://127.0.0.1:5870/api/quotas/203, state: True, HTTP status: NoContent", ui.Log);
                Assert.Null(Harness.ServerCell(1, 201));
                Assert.Null(Harness.ServerCell(1, 202));
                Assert.NotNull(Harness.ServerCell(1, 102));
            }
        }
        [Fact]
        public void RowsTheServerRefusesToStoreStayChecked()
        {
            using (var ui = new Harness())
            {
                ui.SelectSurvey(1);
                // Deleting 103 directly on the server, outside the window, makes the later PUT for
                // it fail with NotFound.
                new System.Net.WebClient().UploadString(Harness.Url + "api/quotas/103", "DELETE", "");
                Edit(ui, 103, 3, "30");
                Edit(ui, 102, 3, "130");

                ui.Get<ToolStripButton>("StoreCheckedBtn").PerformClick();
                // Waits until both PUTs appear in the log.
                Harness.Pump(() => ui.Log.Split('\n').Count(x => x.Contains("PUT")) == 2);

                Assert.Contains("Request PUT http://127.0.0.1:5870/api/quotas/103, state: False, HTTP status: NotFound", ui.Log);
                // Only the refused row stays checked; 102 was stored and unchecked.
                Assert.Equal(new[] { 103 }, ui.QuotaView.CheckedObjects.Cast<object>().Select(x => (int)Harness.Member(x, "QuotaToken")));
                Assert.Equal(130, (int)Harness.ServerCell(1, 102)["TargetMaximum"]);
            }
        }

        [Fact]
        public void AFailedQuotaRequestKeepsThePreviousTree()
        {
            using (var ui = new Harness())
            {
                ui.SelectSurvey(1);
                // Disposing the server makes the next quotas request fail.
                ui.Server.Dispose();
                ui.SelectSurvey(2);

                // The tree still holds survey 1's three top rows and SelectedSurveyId stays 1, so
                // a failed load keeps the earlier state.
                Assert.Equal(new[] { 101, 102, 103 }, ui.QuotaView.Items.Cast<OLVListItem>().Select(x => (int)Harness.Member(x.RowObject, "QuotaToken")));
                Assert.Equal(1, ui.Window.SelectedSurveyId);
                Assert.Contains("Request GET http://127.0.0.1:5870/api/surveys/2/quotas, state: False", ui.Log);
            }
        }
    }
}
