/*
 * Drives a quota service over HTTP from a Windows Forms window, in two ways: posting hand-picked
 * responses for one interview, or running generated batches of simulated interviews. On the manual
 * path, checked questionnaire rows become CheckQuota GET requests through PostOutcome, which stop
 * at the first refusal and may be followed by a commit POST. On the batch path, Generate builds a
 * Mission of Interviews that each hold one random response per question, and Start runs the
 * selected missions, launching interviews as tasks in groups of the concurrency size and
 * refreshing the mission's row after each group. Each interview records sent, status and granted
 * flags per submission, and the mission's counters read those flags. The parent form supplies the
 * responses, target URL, endpoint prefix, survey id and logging.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Newtonsoft.Json;


namespace QCUI
{
    public class InterviewMocker : Form
    {

		/// <summary>
		/// Holds one batch's settings and interviews. Its counters are computed on each read from
		/// the submission flags, so they follow progress while interviews update those flags on
		/// pool threads.
		/// </summary>
		private class Mission
		{
			public readonly int SurveyId;
			public readonly int TotalInterviews;
			public readonly int ConcurrentInterviews;
			public readonly int MinLatency;
			public readonly int MaxLatency;
			public readonly bool AutoCommit;
			/// <summary>
			/// An interview counts as remaining until its first submission is sent. One with no
			/// submissions always counts, because All on an empty list is true.
			/// </summary>
			public int RemainingWork => Work.Where(w => w.Submissions.All(s => s.Sent == false)).Count();
			/// <summary>
			/// Counts interviews with any sent submission whose status is anything but 200 OK.
			/// </summary>
			public int BrokenWork => Work.Where(w => w.Submissions.Any(s => s.Sent && s.Status != HttpStatusCode.OK)).Count();
			public int GrantedWork => Work.Sum(w => w.Submissions.All(s => (s.Sent == true && s.Granted == true)) == true ? 1 : 0);
			/// <summary>
			/// A sent submission with an error status keeps Granted false, so that interview counts
			/// here as well as under BrokenWork.
			/// </summary>
			public int RejectedWork => Work.Sum(w => w.Submissions.Any(s => (s.Sent == true && s.Granted == false)) == true ? 1 : 0);
			public List<Interview> Work = new List<Interview>();
			public bool Running { get; private set; } = false;
			/// <summary>
			/// This turns true once every interview has sent at least one submission, so it can be
			/// true while interviews are still running. It also blocks a restart from the Start
			/// button until Reset clears the flags.
			/// </summary>
			public bool Terminated { get => RemainingWork == 0;  }

			public Mission(
				List<QuotaClientUI.SurveyStruct> responses,
				int surveyId,
				int totalInterviews, int concurrentInterviews,
				int minLatency, int maxLatency, bool autoCommit)
			{
				SurveyId = surveyId;
				TotalInterviews = totalInterviews;
				ConcurrentInterviews = concurrentInterviews;
				MinLatency = minLatency;
				MaxLatency = maxLatency;
				AutoCommit = autoCommit;

				// The tick count is truncated to int for the seed. Interviews run on pool threads at
				// once, so each draws from its own generator, seeded from this one.
				Random rndGenerator = new Random((int)DateTime.Now.Ticks);

				// Ids come from 1000 up to Int32.MaxValue - 1, and nothing checks that they are
				// distinct.
				for (int i = 0; i < totalInterviews; i++)
				    Work.Add(new Interview(
					    surveyId, rndGenerator.Next(1000, Int32.MaxValue), 
						minLatency, maxLatency, AutoCommit, 
						responses, new Random(rndGenerator.Next())));

			}

			/// <summary>
			/// Clearing Sent on every submission brings RemainingWork back to the full count, so
			/// the mission can be started again.
			/// </summary>
			public void Reset()
			{
				for (int j = 0; j < Work.Count; j++)
					for (int i = 0; i < Work[j].Submissions.Count; i++)
					{
						Work[j].Submissions[i].Granted = false;
						Work[j].Submissions[i].Sent = false;
						Work[j].Submissions[i].Status = 0;
					}
			}

			/// <summary>
			/// As async void this cannot be awaited, and Running is the only sign that it is in
			/// progress. A group runs until all of its tasks finish before the next group starts,
			/// so 10 interviews at concurrency 4 run as 4, 4, 2 with three batchDone calls. Started
			/// from the UI thread, each continuation resumes there, so batchDone touches the list
			/// view on that thread. With concurrency 0 or below, interviews run one at a time and
			/// batchDone also fires once before the first.
			/// </summary>
			public async void Run(string targetUrl, string targetEndPointPrefix, Action batchDone)
			{
				List<Task> workGroup = new List<Task>();

				Running = true;

				foreach (Interview work in Work)
				{
					if (workGroup.Count >= ConcurrentInterviews)
					{
						await Task.WhenAll(workGroup);
						if (batchDone != null) batchDone();
						workGroup.Clear();
					}

					workGroup.Add(work.Run(targetUrl, targetEndPointPrefix));
				}

				await Task.WhenAll(workGroup);
				if (batchDone != null) batchDone();

				Running = false;
			}

			/// <summary>
			/// Status stays 0 until the request is sent.
			/// </summary>
			public class Submission
			{
				public int QuestionId;
				public int ResponseId;
				public bool Sent;
				public bool Granted;
				public HttpStatusCode Status;
			}

			public class Interview
			{
				public readonly int InterviewId;
				public readonly int SurveyId;
				public readonly int MinLatency;
				public readonly int MaxLatency;
				public readonly bool AutoCommit;
				public bool Committed = false;
				public Random RndGenerator;
				public List<Submission> Submissions = new List<Submission>();

				public Interview(int surveyId, int interviewId, int minLatency, int maxLatency, bool autoCommit, List<QuotaClientUI.SurveyStruct> responses, Random rndGenerator)
				{
					SurveyId = surveyId;
					InterviewId = interviewId;
					RndGenerator = rndGenerator;
					MinLatency = minLatency;
					MaxLatency = maxLatency;
					AutoCommit = autoCommit;

					// GroupBy keeps the first row of each QuestionId, which gives one entry per
					// distinct question in order of first appearance.
					using (IEnumerator<QuotaClientUI.SurveyStruct> question = responses.GroupBy(r => r.QuestionId, (key, r) => r.FirstOrDefault()).GetEnumerator())
					{
						while (question.MoveNext())
						{
							var q = question.Current;
							// If a question has no row with a ResponseId, this array is empty and
							// indexing it throws, so the constructor fails.
							var responseGroup = responses.Where(x => x.QuestionId == q.QuestionId && x.ResponseId.HasValue).ToArray();

							Submissions.Add(
								new Submission
								{
									QuestionId = q.QuestionId,
									ResponseId = responseGroup[RndGenerator.Next(0, responseGroup.Length)].ResponseId.Value,
									Sent = false,
									Granted = false
								}
							);
						}
					}
				}

				/// <summary>
				/// The body blocks on synchronous Execute calls and Thread.Sleep, so each interview
				/// occupies a pool thread for its whole run.
				/// </summary>
				public Task Run(string url, string prefix)
				{
					Task self = new Task( () =>
					{
						RestClient restClient = new RestClient(url);

						// The last submission is kept so that no pause follows the final request.
						var last = Submissions.Last();
						
						// KeepAlive is set to false, so requests do not reuse a pooled connection.
						restClient.ConfigureWebRequest(r => r.KeepAlive = false);

						foreach (var submission in Submissions)
						{
							// The panel segment is fixed at 0. With prefix "api", survey 7,
							// interview 1234, question 3 and response 9, the path is
							// "api/CheckQuota/7/0/1234/3/9".
							string checkRequestUri = string.Format("{0}/CheckQuota/{1}/{2}/{3}/{4}/{5}", 
																	prefix, SurveyId, 0, InterviewId, submission.QuestionId, submission.ResponseId);
		
							RestRequest checkQuotaRequest = new RestRequest(checkRequestUri, Method.GET);						

							var response = restClient.Execute(checkQuotaRequest);

							// Sent and Status are set before success is checked, so failed calls
							// still count as sent.
							submission.Sent = true;
							submission.Status = response.StatusCode;

							// Only a successful 200 body is parsed. In any other case Granted
							// stays false and the loop goes on to the next question.
							if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
							{
								var clientResponse = JsonConvert.DeserializeObject<InterviewQuotaChecked>(response.Content);

								submission.Granted = clientResponse.Granted;
								
								// With AutoCommit, the first refusal posts a rollback and ends the
								// interview, and the submissions after it stay unsent. Without
								// AutoCommit, a refusal does not stop the loop.
								if(AutoCommit && submission.Granted == false)
								{
									string requestUri = string.Format("{0}/quotas/rollback/{1}/{2}/{3}", prefix, SurveyId, 0, InterviewId);

									checkQuotaRequest = new RestRequest(requestUri, Method.POST);

									response = restClient.Execute(checkQuotaRequest);

									Committed = false;

									return;
								}
							}

							// The upper bound of Next is exclusive, so the defaults 2 and 2000
							// give pauses of 2 to 1999 ms. If MinLatency is greater than
							// MaxLatency, Next throws.
							if (submission != last) Thread.Sleep(RndGenerator.Next(MinLatency, MaxLatency));
						}

						// This is reached only when no rollback returned early. Committed becomes
						// true only on a successful 200 reply.
						if (AutoCommit && Submissions.Count > 0)
						{
							string requestUri = string.Format("{0}/quotas/commit/{1}/{2}/{3}", prefix, SurveyId, 0, InterviewId);

							RestRequest commitRequest = new RestRequest(requestUri, Method.POST);

							var response = restClient.Execute(commitRequest);

							Committed = response.IsSuccessful == true && response.StatusCode == HttpStatusCode.OK;
						}

					});

					self.Start();

					return self;
				}

			}

		}


		/// <summary>
		/// Supplies the responses, target URL, prefix, survey id and Log used throughout.
		/// </summary>
		QuotaClientUI UIParent;
		CancellationTokenSource CancelTokenSource = new CancellationTokenSource();

		private System.ComponentModel.IContainer components = null;
		private SplitContainer QuestionaireMissionsSplitter;
		private TableLayoutPanel MissionsLayout;
		private FlowLayoutPanel MissionSettingsLayout;
		private TextBox TotalPopulation;
		private TextBox ParallelInterviews;
		private TextBox MinLatency;
		private TextBox MaxLatency;
		private ObjectListView MissionsView;
		private Button GenerateBtn;
		private FlowLayoutPanel MissonControlLayout;
		private TableLayoutPanel QuestionaireLayout;
		private FlowLayoutPanel CommandOneLayout;
		private Button SendBtn;
		private TextBox InterviewId;
		private TextBox PanelId;
		private ObjectListView Questionaire;
		private Button StartMissionsBtn;
		private Button StopMissionsBtn;
		private CheckBox AutoCommitBtn;
		private CheckBox CommitBtn;

		public InterviewMocker(QuotaClientUI parent)
        {
			UIParent = parent;

			InitializeComponent();

			Questionaire.CellEditActivation = BrightIdeasSoftware.ObjectListView.CellEditActivateMode.SingleClick;
			Questionaire.FullRowSelect = true;
			Questionaire.CellEditUseWholeCell = true;
			Questionaire.CheckBoxes = true;
			Questionaire.CheckedAspectName = "Tagged";
			Questionaire.ShowGroups = true;

			// Column 0 is never shown. It serves only as the group key in BuildGroups, which
			// groups rows by question label and sorts them by question id and then response id.
			Questionaire.AllColumns = new List<OLVColumn>() { 
				new OLVColumn("Question", "QuestionLabel"),
				new OLVColumn("Response", "ResponseLabel"),
				new OLVColumn("QuestionId", "QuestionId"),
				new OLVColumn("ResponseId", "ResponseId")
			};

			foreach (var col in Questionaire.AllColumns) col.IsEditable = false;

			Questionaire.Columns.Add(Questionaire.AllColumns[1]);
			Questionaire.Columns.Add(Questionaire.AllColumns[2]);
			Questionaire.Columns.Add(Questionaire.AllColumns[3]);
			Questionaire.AllColumns[2].TextAlign = HorizontalAlignment.Right;
			Questionaire.AllColumns[2].MinimumWidth = 100;
			Questionaire.AllColumns[2].MaximumWidth = 100;
			Questionaire.AllColumns[3].TextAlign = HorizontalAlignment.Right;
			Questionaire.AllColumns[3].MinimumWidth = 100;
			Questionaire.AllColumns[3].MaximumWidth = 100;


			Questionaire.AddObjects(UIParent.Responses);
			
			Questionaire.BuildGroups(Questionaire.AllColumns[0], SortOrder.None, Questionaire.AllColumns[2], SortOrder.Ascending, Questionaire.AllColumns[3], SortOrder.Ascending);

			// The response column takes the width left over after the two fixed 100-pixel id
			// columns, minus 32 pixels.
			Questionaire.AllColumns[1].Width = Questionaire.Size.Width - Questionaire.AllColumns[2].Width - Questionaire.AllColumns[3].Width  - 32;

			MissionsView.AllColumns = new List<OLVColumn>() {
				new OLVColumn("# Interviews", "TotalInterviews"),
				new OLVColumn("Concurrency", "ConcurrentInterviews"),
				new OLVColumn("Min Latency", "MinLatency"),
				new OLVColumn("Max Latency", "MaxLatency"),
				new OLVColumn("Remaining", "RemainingWork"),
				new OLVColumn("Errors", "BrokenWork"),
				new OLVColumn("Granted", "GrantedWork"),
				new OLVColumn("Rejected", "RejectedWork"),
				new OLVColumn("Finished", "Terminated")
			};

			MissionsView.ShowGroups = false;
			MissionsView.CheckBoxes = false;

			MissionsView.Columns.AddRange(MissionsView.AllColumns.ToArray());

			MissionsView.Objects = new List<Mission>();

			PanelId.Text = "0";
			// The id lies in 5000–99999.
			InterviewId.Text = new Random((int)DateTime.Now.Ticks).Next(5000, 100000).ToString();
		}

		/// <summary>
		/// Runs synchronously on the UI thread. It returns true only for a successful 200 reply
		/// whose body has Granted set. The log shows the body on success and RestSharp's
		/// ErrorMessage otherwise.
		/// </summary>
		private bool PostOutcome(int panelId, int interviewId, int questionId, int responseId)
		{
			RestClient restClient = new RestClient(UIParent.TargetUrl);

			string requestUri = string.Format("{0}/CheckQuota/{1}/{2}/{3}/{4}/{5}", UIParent.TargetEndPointPrefix, UIParent.SelectedSurveyId, panelId, interviewId, questionId, responseId);

			RestRequest checkQuotaRequest = new RestRequest(requestUri, Method.GET);

			restClient.ConfigureWebRequest(r => r.KeepAlive = false);

			var response = restClient.Execute(checkQuotaRequest);

			string log = response.ErrorMessage;

			bool granted = false;
			if (response.IsSuccessful && response.StatusCode == HttpStatusCode.OK)
			{
				var clientResponse = JsonConvert.DeserializeObject<InterviewQuotaChecked>(response.Content);

				granted = clientResponse.Granted;
				log = response.Content;
			}

			UIParent.Log(string.Format("Request {0} {1}{2}, state: {3}, HTTP status: {4} [{5}]",
				checkQuotaRequest.Method, restClient.BaseUrl, checkQuotaRequest.Resource, response.IsSuccessful, response.StatusCode, log));

			return granted;
		}

		private void SendBtn_Click(object sender, EventArgs e)
		{
			if (Questionaire.CheckedObjects == null) return;

			int panelId; int interviewId;
			bool succeeded = true;

			PanelId.Enabled = false;
			InterviewId.Enabled = false;

			// If either id fails to parse, nothing is sent and the commit is skipped.
			if ( int.TryParse(PanelId.Text, out panelId) == false || int.TryParse(InterviewId.Text, out interviewId) == false)
			{
				MessageBox.Show("Invalid integer");
				succeeded = false;
			}
			else
			{
				// Rows are sent in group order. The break leaves the current group after a
				// refusal, and TakeWhile then stops any later group.
				foreach (var group in Questionaire.OLVGroups.TakeWhile(g => succeeded))
					foreach (var item in group.Items.Where(x => ((QuotaClientUI.SurveyStruct)x.RowObject).Tagged == true))
					{
						// A checked row with no ResponseId throws here.
						succeeded &= PostOutcome(panelId, interviewId, ((QuotaClientUI.SurveyStruct)item.RowObject).QuestionId, ((QuotaClientUI.SurveyStruct)item.RowObject).ResponseId.Value);

						if (succeeded == false) break;
					}
			}

			// When no row is checked, succeeded stays true, so the commit is still posted.
			if (succeeded == true && CommitBtn.Checked == true)
			{
				RestClient restClient = new RestClient(UIParent.TargetUrl);

				string requestUri = string.Format("{0}/quotas/commit/{1}/{2}/{3}", UIParent.TargetEndPointPrefix, UIParent.SelectedSurveyId, panelId, InterviewId.Text);

				RestRequest commitRequest = new RestRequest(requestUri, Method.POST);

				var response = restClient.Execute(commitRequest);

				UIParent.Log(String.Format("Request {0} {1}{2}, state: {3}, HTTP status: {4} [{5}]",
					commitRequest.Method, restClient.BaseUrl, commitRequest.Resource, response.IsSuccessful, response.StatusCode, response.ErrorMessage));
			}

			PanelId.Enabled = true;
			InterviewId.Enabled = true;
		}

		/// <summary>
		/// int.Parse throws on non-integer text. All interviews are built up front from the
		/// parent's current responses and survey id.
		/// </summary>
		private void GenerateBtn_Click(object sender, EventArgs e)
		{
			MissionsView.AddObject(new Mission(UIParent.Responses, UIParent.SelectedSurveyId,
										int.Parse(TotalPopulation.Text), int.Parse(ParallelInterviews.Text),
										int.Parse(MinLatency.Text), int.Parse(MaxLatency.Text), AutoCommitBtn.Checked));
			MissionsView.AutoResizeColumns();
		}

		/// <summary>
		/// Run returns at its first await, so the click handler returns while interviews go on in
		/// the background. The row is refreshed after each batch.
		/// </summary>
		private void StartMissionsBtn_Click(object sender, EventArgs e)
		{
			foreach (var mission in MissionsView.SelectedObjects)
			{
				Mission m = mission as Mission;

				if (m.Running == false && m.Terminated == false)
					m.Run(UIParent.TargetUrl, UIParent.TargetEndPointPrefix, () => MissionsView.UpdateObject(m));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.QuestionaireMissionsSplitter = new System.Windows.Forms.SplitContainer();
			this.QuestionaireLayout = new System.Windows.Forms.TableLayoutPanel();
			this.CommandOneLayout = new System.Windows.Forms.FlowLayoutPanel();
			this.SendBtn = new System.Windows.Forms.Button();
			this.InterviewId = new System.Windows.Forms.TextBox();
			this.PanelId = new System.Windows.Forms.TextBox();
			this.Questionaire = new BrightIdeasSoftware.ObjectListView();
			this.MissionsLayout = new System.Windows.Forms.TableLayoutPanel();
			this.MissionSettingsLayout = new System.Windows.Forms.FlowLayoutPanel();
			this.GenerateBtn = new System.Windows.Forms.Button();
			this.MaxLatency = new System.Windows.Forms.TextBox();
			this.MinLatency = new System.Windows.Forms.TextBox();
			this.ParallelInterviews = new System.Windows.Forms.TextBox();
			this.TotalPopulation = new System.Windows.Forms.TextBox();
			this.MissionsView = new BrightIdeasSoftware.ObjectListView();
			this.MissonControlLayout = new System.Windows.Forms.FlowLayoutPanel();
			this.StartMissionsBtn = new System.Windows.Forms.Button();
			this.StopMissionsBtn = new System.Windows.Forms.Button();
			this.AutoCommitBtn = new System.Windows.Forms.CheckBox();
			this.CommitBtn = new System.Windows.Forms.CheckBox();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.QuestionaireMissionsSplitter)).BeginInit();
			this.QuestionaireMissionsSplitter.Panel1.SuspendLayout();
			this.QuestionaireMissionsSplitter.Panel2.SuspendLayout();
			this.QuestionaireMissionsSplitter.SuspendLayout();
			this.QuestionaireLayout.SuspendLayout();
			this.CommandOneLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Questionaire)).BeginInit();
			this.MissionsLayout.SuspendLayout();
			this.MissionSettingsLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MissionsView)).BeginInit();
			this.MissonControlLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// label3
			// 
			label3.Anchor = System.Windows.Forms.AnchorStyles.None;
			label3.AutoSize = true;
			label3.Font = new System.Drawing.Font("Segoe UI", 9F);
			label3.ForeColor = System.Drawing.Color.MidnightBlue;
			label3.Location = new System.Drawing.Point(4, 6);
			label3.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(78, 15);
			label3.TabIndex = 5;
			label3.Text = "# Population:";
			// 
			// label4
			// 
			label4.Anchor = System.Windows.Forms.AnchorStyles.None;
			label4.AutoSize = true;
			label4.Font = new System.Drawing.Font("Segoe UI", 9F);
			label4.ForeColor = System.Drawing.Color.MidnightBlue;
			label4.Location = new System.Drawing.Point(139, 6);
			label4.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(76, 15);
			label4.TabIndex = 6;
			label4.Text = "// Interviews:";
			// 
			// label5
			// 
			label5.Anchor = System.Windows.Forms.AnchorStyles.None;
			label5.AutoSize = true;
			label5.Font = new System.Drawing.Font("Segoe UI", 9F);
			label5.ForeColor = System.Drawing.Color.MidnightBlue;
			label5.Location = new System.Drawing.Point(275, 6);
			label5.Margin = new System.Windows.Forms.Padding(16, 0, 0, 0);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(75, 15);
			label5.TabIndex = 7;
			label5.Text = "Min Latency:";
			// 
			// label6
			// 
			label6.Anchor = System.Windows.Forms.AnchorStyles.None;
			label6.AutoSize = true;
			label6.Font = new System.Drawing.Font("Segoe UI", 9F);
			label6.ForeColor = System.Drawing.Color.MidnightBlue;
			label6.Location = new System.Drawing.Point(400, 6);
			label6.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(77, 15);
			label6.TabIndex = 8;
			label6.Text = "Max Latency:";
			// 
			// label2
			// 
			label2.Anchor = System.Windows.Forms.AnchorStyles.None;
			label2.AutoSize = true;
			label2.Font = new System.Drawing.Font("Segoe UI", 9F);
			label2.ForeColor = System.Drawing.Color.MidnightBlue;
			label2.Location = new System.Drawing.Point(342, 6);
			label2.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(68, 15);
			label2.TabIndex = 4;
			label2.Text = "InterviewId:";
			// 
			// label1
			// 
			label1.Anchor = System.Windows.Forms.AnchorStyles.None;
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font("Segoe UI", 9F);
			label1.ForeColor = System.Drawing.Color.MidnightBlue;
			label1.Location = new System.Drawing.Point(240, 6);
			label1.Margin = new System.Windows.Forms.Padding(6, 0, 0, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(49, 15);
			label1.TabIndex = 3;
			label1.Text = "PanelId:";
			// 
			// QuestionaireMissionsSplitter
			// 
			this.QuestionaireMissionsSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.QuestionaireMissionsSplitter.Location = new System.Drawing.Point(0, 0);
			this.QuestionaireMissionsSplitter.Margin = new System.Windows.Forms.Padding(0);
			this.QuestionaireMissionsSplitter.Name = "QuestionaireMissionsSplitter";
			this.QuestionaireMissionsSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.QuestionaireMissionsSplitter.Panel1.Controls.Add(this.QuestionaireLayout);
			this.QuestionaireMissionsSplitter.Panel2.Controls.Add(this.MissionsLayout);
			this.QuestionaireMissionsSplitter.Size = new System.Drawing.Size(667, 652);
			this.QuestionaireMissionsSplitter.SplitterDistance = 450;
			this.QuestionaireMissionsSplitter.TabIndex = 2;
			// 
			// QuestionaireLayout
			// 
			this.QuestionaireLayout.ColumnCount = 1;
			this.QuestionaireLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.QuestionaireLayout.Controls.Add(this.CommandOneLayout, 0, 1);
			this.QuestionaireLayout.Controls.Add(this.Questionaire, 0, 0);
			this.QuestionaireLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.QuestionaireLayout.Location = new System.Drawing.Point(0, 0);
			this.QuestionaireLayout.Name = "QuestionaireLayout";
			this.QuestionaireLayout.RowCount = 2;
			this.QuestionaireLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.QuestionaireLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.QuestionaireLayout.Size = new System.Drawing.Size(667, 450);
			this.QuestionaireLayout.TabIndex = 2;
			// 
			// CommandOneLayout
			// 
			this.CommandOneLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.CommandOneLayout.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
			this.CommandOneLayout.Controls.Add(this.SendBtn);
			this.CommandOneLayout.Controls.Add(this.CommitBtn);
			this.CommandOneLayout.Controls.Add(this.InterviewId);
			this.CommandOneLayout.Controls.Add(label2);
			this.CommandOneLayout.Controls.Add(this.PanelId);
			this.CommandOneLayout.Controls.Add(label1);
			this.CommandOneLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CommandOneLayout.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.CommandOneLayout.Location = new System.Drawing.Point(0, 422);
			this.CommandOneLayout.Margin = new System.Windows.Forms.Padding(0);
			this.CommandOneLayout.Name = "CommandOneLayout";
			this.CommandOneLayout.Size = new System.Drawing.Size(667, 28);
			this.CommandOneLayout.TabIndex = 6;
			// 
			// SendBtn
			// 
			this.SendBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.SendBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.SendBtn.ForeColor = System.Drawing.Color.MidnightBlue;
			this.SendBtn.Location = new System.Drawing.Point(590, 3);
			this.SendBtn.Name = "SendBtn";
			this.SendBtn.Size = new System.Drawing.Size(74, 22);
			this.SendBtn.TabIndex = 3;
			this.SendBtn.Text = "Post";
			this.SendBtn.UseVisualStyleBackColor = true;
			this.SendBtn.Click += new System.EventHandler(this.SendBtn_Click);
			// 
			// InterviewId
			// 
			this.InterviewId.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.InterviewId.BackColor = System.Drawing.Color.Bisque;
			this.InterviewId.Location = new System.Drawing.Point(413, 4);
			this.InterviewId.MaxLength = 12;
			this.InterviewId.Name = "InterviewId";
			this.InterviewId.Size = new System.Drawing.Size(105, 20);
			this.InterviewId.TabIndex = 2;
			this.InterviewId.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// PanelId
			// 
			this.PanelId.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.PanelId.BackColor = System.Drawing.Color.Bisque;
			this.PanelId.ForeColor = System.Drawing.SystemColors.WindowText;
			this.PanelId.Location = new System.Drawing.Point(292, 4);
			this.PanelId.MaxLength = 12;
			this.PanelId.Name = "PanelId";
			this.PanelId.Size = new System.Drawing.Size(41, 20);
			this.PanelId.TabIndex = 1;
			this.PanelId.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// Questionaire
			// 
			this.Questionaire.BackColor = System.Drawing.SystemColors.Info;
			this.Questionaire.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.Questionaire.CellEditUseWholeCell = false;
			this.Questionaire.CheckBoxes = true;
			this.Questionaire.Cursor = System.Windows.Forms.Cursors.Default;
			this.Questionaire.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Questionaire.ForeColor = System.Drawing.SystemColors.InfoText;
			this.Questionaire.FullRowSelect = true;
			this.Questionaire.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.Questionaire.HideSelection = false;
			this.Questionaire.Location = new System.Drawing.Point(0, 3);
			this.Questionaire.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.Questionaire.Name = "Questionaire";
			this.Questionaire.Size = new System.Drawing.Size(667, 416);
			this.Questionaire.TabIndex = 1;
			this.Questionaire.UseCompatibleStateImageBehavior = false;
			this.Questionaire.View = System.Windows.Forms.View.Details;
			// 
			// MissionsLayout
			// 
			this.MissionsLayout.BackColor = System.Drawing.Color.Transparent;
			this.MissionsLayout.ColumnCount = 1;
			this.MissionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.MissionsLayout.Controls.Add(this.MissionSettingsLayout, 0, 0);
			this.MissionsLayout.Controls.Add(this.MissionsView, 0, 2);
			this.MissionsLayout.Controls.Add(this.MissonControlLayout, 0, 1);
			this.MissionsLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MissionsLayout.Location = new System.Drawing.Point(0, 0);
			this.MissionsLayout.Name = "MissionsLayout";
			this.MissionsLayout.RowCount = 3;
			this.MissionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.MissionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this.MissionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.MissionsLayout.Size = new System.Drawing.Size(667, 198);
			this.MissionsLayout.TabIndex = 0;
			// 
			// MissionSettingsLayout
			// 
			this.MissionSettingsLayout.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
			this.MissionSettingsLayout.Controls.Add(this.GenerateBtn);
			this.MissionSettingsLayout.Controls.Add(this.AutoCommitBtn);
			this.MissionSettingsLayout.Controls.Add(this.MaxLatency);
			this.MissionSettingsLayout.Controls.Add(label6);
			this.MissionSettingsLayout.Controls.Add(this.MinLatency);
			this.MissionSettingsLayout.Controls.Add(label5);
			this.MissionSettingsLayout.Controls.Add(this.ParallelInterviews);
			this.MissionSettingsLayout.Controls.Add(label4);
			this.MissionSettingsLayout.Controls.Add(this.TotalPopulation);
			this.MissionSettingsLayout.Controls.Add(label3);
			this.MissionSettingsLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MissionSettingsLayout.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.MissionSettingsLayout.Location = new System.Drawing.Point(0, 0);
			this.MissionSettingsLayout.Margin = new System.Windows.Forms.Padding(0);
			this.MissionSettingsLayout.Name = "MissionSettingsLayout";
			this.MissionSettingsLayout.Size = new System.Drawing.Size(667, 28);
			this.MissionSettingsLayout.TabIndex = 3;
			// 
			// GenerateBtn
			// 
			this.GenerateBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.GenerateBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.GenerateBtn.ForeColor = System.Drawing.Color.MidnightBlue;
			this.GenerateBtn.Location = new System.Drawing.Point(590, 3);
			this.GenerateBtn.Name = "GenerateBtn";
			this.GenerateBtn.Size = new System.Drawing.Size(74, 22);
			this.GenerateBtn.TabIndex = 9;
			this.GenerateBtn.Text = "Generate";
			this.GenerateBtn.UseVisualStyleBackColor = true;
			this.GenerateBtn.Click += new System.EventHandler(this.GenerateBtn_Click);
			// 
			// MaxLatency
			// 
			this.MaxLatency.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.MaxLatency.BackColor = System.Drawing.Color.Bisque;
			this.MaxLatency.Location = new System.Drawing.Point(480, 4);
			this.MaxLatency.MaxLength = 12;
			this.MaxLatency.Name = "MaxLatency";
			this.MaxLatency.Size = new System.Drawing.Size(38, 20);
			this.MaxLatency.TabIndex = 7;
			this.MaxLatency.Text = "2000";
			this.MaxLatency.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// MinLatency
			// 
			this.MinLatency.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.MinLatency.BackColor = System.Drawing.Color.Bisque;
			this.MinLatency.Location = new System.Drawing.Point(353, 4);
			this.MinLatency.MaxLength = 12;
			this.MinLatency.Name = "MinLatency";
			this.MinLatency.Size = new System.Drawing.Size(38, 20);
			this.MinLatency.TabIndex = 6;
			this.MinLatency.Text = "2";
			this.MinLatency.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// ParallelInterviews
			// 
			this.ParallelInterviews.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.ParallelInterviews.BackColor = System.Drawing.Color.Bisque;
			this.ParallelInterviews.Location = new System.Drawing.Point(218, 4);
			this.ParallelInterviews.MaxLength = 12;
			this.ParallelInterviews.Name = "ParallelInterviews";
			this.ParallelInterviews.Size = new System.Drawing.Size(38, 20);
			this.ParallelInterviews.TabIndex = 5;
			this.ParallelInterviews.Text = "8";
			this.ParallelInterviews.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// TotalPopulation
			// 
			this.TotalPopulation.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.TotalPopulation.BackColor = System.Drawing.Color.Bisque;
			this.TotalPopulation.Location = new System.Drawing.Point(85, 4);
			this.TotalPopulation.MaxLength = 12;
			this.TotalPopulation.Name = "TotalPopulation";
			this.TotalPopulation.Size = new System.Drawing.Size(45, 20);
			this.TotalPopulation.TabIndex = 4;
			this.TotalPopulation.Text = "100";
			this.TotalPopulation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// MissionsView
			// 
			this.MissionsView.BackColor = System.Drawing.SystemColors.Info;
			this.MissionsView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.MissionsView.CellEditUseWholeCell = false;
			this.MissionsView.CheckBoxes = true;
			this.MissionsView.Cursor = System.Windows.Forms.Cursors.Default;
			this.MissionsView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MissionsView.ForeColor = System.Drawing.SystemColors.InfoText;
			this.MissionsView.FullRowSelect = true;
			this.MissionsView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.MissionsView.HideSelection = false;
			this.MissionsView.Location = new System.Drawing.Point(0, 59);
			this.MissionsView.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.MissionsView.Name = "MissionsView";
			this.MissionsView.Size = new System.Drawing.Size(667, 139);
			this.MissionsView.TabIndex = 5;
			this.MissionsView.UseCompatibleStateImageBehavior = false;
			this.MissionsView.View = System.Windows.Forms.View.Details;
			// 
			// MissonControlLayout
			// 
			this.MissonControlLayout.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
			this.MissonControlLayout.Controls.Add(this.StartMissionsBtn);
			this.MissonControlLayout.Controls.Add(this.StopMissionsBtn);
			this.MissonControlLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MissonControlLayout.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.MissonControlLayout.Location = new System.Drawing.Point(0, 28);
			this.MissonControlLayout.Margin = new System.Windows.Forms.Padding(0);
			this.MissonControlLayout.Name = "MissonControlLayout";
			this.MissonControlLayout.Size = new System.Drawing.Size(667, 28);
			this.MissonControlLayout.TabIndex = 6;
			// 
			// StartMissionsBtn
			// 
			this.StartMissionsBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.StartMissionsBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.StartMissionsBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.StartMissionsBtn.ForeColor = System.Drawing.Color.MidnightBlue;
			this.StartMissionsBtn.Location = new System.Drawing.Point(590, 3);
			this.StartMissionsBtn.Name = "StartMissionsBtn";
			this.StartMissionsBtn.Size = new System.Drawing.Size(74, 22);
			this.StartMissionsBtn.TabIndex = 10;
			this.StartMissionsBtn.Text = "Start";
			this.StartMissionsBtn.UseVisualStyleBackColor = true;
			this.StartMissionsBtn.Click += new System.EventHandler(this.StartMissionsBtn_Click);
			// 
			// StopMissionsBtn
			// 
			this.StopMissionsBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.StopMissionsBtn.Enabled = false;
			this.StopMissionsBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.StopMissionsBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.StopMissionsBtn.ForeColor = System.Drawing.Color.MidnightBlue;
			this.StopMissionsBtn.Location = new System.Drawing.Point(510, 3);
			this.StopMissionsBtn.Name = "StopMissionsBtn";
			this.StopMissionsBtn.Size = new System.Drawing.Size(74, 22);
			this.StopMissionsBtn.TabIndex = 11;
			this.StopMissionsBtn.Text = "Stop";
			this.StopMissionsBtn.UseVisualStyleBackColor = true;
			// 
			// AutoCommitBtn
			// 
			this.AutoCommitBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.AutoCommitBtn.AutoSize = true;
			this.AutoCommitBtn.Checked = true;
			this.AutoCommitBtn.CheckState = System.Windows.Forms.CheckState.Checked;
			this.AutoCommitBtn.ForeColor = System.Drawing.Color.MidnightBlue;
			this.AutoCommitBtn.Location = new System.Drawing.Point(524, 7);
			this.AutoCommitBtn.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.AutoCommitBtn.Name = "AutoCommitBtn";
			this.AutoCommitBtn.Size = new System.Drawing.Size(60, 17);
			this.AutoCommitBtn.TabIndex = 8;
			this.AutoCommitBtn.Text = "Commit";
			this.AutoCommitBtn.UseVisualStyleBackColor = true;
			// 
			// CommitBtn
			// 
			this.CommitBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.CommitBtn.AutoSize = true;
			this.CommitBtn.Checked = true;
			this.CommitBtn.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CommitBtn.ForeColor = System.Drawing.Color.MidnightBlue;
			this.CommitBtn.Location = new System.Drawing.Point(524, 7);
			this.CommitBtn.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.CommitBtn.Name = "CommitBtn";
			this.CommitBtn.Size = new System.Drawing.Size(60, 17);
			this.CommitBtn.TabIndex = 9;
			this.CommitBtn.Text = "Commit";
			this.CommitBtn.UseVisualStyleBackColor = true;
			// 
			// InterviewMocker
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(667, 652);
			this.ControlBox = false;
			this.Controls.Add(this.QuestionaireMissionsSplitter);
			this.DoubleBuffered = true;
			this.Name = "InterviewMocker";
			this.ShowInTaskbar = false;
			this.Text = "Interview Pad";
			this.QuestionaireMissionsSplitter.Panel1.ResumeLayout(false);
			this.QuestionaireMissionsSplitter.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.QuestionaireMissionsSplitter)).EndInit();
			this.QuestionaireMissionsSplitter.ResumeLayout(false);
			this.QuestionaireLayout.ResumeLayout(false);
			this.CommandOneLayout.ResumeLayout(false);
			this.CommandOneLayout.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Questionaire)).EndInit();
			this.MissionsLayout.ResumeLayout(false);
			this.MissionSettingsLayout.ResumeLayout(false);
			this.MissionSettingsLayout.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.MissionsView)).EndInit();
			this.MissonControlLayout.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The shape the CheckQuota JSON body is read into. Only Granted is used.
		/// </summary>
		private class InterviewQuotaChecked
		{
			public int QuotaToken;
			public int Status;
			public string GrantedUrl;
			public bool Granted;
			public bool OptimisticCount;
		}
	}
}
