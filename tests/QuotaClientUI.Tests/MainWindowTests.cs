/*
 * Drives the main window through a harness that builds it against a local HTTP server, then checks
 * what it shows after loading, selecting surveys, filtering questions, toggling the log and
 * copying the status-bar GUID. Each test creates its own Harness in a using block, so the window
 * and server are disposed afterwards. Controls are found by their name strings with Get<T>, and
 * quota rows by token with Row, so renaming a control or changing the server's test data breaks
 * these assertions.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace QuotaClientUI.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void SurveyListIsLoadedWhenTheWindowIsBuilt()
        {
            using (var ui = new Harness())
            {
                // Items are compared as strings, so the result depends on each item's ToString,
                // which puts the id in parentheses before the survey name.
                var surveys = ui.Get<ToolStripComboBox>("ToolStripSurveysComboBox").Items.Cast<object>().Select(x => x.ToString());
                Assert.Equal(new[] { "(1) Brand Tracker 2.1", "(2) Store Visit 1.0" }, surveys);
            }
        }

        [Fact]
        public void FailedRequestShowsItsRequestLineAndReloadFetchesTheList()
        {
            // ui is assigned inside the lambda so the constructor runs where MessageBoxText can
            // capture the error box raised by the initial list request.
            Harness ui = null;
            var message = Harness.MessageBoxText(() => ui = new Harness(serve: false));
            using (ui)
            {
                // With serve: false nothing answers the request, so it reports state False and the
                // combo box stays empty.
                Assert.StartsWith("Request GET http://127.0.0.1:5870/api/surveys/listed, state: False", message);
                Assert.Empty(ui.Get<ToolStripComboBox>("ToolStripSurveysComboBox").Items);

                ui.StartServer();
                // After StartServer the reload is expected to show no message box, which the null
                // result asserts, and to fill the same two surveys as the first test.
                Assert.Null(Harness.MessageBoxText(() => ui.Get<ToolStripButton>("ReloadSurveyListBtn").PerformClick()));
                Assert.Equal(2, ui.Get<ToolStripComboBox>("ToolStripSurveysComboBox").Items.Count);
            }
        }

        [Fact]
        public void SelectingASurveyFillsPanesTreeStatusAndToolTips()
        {
            using (var ui = new Harness())
            {
                ui.SelectSurvey(1);

                Assert.Equal(new[] { "Gender", "Age", "Region" },
                    ui.Get<ListView>("SurveyQuestionsView").Items.Cast<ListViewItem>().Select(x => x.Text));
                Assert.Equal(7, ui.Get<ListView>("SurveyResponsesView").Items.Count);
                // The detail label shows a GUID for survey 1; the clipboard test expects a
                // different one after selecting survey 2.
                Assert.Equal("6f1c2a9e-3b7d-4c51-9a0e-2d8b5f7c1e43", ui.Get<ToolStripStatusLabel>("DebugInfoDetail").Text);

                var tree = ui.QuotaView;
                // Before any expansion only the three top-level quota rows are visible.
                Assert.Equal(3, tree.Items.Count);
                var male = ui.Row(tree, 101);
                // Column 7 is Status; the formatted percentage uses a non-breaking space before %,
                // which is replaced so the comparison holds.
                Assert.Equal("25.00 %", male.SubItems[7].Text.Replace("\u00a0", " "));
                Assert.Equal("120", male.SubItems[3].Text);

                // Expanding 101 adds its two children, taking the visible count from 3 to 5.
                tree.Expand(male.RowObject);
                var young = ui.Row(tree, 201);
                Assert.Equal(5, tree.Items.Count);
                Assert.Equal("18-34", young.SubItems[1].Text);
                // The first column's tool tip gives the token, then the question names along the
                // quota's path and their Q/R pairs joined by x, one per CRLF-separated line.
                Assert.Equal("Token: 201\r\n{Gender}x{Age}\r\n{Q: 1, R: 1}x{Q: 2, R: 1}",
                    tree.CellToolTipGetter(tree.AllColumns[0], young.RowObject));

                // Airport has no maximum, so its Status is left empty.
                ui.SelectSurvey(2);
                Assert.Equal("", ui.Row(tree, 112).SubItems[7].Text);
            }
        }

        [Fact]
        public void SelectedQuestionsFilterTheResponses()
        {
            using (var ui = new Harness())
            {
                ui.SelectSurvey(1);
                var questions = ui.Get<ListView>("SurveyQuestionsView");
                questions.Items[1].Selected = true;
                questions.Items[2].Selected = true;
                // Pump is called so the selection changes take effect before the responses pane is
                // checked.
                Harness.Pump();

                // Only the responses of Age and Region remain, three plus two, out of the seven
                // shown for all questions.
                Assert.Equal(new[] { "18-34", "35-54", "55+", "North", "South" },
                    ui.Get<ListView>("SurveyResponsesView").Items.Cast<ListViewItem>().Select(x => x.Text));
                Assert.Equal("Selected Questions: 2", ui.Get<ToolStripStatusLabel>("DebugInfo").Text);
            }
        }

        [Fact]
        public void ShowLogTogglesThePaneThatLogsEveryRequest()
        {
            using (var ui = new Harness())
            {
                ui.SelectSurvey(2);
                var button = ui.Get<ToolStripButton>("ShowLogBtn");
                var splitter = ui.Get<SplitContainer>("AppLogSplitter");

                button.PerformClick();
                Assert.False(splitter.Panel2Collapsed);
                Assert.Equal("Show Log (on)", button.Text);
                // Blank pieces from the trailing newline are dropped; three requests are logged by
                // now, the quotas request for survey 2 being the last.
                var lines = ui.Log.Split('\n').Where(x => x.Length > 0).ToList();
                Assert.Equal(3, lines.Count);
                Assert.StartsWith("Request GET http://127.0.0.1:5870/api/surveys/2/quotas, state: True, HTTP status: OK", lines[2]);

                // A second click collapses the pane again and turns the button text back to off.
                button.PerformClick();
                Assert.True(splitter.Panel2Collapsed);
                Assert.Equal("Show Log (off)", button.Text);
            }
        }

        [Fact]
        public void DoubleClickOnTheGuidCopiesItToTheClipboard()
        {
            using (var ui = new Harness())
            {
                ui.SelectSurvey(2);
                var label = ui.Get<ToolStripStatusLabel>("DebugInfoDetail");
                // OnDoubleClick is protected, so reflection raises the double-click without any
                // real mouse input.
                typeof(ToolStripItem).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(label, new object[] { System.EventArgs.Empty });

                // The GUID differs from survey 1's, showing the label follows the current
                // selection.
                Assert.Equal("a4d0e8b2-7c19-4f6a-8e35-91b2c7d4f058", Clipboard.GetText());
            }
        }
    }
}
