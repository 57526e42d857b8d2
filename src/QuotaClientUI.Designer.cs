using System;
using System.Windows.Forms;
using BrightIdeasSoftware;

namespace QCUI
{
    partial class QuotaClientUI
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private StatusStrip MainStatusStrip;
        private ToolStripStatusLabel DebugInfo;
        private ToolStripStatusLabel DebugInfoDetail;
        private ToolStripProgressBar ProgressBar;
        private ToolStrip MainToolStrip;
        private SplitContainer MainVertSplitter;
        private ListView SurveyQuestionsView;
        private ToolStripComboBox ToolStripSurveysComboBox;
        private SplitContainer MainHorzSplitter;
        private ListView SurveyResponsesView;
        private ImageList SurveyIcons;
        private ColumnHeader ResponseId;
        private ColumnHeader ResponseLabel;
        private ImageList QuotaIcons;
        private TreeListView QuotaView;
        private ToolStripSeparator MainToolStripSep1;
        private ToolStripButton StoreCheckedBtn;
        private ToolStripButton ReloadSurveyListBtn;
        private ToolStripSeparator MainToolStripSep2;
        private ToolStripButton ShowLogBtn;
        private SplitContainer AppLogSplitter;
        private TextBox LogView;
        private ToolStripSeparator ToolStripInterviewSep;
        private ToolStripButton InterviewPadBtn;
        private ToolStripButton DeleteCheckedBtn;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuotaClientUI));
            this.MainStatusStrip = new System.Windows.Forms.StatusStrip();
            this.DebugInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.DebugInfoDetail = new System.Windows.Forms.ToolStripStatusLabel();
            this.ProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.MainToolStrip = new System.Windows.Forms.ToolStrip();
            this.ToolStripSurveysComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.ReloadSurveyListBtn = new System.Windows.Forms.ToolStripButton();
            this.MainToolStripSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.StoreCheckedBtn = new System.Windows.Forms.ToolStripButton();
            this.DeleteCheckedBtn = new System.Windows.Forms.ToolStripButton();
            this.MainToolStripSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.ShowLogBtn = new System.Windows.Forms.ToolStripButton();
            this.ToolStripInterviewSep = new System.Windows.Forms.ToolStripSeparator();
            this.InterviewPadBtn = new System.Windows.Forms.ToolStripButton();
            this.MainVertSplitter = new System.Windows.Forms.SplitContainer();
            this.MainHorzSplitter = new System.Windows.Forms.SplitContainer();
            this.SurveyQuestionsView = new System.Windows.Forms.ListView();
            this.SurveyIcons = new System.Windows.Forms.ImageList(this.components);
            this.SurveyResponsesView = new System.Windows.Forms.ListView();
            this.ResponseLabel = new System.Windows.Forms.ColumnHeader();
            this.ResponseId = new System.Windows.Forms.ColumnHeader();
            this.QuotaView = new BrightIdeasSoftware.TreeListView();
            this.QuotaIcons = new System.Windows.Forms.ImageList(this.components);
            this.AppLogSplitter = new System.Windows.Forms.SplitContainer();
            this.LogView = new System.Windows.Forms.TextBox();
            this.MainStatusStrip.SuspendLayout();
            this.MainToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainVertSplitter)).BeginInit();
            this.MainVertSplitter.Panel1.SuspendLayout();
            this.MainVertSplitter.Panel2.SuspendLayout();
            this.MainVertSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainHorzSplitter)).BeginInit();
            this.MainHorzSplitter.Panel1.SuspendLayout();
            this.MainHorzSplitter.Panel2.SuspendLayout();
            this.MainHorzSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.QuotaView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AppLogSplitter)).BeginInit();
            this.AppLogSplitter.Panel1.SuspendLayout();
            this.AppLogSplitter.Panel2.SuspendLayout();
            this.AppLogSplitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainStatusStrip
            // 
            this.MainStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DebugInfo,
            this.DebugInfoDetail,
            this.ProgressBar});
            this.MainStatusStrip.Location = new System.Drawing.Point(0, 587);
            this.MainStatusStrip.Name = "MainStatusStrip";
            this.MainStatusStrip.ShowItemToolTips = true;
            this.MainStatusStrip.Size = new System.Drawing.Size(1064, 22);
            this.MainStatusStrip.TabIndex = 0;
            this.MainStatusStrip.Text = "Host";
            // 
            // DebugInfo
            // 
            this.DebugInfo.AutoSize = false;
            this.DebugInfo.AutoToolTip = true;
            this.DebugInfo.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.DebugInfo.Margin = new System.Windows.Forms.Padding(0, 3, 1, 2);
            this.DebugInfo.Name = "DebugInfo";
            this.DebugInfo.Size = new System.Drawing.Size(200, 17);
            this.DebugInfo.Text = "Debug Info";
            this.DebugInfo.ToolTipText = "Debug Info";
            // 
            // DebugInfoDetail
            // 
            this.DebugInfoDetail.AutoSize = false;
            this.DebugInfoDetail.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.DebugInfoDetail.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.DebugInfoDetail.DoubleClickEnabled = true;
            this.DebugInfoDetail.Margin = new System.Windows.Forms.Padding(0, 3, 1, 2);
            this.DebugInfoDetail.Name = "DebugInfoDetail";
            this.DebugInfoDetail.Size = new System.Drawing.Size(300, 17);
            this.DebugInfoDetail.Text = "Debug Info Detail";
            this.DebugInfoDetail.ToolTipText = "Double click to copy to clipboard";
            this.DebugInfoDetail.DoubleClick += new System.EventHandler(this.DebugInfoDetail_DoubleClick);
            // 
            // ProgressBar
            // 
            this.ProgressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ProgressBar.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.ProgressBar.CausesValidation = false;
            this.ProgressBar.ForeColor = System.Drawing.SystemColors.Info;
            this.ProgressBar.Margin = new System.Windows.Forms.Padding(0, 3, 1, 2);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(400, 17);
            // 
            // MainToolStrip
            // 
            this.MainToolStrip.AutoSize = false;
            this.MainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripSurveysComboBox,
            this.ReloadSurveyListBtn,
            this.MainToolStripSep1,
            this.StoreCheckedBtn,
            this.DeleteCheckedBtn,
            this.MainToolStripSep2,
            this.ShowLogBtn,
            this.ToolStripInterviewSep,
            this.InterviewPadBtn});
            this.MainToolStrip.Location = new System.Drawing.Point(0, 0);
            this.MainToolStrip.Name = "MainToolStrip";
            this.MainToolStrip.Size = new System.Drawing.Size(1064, 36);
            this.MainToolStrip.TabIndex = 1;
            this.MainToolStrip.Text = "toolStrip2";
            // 
            // ToolStripSurveysComboBox
            // 
            this.ToolStripSurveysComboBox.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.ToolStripSurveysComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ToolStripSurveysComboBox.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.ToolStripSurveysComboBox.IntegralHeight = false;
            this.ToolStripSurveysComboBox.Name = "ToolStripSurveysComboBox";
            this.ToolStripSurveysComboBox.Size = new System.Drawing.Size(420, 36);
            this.ToolStripSurveysComboBox.Sorted = true;
            this.ToolStripSurveysComboBox.SelectedIndexChanged += new System.EventHandler(this.SurveySelected);
            // 
            // ReloadSurveyListBtn
            // 
            this.ReloadSurveyListBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ReloadSurveyListBtn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ReloadSurveyListBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ReloadSurveyListBtn.Name = "ReloadSurveyListBtn";
            this.ReloadSurveyListBtn.Size = new System.Drawing.Size(47, 33);
            this.ReloadSurveyListBtn.Text = "Reload";
            this.ReloadSurveyListBtn.Click += new System.EventHandler(this.ReloadSurveyList_Click);
            // 
            // MainToolStripSep1
            // 
            this.MainToolStripSep1.Name = "MainToolStripSep1";
            this.MainToolStripSep1.Size = new System.Drawing.Size(6, 36);
            // 
            // StoreCheckedBtn
            // 
            this.StoreCheckedBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.StoreCheckedBtn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.StoreCheckedBtn.Image = ((System.Drawing.Image)(resources.GetObject("StoreCheckedBtn.Image")));
            this.StoreCheckedBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.StoreCheckedBtn.Name = "StoreCheckedBtn";
            this.StoreCheckedBtn.Size = new System.Drawing.Size(87, 33);
            this.StoreCheckedBtn.Text = "Store Checked";
            this.StoreCheckedBtn.ToolTipText = "Store Checked";
            this.StoreCheckedBtn.Click += new System.EventHandler(this.StoreChanges_Click);
            // 
            // DeleteCheckedBtn
            // 
            this.DeleteCheckedBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.DeleteCheckedBtn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.DeleteCheckedBtn.Image = ((System.Drawing.Image)(resources.GetObject("DeleteCheckedBtn.Image")));
            this.DeleteCheckedBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DeleteCheckedBtn.Name = "DeleteCheckedBtn";
            this.DeleteCheckedBtn.Size = new System.Drawing.Size(93, 33);
            this.DeleteCheckedBtn.Text = "Delete Checked";
            this.DeleteCheckedBtn.Click += new System.EventHandler(this.DeleteCheckedBtn_Click);
            // 
            // MainToolStripSep2
            // 
            this.MainToolStripSep2.Name = "MainToolStripSep2";
            this.MainToolStripSep2.Size = new System.Drawing.Size(6, 36);
            // 
            // ShowLogBtn
            // 
            this.ShowLogBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ShowLogBtn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ShowLogBtn.Image = ((System.Drawing.Image)(resources.GetObject("ShowLogBtn.Image")));
            this.ShowLogBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ShowLogBtn.Name = "ShowLogBtn";
            this.ShowLogBtn.Size = new System.Drawing.Size(89, 33);
            this.ShowLogBtn.Text = "Show Log (off)";
            this.ShowLogBtn.Click += new System.EventHandler(this.ShowLogBtn_Click);
            // 
            // ToolStripInterviewSep
            // 
            this.ToolStripInterviewSep.Name = "ToolStripInterviewSep";
            this.ToolStripInterviewSep.Size = new System.Drawing.Size(6, 36);
            // 
            // InterviewPadBtn
            // 
            this.InterviewPadBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.InterviewPadBtn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.InterviewPadBtn.Image = ((System.Drawing.Image)(resources.GetObject("InterviewPadBtn.Image")));
            this.InterviewPadBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.InterviewPadBtn.Name = "InterviewPadBtn";
            this.InterviewPadBtn.Size = new System.Drawing.Size(108, 33);
            this.InterviewPadBtn.Text = "Interview Pad (off)";
            this.InterviewPadBtn.Click += new System.EventHandler(this.InterviewPadBtn_Click);
            // 
            // MainVertSplitter
            // 
            this.MainVertSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainVertSplitter.Location = new System.Drawing.Point(0, 0);
            this.MainVertSplitter.Name = "MainVertSplitter";
            // 
            // MainVertSplitter.Panel1
            // 
            this.MainVertSplitter.Panel1.Controls.Add(this.MainHorzSplitter);
            // 
            // MainVertSplitter.Panel2
            // 
            this.MainVertSplitter.Panel2.Controls.Add(this.QuotaView);
            this.MainVertSplitter.Size = new System.Drawing.Size(1064, 551);
            this.MainVertSplitter.SplitterDistance = 330;
            this.MainVertSplitter.TabIndex = 2;
            // 
            // MainHorzSplitter
            // 
            this.MainHorzSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainHorzSplitter.Location = new System.Drawing.Point(0, 0);
            this.MainHorzSplitter.Name = "MainHorzSplitter";
            this.MainHorzSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // MainHorzSplitter.Panel1
            // 
            this.MainHorzSplitter.Panel1.Controls.Add(this.SurveyQuestionsView);
            // 
            // MainHorzSplitter.Panel2
            // 
            this.MainHorzSplitter.Panel2.Controls.Add(this.SurveyResponsesView);
            this.MainHorzSplitter.Size = new System.Drawing.Size(330, 551);
            this.MainHorzSplitter.SplitterDistance = 192;
            this.MainHorzSplitter.TabIndex = 2;
            // 
            // SurveyQuestionsView
            // 
            this.SurveyQuestionsView.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.SurveyQuestionsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SurveyQuestionsView.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
            this.SurveyQuestionsView.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.SurveyQuestionsView.HideSelection = false;
            this.SurveyQuestionsView.LargeImageList = this.SurveyIcons;
            this.SurveyQuestionsView.Location = new System.Drawing.Point(0, 0);
            this.SurveyQuestionsView.Name = "SurveyQuestionsView";
            this.SurveyQuestionsView.Size = new System.Drawing.Size(330, 192);
            this.SurveyQuestionsView.SmallImageList = this.SurveyIcons;
            this.SurveyQuestionsView.TabIndex = 1;
            this.SurveyQuestionsView.UseCompatibleStateImageBehavior = false;
            this.SurveyQuestionsView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.QuestionSelected);
            // 
            // SurveyIcons
            // 
            this.SurveyIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("SurveyIcons.ImageStream")));
            this.SurveyIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.SurveyIcons.Images.SetKeyName(0, "QuestionType.png");
            this.SurveyIcons.Images.SetKeyName(1, "ResponseType.png");
            // 
            // SurveyResponsesView
            // 
            this.SurveyResponsesView.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.SurveyResponsesView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ResponseLabel,
            this.ResponseId});
            this.SurveyResponsesView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SurveyResponsesView.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F);
            this.SurveyResponsesView.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.SurveyResponsesView.HideSelection = false;
            this.SurveyResponsesView.LargeImageList = this.SurveyIcons;
            this.SurveyResponsesView.Location = new System.Drawing.Point(0, 0);
            this.SurveyResponsesView.Name = "SurveyResponsesView";
            this.SurveyResponsesView.Size = new System.Drawing.Size(330, 355);
            this.SurveyResponsesView.SmallImageList = this.SurveyIcons;
            this.SurveyResponsesView.TabIndex = 2;
            this.SurveyResponsesView.UseCompatibleStateImageBehavior = false;
            this.SurveyResponsesView.View = System.Windows.Forms.View.SmallIcon;
            // 
            // ResponseLabel
            // 
            this.ResponseLabel.DisplayIndex = 1;
            this.ResponseLabel.Text = "Response Label";
            this.ResponseLabel.Width = 100;
            // 
            // ResponseId
            // 
            this.ResponseId.DisplayIndex = 0;
            this.ResponseId.Text = "Response Id";
            this.ResponseId.Width = 100;
            // 
            // QuotaView
            // 
            this.QuotaView.BackColor = System.Drawing.SystemColors.Info;
            this.QuotaView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.QuotaView.CellEditUseWholeCell = false;
            this.QuotaView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QuotaView.ForeColor = System.Drawing.SystemColors.InfoText;
            this.QuotaView.HideSelection = false;
            this.QuotaView.Location = new System.Drawing.Point(0, 0);
            this.QuotaView.Name = "QuotaView";
            this.QuotaView.ShowGroups = false;
            this.QuotaView.Size = new System.Drawing.Size(730, 551);
            this.QuotaView.SmallImageList = this.QuotaIcons;
            this.QuotaView.TabIndex = 0;
            this.QuotaView.UseCompatibleStateImageBehavior = false;
            this.QuotaView.View = System.Windows.Forms.View.Details;
            this.QuotaView.VirtualMode = true;
            // 
            // QuotaIcons
            // 
            this.QuotaIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("QuotaIcons.ImageStream")));
            this.QuotaIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.QuotaIcons.Images.SetKeyName(0, "QuotaCell.png");
            // 
            // AppLogSplitter
            // 
            this.AppLogSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AppLogSplitter.Location = new System.Drawing.Point(0, 36);
            this.AppLogSplitter.Name = "AppLogSplitter";
            this.AppLogSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // AppLogSplitter.Panel1
            // 
            this.AppLogSplitter.Panel1.Controls.Add(this.MainVertSplitter);
            this.AppLogSplitter.Panel1MinSize = 100;
            // 
            // AppLogSplitter.Panel2
            // 
            this.AppLogSplitter.Panel2.Controls.Add(this.LogView);
            this.AppLogSplitter.Panel2Collapsed = true;
            this.AppLogSplitter.Size = new System.Drawing.Size(1064, 551);
            this.AppLogSplitter.SplitterDistance = 400;
            this.AppLogSplitter.TabIndex = 3;
            // 
            // LogView
            // 
            this.LogView.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.LogView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.LogView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogView.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LogView.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.LogView.Location = new System.Drawing.Point(0, 0);
            this.LogView.Multiline = true;
            this.LogView.Name = "LogView";
            this.LogView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.LogView.Size = new System.Drawing.Size(150, 46);
            this.LogView.TabIndex = 0;
            // 
            // QuotaClientUI
            // 
            this.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.ClientSize = new System.Drawing.Size(1064, 609);
            this.Controls.Add(this.AppLogSplitter);
            this.Controls.Add(this.MainToolStrip);
            this.Controls.Add(this.MainStatusStrip);
            this.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "QuotaClientUI";
            this.Text = "Quota Service Client UI";
            this.TransparencyKey = System.Drawing.Color.Teal;
            this.MainStatusStrip.ResumeLayout(false);
            this.MainStatusStrip.PerformLayout();
            this.MainToolStrip.ResumeLayout(false);
            this.MainToolStrip.PerformLayout();
            this.MainVertSplitter.Panel1.ResumeLayout(false);
            this.MainVertSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainVertSplitter)).EndInit();
            this.MainVertSplitter.ResumeLayout(false);
            this.MainHorzSplitter.Panel1.ResumeLayout(false);
            this.MainHorzSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainHorzSplitter)).EndInit();
            this.MainHorzSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.QuotaView)).EndInit();
            this.AppLogSplitter.Panel1.ResumeLayout(false);
            this.AppLogSplitter.Panel2.ResumeLayout(false);
            this.AppLogSplitter.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AppLogSplitter)).EndInit();
            this.AppLogSplitter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
