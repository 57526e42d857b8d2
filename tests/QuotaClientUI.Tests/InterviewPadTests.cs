/*
 * Drives the interview pad of the real main window against the quota server replacement. Each test
 * opens the pad for survey 1, ticks answers or fills in mission settings, and presses a button. It
 * then checks the log text and the server's cells, which are fetched over HTTP. Checks go out one
 * question at a time as CheckQuota requests, and a commit POST follows only when every check is
 * granted.
 */
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using QCUI;
using Xunit;

namespace QuotaClientUI.Tests
{
    public class InterviewPadTests
    {
        /// <summary>
        /// Selects the survey, clicks the toggle, and returns the pad held in the window's
        /// InterviewMocker field.
        /// </summary>
        private static InterviewMocker OpenPad(Harness ui, int survey)
        {
            ui.SelectSurvey(survey);
            ui.Get<ToolStripButton>("InterviewPadBtn").PerformClick();
            Harness.Pump();
            return ui.Get<InterviewMocker>("InterviewMocker");
        }

        /// <summary>
        /// Checks each questionnaire row whose QuestionLabel=answer pair is listed and unchecks all
        /// the others, so ticks from an earlier call don't carry over.
        /// </summary>
        private static void Tick(InterviewMocker pad, params string[] responses)
        {
            foreach (var item in Harness.Get<ObjectListView>(pad, "Questionaire").Items.Cast<OLVListItem>())
                item.Checked = responses.Contains(Harness.Member(item.RowObject, "QuestionLabel") + "=" + item.Text);
        }

        /// <summary>
        /// Counts log lines containing part, not occurrences.
        /// </summary>
        private static int Count(string log, string part) => log.Split('\n').Count(x => x.Contains(part));

        [Fact]
        public void InterviewPadButtonTogglesTheOwnedWindow()
        {
            using (var ui = new Harness())
            {
                var pad = OpenPad(ui, 1);
                Assert.True(pad.Visible);
                Assert.Same(ui.Window, pad.Owner);
                Assert.Equal("Interview Pad (on)", ui.Get<ToolStripButton>("InterviewPadBtn").Text);

                ui.Get<ToolStripButton>("InterviewPadBtn").PerformClick();
                // The second click disposes the pad rather than hiding it.
                Assert.True(pad.IsDisposed);
                Assert.Equal("Interview Pad (off)", ui.Get<ToolStripButton>("InterviewPadBtn").Text);
            }
        }

        [Fact]
        public void PostStopsAtTheFirstRefusalAndCommitsOnlyWhenAllAreGranted()
        {
            using (var ui = new Harness())
            {
                var pad = OpenPad(ui, 1);
                Assert.Equal(new[] { "Gender", "Age", "Region" }, Harness.Get<ObjectListView>(pad, "Questionaire").OLVGroups.Select(x => x.Header));
                // The checks follow the group order Gender, Age, Region, not the order of the
                // ticks.
                Tick(pad, "Region=North", "Gender=Female", "Age=55+");
                // PanelId is left empty, and the log shows 0 in its place in the CheckQuota path.
                Harness.Get<TextBox>(pad, "InterviewId").Text = "7001";
                Harness.Get<Button>(pad, "SendBtn").PerformClick();

                // Age 55+ under Female is full, so Region is never asked.
                Assert.Equal(2, Count(ui.Log, "CheckQuota/1/0/7001/"));
                Assert.Contains("CheckQuota/1/0/7001/2/3, state: True, HTTP status: OK [{\"QuotaToken\":203,\"Status\":403", ui.Log);
                Assert.Equal(0, Count(ui.Log, "Request POST"));
                // The Gender cell 102 still shows one running interview after the refusal.
                Assert.Equal(1, (int)Harness.ServerCell(1, 102)["RunningCount"]);

                Tick(pad, "Region=North", "Gender=Male", "Age=18-34");
                Harness.Get<TextBox>(pad, "PanelId").Text = "7";
                Harness.Get<TextBox>(pad, "InterviewId").Text = "7002";
                Harness.Get<Button>(pad, "SendBtn").PerformClick();

                // All three groups are granted, so the commit is posted with panel 7 and interview
                // 7002.
                Assert.Equal(3, Count(ui.Log, "CheckQuota/1/7/7002/"));
                Assert.Contains("Request POST http://127.0.0.1:5870/api/quotas/commit/1/7/7002, state: True", ui.Log);
                Assert.Equal(31, (int)Harness.ServerCell(1, 101)["CompletedCount"]);
                Assert.Equal(13, (int)Harness.ServerCell(1, 201)["CompletedCount"]);
                // After the commit, cell 201 holds no running interview.
                Assert.Equal(0, (int)Harness.ServerCell(1, 201)["RunningCount"]);
            }
        }

        [Fact]
        public void PostWithANonIntegerIdSaysInvalidIntegerAndSendsNothing()
        {
            using (var ui = new Harness())
            {
                var pad = OpenPad(ui, 1);
                Tick(pad, "Gender=Male");
                Harness.Get<TextBox>(pad, "PanelId").Text = "panel";

                // MessageBoxText closes the box and returns its text. With no CheckQuota logged,
                // the integer check comes before any request.
                Assert.Equal("Invalid integer", Harness.MessageBoxText(() => Harness.Get<Button>(pad, "SendBtn").PerformClick()));
                Assert.Equal(0, Count(ui.Log, "CheckQuota"));
            }
        }

        [Fact]
        public void MissionRunsInBatchesAndMovesTheServerCounts()
        {
            using (var ui = new Harness())
            {
                var pad = OpenPad(ui, 1);
                Harness.Get<TextBox>(pad, "TotalPopulation").Text = "6";
                Harness.Get<TextBox>(pad, "ParallelInterviews").Text = "4";
                Harness.Get<TextBox>(pad, "MinLatency").Text = "1";
                Harness.Get<TextBox>(pad, "MaxLatency").Text = "5";
                Harness.Get<Button>(pad, "GenerateBtn").PerformClick();

                var missions = Harness.Get<ObjectListView>(pad, "MissionsView");
                var row = (OLVListItem)missions.Items[0];
                // The four inputs come first. The five columns after them start at 6, 0, 0, 0 and
                // False.
                Assert.Equal(new[] { "6", "4", "1", "5", "6", "0", "0", "0", "False" }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));

                row.Selected = true;
                Harness.Get<Button>(pad, "StartMissionsBtn").PerformClick();
                // Waits, within Pump's ten seconds, until the mission stops running and its last
                // column reads True.
                Harness.Pump(() => !(bool)Harness.Member(row.RowObject, "Running") && row.SubItems[8].Text == "True");

                var granted = int.Parse(row.SubItems[6].Text);
                var rejected = int.Parse(row.SubItems[7].Text);
                Assert.Equal("0", row.SubItems[4].Text);
                Assert.Equal("0", row.SubItems[5].Text);
                // Columns 4 and 5 end at 0, and each of the six interviews ends up granted or
                // rejected.
                Assert.Equal(6, granted + rejected);
                // Every interview first holds a Gender quota, then commits it or rolls it back.
                Assert.Equal(90 + granted, (int)Harness.ServerCell(1, 101)["CompletedCount"] + (int)Harness.ServerCell(1, 102)["CompletedCount"]);
                Assert.Equal(7 + rejected, (int)Harness.ServerCell(1, 101)["IncompletedCount"] + (int)Harness.ServerCell(1, 102)["IncompletedCount"]);
            }
        }
    }
}
