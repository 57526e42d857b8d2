/*
 * Runs a desktop client for a quota REST server whose base URL and path prefix come from
 * application settings. Construction loads the survey list. Choosing a survey synchronously
 * fetches its structure, which fills the question and response lists, and its quota tree, which
 * fills an editable tree grid. Responses and QuotaTree are shared state: QuestionSelected filters
 * the Responses set by SurveyStructureSelected, and the store and delete handlers act on rows of
 * the current tree. Store and delete send one request per row asynchronously, and their callbacks
 * return to the form's thread through BeginInvoke before touching controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Newtonsoft.Json;
using RestSharp;

namespace QCUI
{
    public partial class QuotaClientUI : Form
    {
        public string TargetUrl => Properties.Settings.Default.QuotaServerUrl;
        /// <summary>
        /// Slashes are trimmed from both ends, so a prefix of "/api/" becomes "api" and requests
        /// are built as "api/surveys/..." relative to TargetUrl.
        /// </summary>
        public string TargetEndPointPrefix => Properties.Settings.Default.QuotaServerEndPointPrefix.Trim('/');
        public int SelectedSurveyId { get; set; }
        public List<SurveyStruct> Questions { get; private set; }
        public List<SurveyStruct> Responses { get; private set; }
        /// <summary>
        /// Root node with no token; its Children are the top-level quotas. It is replaced only when
        /// a quota load succeeds.
        /// </summary>
        private SurveyQuota QuotaTree = new SurveyQuota();

        /// <summary>
        /// Filled by ReloadSurveyList_Click; the combo box holds these objects and shows them
        /// through SurveyDesc.ToString.
        /// </summary>
        private List<SurveyDesc> Surveys;


        public QuotaClientUI()
        {
            InitializeComponent();

            DebugInfoDetail.ToolTipText = "Double click to copy to clipboard";

            QuotaView.CellEditActivation = ObjectListView.CellEditActivateMode.SingleClick;
            QuotaView.FullRowSelect = true;
            QuotaView.CellEditUseWholeCell = true;

            QuotaView.CheckBoxes = true;
            // Binds each row's checkbox to Cell.Changed, the inverse of IsStored: an edited target
            // checks its row, and a successful store unchecks it.
            QuotaView.CheckedAspectName = "Cell.Changed";


            // A node is expandable only when it has children; deeper levels are fetched lazily
            // through ChildrenGetter.
            QuotaView.CanExpandGetter = x => (((SurveyQuota)x).Children.Count != 0);
            QuotaView.ChildrenGetter = x => ((SurveyQuota)x).Children;
            // Position matters. Indexes 2 to 4 get putters below, 0, 1 and 5 to 7 are read-only,
            // and the last entry is Status. Its aspect name is replaced by the AspectGetter
            // further down.
            QuotaView.AllColumns = new List<OLVColumn>
            {
                new OLVColumn("Question", "Cell.QuestionLabel"),
                new OLVColumn("Response", "Cell.ResponseLabel"),
                new OLVColumn("Policy", "Cell.TargetPolicyId"),
                new OLVColumn("Maximum", "Cell.TargetMaximum"),
                new OLVColumn("Minimum", "Cell.TargetMinimum"),
                new OLVColumn("Completed", "Cell.CompletedCount"),
                new OLVColumn("Incompleted", "Cell.IncompletedCount"),
                new OLVColumn("Status", "Cell.CompletedCount")
            };

            // Right-aligns every column from Policy onward, which are the numeric ones.
            for (var i = 2; i < QuotaView.AllColumns.Count; ++i)
            {
                QuotaView.AllColumns[i].TextAlign = HorizontalAlignment.Right;
            }

            // Writes only when the edited value is an int that differs from the current one.
            // Changing Policy from 3 to 3 does nothing; changing it to 4 clears IsStored and so
            // checks the row.
            QuotaView.AllColumns[2].AspectPutter = (rowObject, newValue) =>
            {
                if (rowObject is SurveyQuota q && newValue is int v && v != q.Cell.TargetPolicyId)
                {
                    q.Cell.IsStored = false;
                    q.Cell.TargetPolicyId = v;
                }
            };

            // TargetMaximum is nullable, so typing a number into an empty maximum differs from
            // null and is stored as a change. The same holds for the minimum putter below.
            QuotaView.AllColumns[3].AspectPutter = (rowObject, newValue) =>
            {
                if (rowObject is SurveyQuota q && newValue is int v && v != q.Cell.TargetMaximum)
                {
                    q.Cell.IsStored = false;
                    q.Cell.TargetMaximum = v;
                }
            };

            QuotaView.AllColumns[4].AspectPutter = (rowObject, newValue) =>
            {
                if (rowObject is SurveyQuota q && newValue is int v && v != q.Cell.TargetMinimum)
                {
                    q.Cell.IsStored = false;
                    q.Cell.TargetMinimum = v;
                }
            };

            // Labels (0, 1), counts (5, 6) and Status (7) cannot be edited; only Policy, Maximum
            // and Minimum can.
            foreach (var c in new[] { 0, 1, 5, 6, 7 })
                QuotaView.AllColumns[c].IsEditable = false;

            // Status shows completed as a fraction of the maximum. For example, 30 completed
            // against a maximum of 120 gives 0.25, which the "P" format shows as 25.00 %. A
            // quota without a maximum or a completed count shows nothing.
            QuotaView.AllColumns.Last().AspectGetter =
                x => ((SurveyQuota)x).Cell.CompletedCount / (float?)((SurveyQuota)x).Cell.TargetMaximum;
            QuotaView.AllColumns.Last().AspectToStringConverter = x => ((float?)x)?.ToString("P");

            QuotaView.CellToolTip.Font = new Font(FontFamily.GenericMonospace, 14);
            // Builds the tooltip by walking from the hovered node up through its parent branches,
            // prepending each level so the top-level quota comes first.
            QuotaView.CellToolTipGetter = (column, x) =>
            {
                // Any model that is not a quota gets an empty tooltip.
                if (!(x is SurveyQuota)) return string.Empty;

                var qst = string.Empty;
                var tag = string.Empty;

                for (var branch = QuotaView.TreeModel.GetBranch(x);
                    branch != null;
                    branch = branch.ParentBranch)
                {
                    if (branch.Model is SurveyQuota quota)
                    {
                        // Each level adds an "x" separator before its braces. For a child "Gender"
                        // under "Age", this yields "x{Age}x{Gender}".
                        qst = $"x{{{quota.Cell.QuestionLabel}}}" + qst;
                        tag = $"x{{Q: {quota.Cell.QuestionId}, R: {quota.Cell.ResponseId}}}" + tag;
                    }
                }

                if (!string.IsNullOrEmpty(qst))
                {
                    // Strips only the leading "x", so "x{Age}x{Gender}" becomes "{Age}x{Gender}"
                    // and inner separators remain.
                    qst = qst.Trim('x');
                    tag = tag.Trim('x');
                }

                // Three lines: the hovered quota's token, the label path, then the question and
                // response id path.
                return $"Token: {((SurveyQuota)x).QuotaToken}\r\n{qst}\r\n{tag}";
            };

            // Setting AllColumns alone does not display anything; this adds the columns to the
            // view.
            QuotaView.Columns.AddRange(QuotaView.AllColumns.ToArray());

            // Loads the survey list synchronously during construction; a failed request shows a
            // message box before the form appears.
            ReloadSurveyList_Click(this, null);
        }

        /// <summary>
        /// Loads the structure first and then the quotas, each a blocking request. The survey GUID
        /// is then placed in the status bar, where a double click copies it.
        /// </summary>
        private void SurveySelected(object sender, EventArgs e)
        {
            if (ToolStripSurveysComboBox.SelectedItem != null)
            {
                SurveyStructureSelected(((SurveyDesc)ToolStripSurveysComboBox.SelectedItem).Id);
                QuotaSelected(((SurveyDesc)ToolStripSurveysComboBox.SelectedItem).Id);
                DebugInfoDetail.Text = ((SurveyDesc)ToolStripSurveysComboBox.SelectedItem).GUID;
            }
        }

        /// <summary>
        /// GETs the quota tree as a JSON object. On failure only a log line is written; the
        /// previous tree and SelectedSurveyId stay in place.
        /// </summary>
        void QuotaSelected(int SurveyId)
        {
            var client = new RestClient(TargetUrl);
            var query = new RestRequest($"{TargetEndPointPrefix}/surveys/{SurveyId}/quotas")
            {
                Timeout = 5000,
            };

            var response = client.Execute(query);

            Log($"Request {query.Method} {client.BaseUrl}{query.Resource}, state: {response.IsSuccessful}, HTTP status: {response.StatusCode} [{response.ErrorMessage}]");

            if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
            {
                var data = JsonConvert.DeserializeObject<Dictionary<string, object>>(response.Content);

                QuotaTree = new SurveyQuota();

                ParseQuotaJSon(QuotaTree, data);

                QuotaView.ClearObjects();

                // Only the top-level quotas are added; the view reaches lower levels through
                // ChildrenGetter.
                foreach (var quota in QuotaTree.Children)
                    QuotaView.TreeModel.TreeView.AddObject(quota);

                QuotaView.AutoResizeColumns();

                // Set after AutoResizeColumns so the resize does not override the Status width.
                QuotaView.AllColumns.Last().Width = 120;

                SelectedSurveyId = SurveyId;
            }
        }

        /// <summary>
        /// GETs the survey structure as a flat list. Question rows and response rows share one
        /// shape.
        /// </summary>
        void SurveyStructureSelected(int SurveyId)
        {
            var client = new RestClient(TargetUrl);
            var query = new RestRequest($"{TargetEndPointPrefix}/surveys/{SurveyId}/structure")
            {
                Timeout = 5000,
            };

            var response = client.Execute(query);

            Log($"Request {query.Method} {client.BaseUrl}{query.Resource}, state: {response.IsSuccessful}, HTTP status: {response.StatusCode} [{response.ErrorMessage}]");

            if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
            {
                var data = JsonConvert.DeserializeObject<List<SurveyStruct>>(response.Content);

                // A row with a null ResponseId is a question; for example {QuestionId 5,
                // ResponseId null} is a question and {QuestionId 5, ResponseId 2} is one of its
                // responses.
                Questions = data.Where(x => x.ResponseId == null).ToList();
                Responses = data.Where(x => x.ResponseId != null).ToList();

                UpdateViews();
            }
        }

        /// <summary>
        /// Runs on every selection change. It rebuilds the response list from all responses whose
        /// QuestionId and SurveyId match any selected question, in selection order, and reads the
        /// Responses set by SurveyStructureSelected.
        /// </summary>
        void QuestionSelected(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            DebugInfo.Text = "Selected Questions: " + SurveyQuestionsView.SelectedItems.Count;

            SurveyResponsesView.Items.Clear();

            foreach (var selectedItem in SurveyQuestionsView.SelectedItems)
            {
                foreach (var response in this.Responses.Where(x =>
                    x.QuestionId == ((SurveyStruct)((ListViewItem)selectedItem).Tag).QuestionId
                    && x.SurveyId == ((SurveyStruct)((ListViewItem)selectedItem).Tag).SurveyId))
                {
                    // Image index 1 is the response icon in SurveyIcons; the question label
                    // becomes the tooltip.
                    var responseItem = new ListViewItem(response.ResponseLabel, 1)
                    {
                        Tag = response,
                        ToolTipText = response.QuestionLabel
                    };

                    SurveyResponsesView.Items.Add(responseItem);
                }
            }
        }

        /// <summary>
        /// Shows every question and every response, unfiltered. Each item's Tag keeps its
        /// SurveyStruct for QuestionSelected to match against.
        /// </summary>
        void UpdateViews()
        {
            SurveyQuestionsView.Items.Clear();
            foreach (var q in Questions)
            {
                var item = new ListViewItem(q.QuestionLabel, 0);
                item.Tag = q;
                SurveyQuestionsView.Items.Add(item);
            }

            SurveyResponsesView.Items.Clear();
            foreach (var q in Responses)
            {
                var item = new ListViewItem(q.ResponseLabel, 1);
                item.Tag = q;
                SurveyResponsesView.Items.Add(item);
            }
        }

        /// <summary>
        /// Walks the quota JSON recursively. Integer keys are child quota tokens whose value is a
        /// nested object, "Cell" holds the node's own data, and any other key is skipped. For
        /// example, {"7": {"Cell": {...}, "12": {...}}} gives the root one child with token 7,
        /// which has one child with token 12.
        /// </summary>
        void ParseQuotaJSon(SurveyQuota q, Dictionary<string, object> roots)
        {
            foreach (var root in roots)
            {
                if (int.TryParse(root.Key, out var quotaToken))
                {
                    // Nested values come back from Newtonsoft.Json as JSON objects, so their text
                    // is parsed again into a dictionary.
                    var rootObject = JsonConvert.DeserializeObject<Dictionary<string, object>>(root.Value.ToString());

                    var child = new SurveyQuota { QuotaToken = quotaToken };

                    ParseQuotaJSon(child, rootObject);

                    q.Children.Add(child);
                }
                else if (root.Key == "Cell")
                {
                    // IsStored is not a JSON property, so a freshly loaded cell keeps its default
                    // of true and its row starts unchecked.
                    q.Cell = JsonConvert.DeserializeObject<SurveyQuotaCell>(root.Value.ToString());
                }
            }
        }

        private void DebugInfoDetail_DoubleClick(object sender, EventArgs e)
        {
            Clipboard.SetText(DebugInfoDetail.Text);
        }

        /// <summary>
        /// Sends one PUT to quotas/{token} for each checked row. All requests are issued before any
        /// answer arrives, and each callback updates its own row.
        /// </summary>
        private void StoreChanges_Click(object sender, EventArgs e)
        {
            var serializer = new JsonSerializer();

            ProgressBar.Step = 1;
            ProgressBar.Minimum = 0;
            // The bar's range is one start step plus the number of checked rows, and it advances
            // once for each update the server answers with 200.
            ProgressBar.Maximum = QuotaView.CheckedObjects.Count + 1;
            ProgressBar.Value = ProgressBar.Minimum;
            // Moves the bar to 1 before any request. With 3 checked rows, Maximum is 4 and the bar
            // reaches 4 only if all three answer 200.
            ProgressBar.PerformStep();

            foreach (var x in QuotaView.CheckedObjects)
            {
                var json = new StringWriter();

                var src = x as SurveyQuota;
                // The body carries only the parent token, policy, minimum and maximum; labels and
                // counts are not sent.
                var u = new UpdateType
                {
                    QuotaParentToken = src.Cell.QuotaParentToken,
                    TargetPolicyId = src.Cell.TargetPolicyId,
                    TargetMinimum = src.Cell.TargetMinimum,
                    TargetMaximum = src.Cell.TargetMaximum
                };

                serializer.Serialize(json, u);

                var client = new RestClient(TargetUrl);
                var query = new RestRequest($"{TargetEndPointPrefix}/quotas/{src.QuotaToken}", Method.PUT);
                // Each request gets its own client with keep-alive turned off.
                client.ConfigureWebRequest(r => r.KeepAlive = false);
                query.AddJsonBody(json.ToString());
                query.Timeout = 5000;

                client.ExecuteAsync(query, CancellationToken.None)
                    .ContinueWith<IRestResponse>(response =>
                    {
                        // The continuation runs off the form's thread, so the row update, refresh,
                        // progress and log are posted back with BeginInvoke.
                        BeginInvoke(new Action(() =>
                        {
                            if (response.Result.IsSuccessful && response.Result.StatusCode == HttpStatusCode.OK)
                            {
                                // Marking the cell stored also unchecks its row, because the
                                // checkbox is bound to Changed.
                                src.Cell.IsStored = true;

                                QuotaView.Refresh();

                                ProgressBar.Increment(1);
                            }

                            // Logged for every outcome, including failures that leave the row
                            // checked.
                            Log($"Request {query.Method} {client.BaseUrl}{query.Resource}, state: {response.Result.IsSuccessful}, HTTP status: {response.Result.StatusCode} [{response.Result.ErrorMessage}]");
                        }));
                        return null;
                    });
            }
        }

        /// <summary>
        /// Blocking GET of surveys/listed. On success the combo items are replaced; because the
        /// combo is Sorted, they are ordered by their ToString text.
        /// </summary>
        private void ReloadSurveyList_Click(object sender, EventArgs e)
        {
            //GET /surveys/listed
            var client = new RestClient(TargetUrl);
            var query = new RestRequest($"{TargetEndPointPrefix}/surveys/listed")
            {
                Timeout = 5000,
            };

            var response = client.Execute(query);

            var Error = $"Request {query.Method} {client.BaseUrl}{query.Resource}, state: {response.IsSuccessful}, HTTP status: {response.StatusCode} [{response.ErrorMessage}]";

            Log(Error);

            if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
            {
                Surveys = JsonConvert.DeserializeObject<List<SurveyDesc>>(response.Content);

                ToolStripSurveysComboBox.Items.Clear();
                ToolStripSurveysComboBox.Items.AddRange(Surveys.ToArray());
            }
            else
            {
                // Shows the same text that was just logged.
                MessageBox.Show(Error);
            }
        }

        private void ShowLogBtn_Click(object sender, EventArgs e)
        {
            // The log panel's collapsed state is taken from Checked before it is flipped. Going
            // from off to on expands the panel, which starts collapsed to match "off".
            AppLogSplitter.Panel2Collapsed = ShowLogBtn.Checked;
            ShowLogBtn.Checked = !ShowLogBtn.Checked;
            ShowLogBtn.Text = $"Show Log ({(ShowLogBtn.Checked ? "on" : "off")})";
        }

        /// <summary>
        /// Holds the open pad while the button is on and is null while it is off.
        /// </summary>
        private InterviewMocker InterviewMocker;

        /// <summary>
        /// Toggles a non-modal interview pad owned by this form. Toolbar layout is suspended while
        /// the button text changes and resumed in finally even if opening the pad throws.
        /// </summary>
        private void InterviewPadBtn_Click(object sender, EventArgs e)
        {
            try
            {
                InterviewPadBtn.GetCurrentParent().SuspendLayout();

                InterviewPadBtn.Checked = !InterviewPadBtn.Checked;
                InterviewPadBtn.Text = $"Interview Pad ({(InterviewPadBtn.Checked ? "on" : "off")})";

                if (InterviewPadBtn.Checked)
                {
                    InterviewMocker = new QCUI.InterviewMocker(this);
                    InterviewMocker.StartPosition = FormStartPosition.CenterParent;
                    InterviewMocker.Show(this);
                }
                else
                {
                    InterviewMocker.Close();
                    InterviewMocker = null;
                }
            }
            finally
            {
                InterviewPadBtn.GetCurrentParent().ResumeLayout();
            }

        }

        /// <summary>
        /// Collects the checked rows that have no checked ancestor, so only the topmost checked row
        /// of a branch is sent. If quota 7 and its child 12 are both checked, only 7 is requested.
        /// </summary>
        private void DeleteCheckedBtn_Click(object sender, EventArgs e)
        {
            // 检查所有的
            var deletables = new HashSet<SurveyQuota>();
            foreach (var selectedObject in QuotaView.CheckedObjects)
            {
                SurveyQuota toBeTagged = null;
                var branch = QuotaView.TreeModel.GetBranch(selectedObject);
                // Visits each ancestor branch's model, stopping at the first one that is checked
                // (Changed).
                foreach (var parent in branch.Ancestors)
                {
                    var quota = parent.Model as SurveyQuota;
                    if (quota.Cell.Changed)
                    {
                        toBeTagged = quota;
                        break;
                    }
                }

                if (toBeTagged == null)
                {
                    deletables.Add((SurveyQuota)selectedObject);
                }
            }

            ProgressBar.Step = 1;
            ProgressBar.Minimum = 0;
            // Same progress scheme as storing: one start step plus one per delete request.
            ProgressBar.Maximum = deletables.Count + 1;
            ProgressBar.Value = ProgressBar.Minimum;
            ProgressBar.PerformStep();

            foreach (var deletable in deletables)
            {
                var client = new RestClient(TargetUrl);
                var query = new RestRequest($"{TargetEndPointPrefix}/quotas/{deletable.QuotaToken}", Method.DELETE);
                client.ConfigureWebRequest(r => r.KeepAlive = false);
                query.Timeout = 5000;
                client.ExecuteAsync(query, CancellationToken.None)
                    .ContinueWith<IRestResponse>(response =>
                    {
                        BeginInvoke(new Action(() =>
                        {
                            // A delete counts as successful only on 204 NoContent, unlike a
                            // store's 200. The refresh only redraws; the row remains until the
                            // quotas are reloaded.
                            if (response.Result.IsSuccessful && response.Result.StatusCode == HttpStatusCode.NoContent)
                            {
                                QuotaView.Refresh();

                                ProgressBar.Increment(1);
                            }

                            Log($"Request {query.Method} {client.BaseUrl}{query.Resource}, state: {response.Result.IsSuccessful}, HTTP status: {response.Result.StatusCode} [{response.Result.ErrorMessage}]");
                        }));
                        return null;
                    });
            }
        }

        /// <summary>
        /// Every caller runs on the form's thread, either directly from a handler or through
        /// BeginInvoke.
        /// </summary>
        public void Log(string message)
        {
            LogView.AppendText(message + Environment.NewLine);
        }

        /// <summary>
        /// Either part may be missing; SurveyDesc.ToString shows a missing part as 0.
        /// </summary>
        private class Revision
        {
            public int? Major;
            public int? Minor;
        }

        private class SurveyDesc
        {
            public int Id;
            public string GUID;
            public Revision Revision;
            public string Label;
            public bool Active;

            public override string ToString()
            {
                // Text shown in the survey combo box. For Id 4, Label "Brand", Major 2 and no
                // Minor, this gives "(4) Brand 2.0".
                return $"({Id}) {Label} {Revision.Major ?? 0}.{Revision.Minor ?? 0}";
            }
        }

        /// <summary>
        /// Opt-in serialization means only fields marked JsonProperty are read from JSON, so Tagged
        /// is never set by the server data.
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        public class SurveyStruct
        {
            [JsonProperty]
            public int SurveyId;
            [JsonProperty]
            public int QuestionId;
            [JsonProperty]
            public int? ResponseId;
            [JsonProperty]
            public string QuestionLabel;
            [JsonProperty]
            public string ResponseLabel;

            public bool Tagged;

            public override string ToString()
            {
                // Question rows show their question id and label; response rows show their
                // response id and label.
                if (ResponseId == null) return $"Q:({QuestionId}) {QuestionLabel}";
                else return $"R:({ResponseId}) {ResponseLabel}";
            }
        }

        [JsonObject(MemberSerialization.OptIn)]
        class SurveyQuotaCell
        {
            /// <summary>
            /// Inverse view of IsStored, used as the checkbox aspect; setting it writes IsStored.
            /// </summary>
            public bool Changed
            {
                get => !IsStored;
                set => IsStored = !value;
            }

            /// <summary>
            /// Not serialized, so it is true for every deserialized cell until an edit clears it.
            /// </summary>
            public bool IsStored = true;

            [JsonProperty]
            public int? QuotaParentToken;
            [JsonProperty]
            public int TargetPolicyId;
            [JsonProperty]
            public int QuestionId;
            [JsonProperty]
            public int? ResponseId;
            [JsonProperty]
            public int? TargetMinimum;
            [JsonProperty]
            public int? TargetMaximum;
            [JsonProperty]
            public int? RunningCount;
            [JsonProperty]
            public int? CompletedCount;
            [JsonProperty]
            public int? IncompletedCount;
            [JsonProperty]
            public string QuestionLabel;
            [JsonProperty]
            public string ResponseLabel;
        }

        class SurveyQuota
        {
            /// <summary>
            /// Null for the root node that QuotaSelected creates; each child gets the integer key
            /// it was parsed from.
            /// </summary>
            public int? QuotaToken;
            public SurveyQuotaCell Cell = new SurveyQuotaCell();
            public List<SurveyQuota> Children = new List<SurveyQuota>();
        }

        /// <summary>
        /// Request body for the store PUT; the field names become the JSON keys.
        /// </summary>
        class UpdateType
        {
            [JsonProperty] public int? QuotaParentToken;
            [JsonProperty] public int TargetPolicyId;
            [JsonProperty] public int? TargetMinimum;
            [JsonProperty] public int? TargetMaximum;
        }
    }
}
