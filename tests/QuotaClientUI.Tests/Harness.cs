using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Newtonsoft.Json.Linq;
using QCUI;
using QuotaServer;

namespace QuotaClientUI.Tests
{
    /// <summary>
    /// The real main window, shown under Xvfb, against the quota server replacement on the address
    /// that the client's settings name.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public const string Url = "http://127.0.0.1:5870/";
        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        public QuotaService Server;
        public readonly QCUI.QuotaClientUI Window;

        public Harness(bool serve = true)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            if (serve)
                StartServer();
            Window = new QCUI.QuotaClientUI();
            Window.Show();
            Pump();
        }

        public void StartServer()
        {
            Server = new QuotaService(Url, "api", System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "surveys.json"));
            Server.Start();
        }

        public T Get<T>(string name) => Get<T>(Window, name);

        public static T Get<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);

        /// <summary>
        /// Reads a dotted path of fields and properties, such as "Cell.TargetMaximum".
        /// </summary>
        public static object Member(object target, string path) =>
            path.Split('.').Aggregate(target, (o, name) =>
                (object)o.GetType().GetField(name)?.GetValue(o) ?? o.GetType().GetProperty(name)?.GetValue(o));

        public string Log => Get<TextBox>("LogView").Text;

        public TreeListView QuotaView => Get<TreeListView>("QuotaView");

        public void SelectSurvey(int id)
        {
            var combo = Get<ToolStripComboBox>("ToolStripSurveysComboBox");
            combo.SelectedItem = combo.Items.Cast<object>().First(x => x.ToString().StartsWith($"({id})"));
            Pump();
        }

        public OLVListItem Row(ObjectListView view, int token) =>
            view.Items.Cast<OLVListItem>().First(x => (int?)Member(x.RowObject, "QuotaToken") == token);

        /// <summary>
        /// Processes window messages until the condition holds; fails after ten seconds.
        /// </summary>
        public static void Pump(Func<bool> condition = null, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                if (condition == null && watch.ElapsedMilliseconds > 200)
                    return;
                if (watch.ElapsedMilliseconds > milliseconds)
                    throw new TimeoutException();
                Thread.Sleep(5);
            } while (condition == null || !condition());
        }

        /// <summary>
        /// Runs the action and returns the text of the message box it shows (closing it), or
        /// null when it shows none.
        /// </summary>
        public static string MessageBoxText(Action action)
        {
            string text = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name == "MessageBoxForm").ToList())
                {
                    text = Get<string>(box, "msgbox_text");
                    box.Close();
                }
            };
            timer.Start();
            action();
            timer.Dispose();
            return text;
        }

        /// <summary>
        /// The server's own cell of a quota, asked over HTTP; null when the quota is gone.
        /// </summary>
        public static JToken ServerCell(int survey, int token)
        {
            using (var client = new WebClient())
                return JObject.Parse(client.DownloadString($"{Url}api/surveys/{survey}/quotas"))
                    .Descendants().OfType<JProperty>().FirstOrDefault(x => x.Name == token.ToString())?.Value["Cell"];
        }

        public void Dispose()
        {
            Window.Close();
            Window.Dispose();
            Server?.Dispose();
            SynchronizationContext.SetSynchronizationContext(_context);
        }
    }
}
