// Replacement for the quota service that QuotaClientUI and InterviewMocker call: an HttpListener
// that serves the surveys of a data file and keeps the changes made through it in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QuotaServer
{
    public class QuotaService : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _prefix;
        private readonly List<Survey> _surveys;
        private readonly Dictionary<(int Survey, int Panel, int Interview), List<Quota>> _held = new Dictionary<(int, int, int), List<Quota>>();
        private readonly object _sync = new object();

        public QuotaService(string url, string prefix, string dataFile)
        {
            _listener.Prefixes.Add(url);
            _prefix = prefix.Trim('/');
            _surveys = JsonConvert.DeserializeObject<List<Survey>>(File.ReadAllText(dataFile));
            foreach (var survey in _surveys)
                foreach (var quota in survey.Quotas)
                {
                    var question = survey.Questions.First(x => x.Id == quota.Cell.QuestionId);
                    quota.Cell.QuestionLabel = question.Label;
                    quota.Cell.ResponseLabel = question.Responses.FirstOrDefault(x => x.Id == quota.Cell.ResponseId)?.Label;
                }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(_ => Serve(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            int status;
            object answer;
            lock (_sync)
                (status, answer) = path[0] == _prefix
                    ? Route(context.Request.HttpMethod, path.Skip(1).ToArray(), body)
                    : (404, null);
            context.Response.StatusCode = status;
            if (answer != null)
            {
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        private (int, object) Route(string method, string[] path, string body)
        {
            var ids = path.Select(x => int.TryParse(x, out var id) ? id : (int?)null).ToArray();
            var route = string.Join("/", path.Select((x, i) => ids[i].HasValue ? "#" : x));
            var survey = ids.Length > 1 && ids[1].HasValue ? _surveys.FirstOrDefault(x => x.Id == ids[1]) : null;
            switch ($"{method} {route}")
            {
                case "GET surveys/listed":
                    return (200, _surveys.Select(x => new { x.Id, x.GUID, x.Revision, x.Label, x.Active }));
                case "GET surveys/#/structure" when survey != null:
                    return (200, Structure(survey));
                case "GET surveys/#/quotas" when survey != null:
                    return (200, Children(survey, null));
                case "PUT quotas/#":
                    return Update(ids[1].Value, body);
                case "DELETE quotas/#":
                    return Delete(ids[1].Value);
                case "GET CheckQuota/#/#/#/#/#" when survey != null:
                    return (200, Check(survey, ids[2].Value, ids[3].Value, ids[4].Value, ids[5].Value));
                case "POST quotas/commit/#/#/#":
                case "POST quotas/rollback/#/#/#":
                    return (200, new { Released = Release(ids[2].Value, ids[3].Value, ids[4].Value, path[1] == "commit") });
                default:
                    return (404, null);
            }
        }

        private static IEnumerable<object> Structure(Survey survey) =>
            survey.Questions.SelectMany(q => new[] { new { SurveyId = survey.Id, QuestionId = q.Id, ResponseId = (int?)null, QuestionLabel = q.Label, ResponseLabel = (string)null } }
                .Concat(q.Responses.Select(r => new { SurveyId = survey.Id, QuestionId = q.Id, ResponseId = (int?)r.Id, QuestionLabel = q.Label, ResponseLabel = r.Label })));

        /// <summary>
        /// The quotas under a parent, keyed by token, each with its "Cell" and its own children.
        /// </summary>
        private static JObject Children(Survey survey, int? parentToken)
        {
            var children = new JObject();
            foreach (var quota in survey.Quotas.Where(x => x.Cell.QuotaParentToken == parentToken))
            {
                var node = Children(survey, quota.QuotaToken);
                node.AddFirst(new JProperty("Cell", JObject.FromObject(quota.Cell)));
                children.Add(quota.QuotaToken.ToString(), node);
            }
            return children;
        }

        /// <summary>
        /// The body is an object holding the parent token, policy and limits; anything else is a
        /// bad request.
        /// </summary>
        private (int, object) Update(int token, string body)
        {
            var quota = _surveys.SelectMany(x => x.Quotas).FirstOrDefault(x => x.QuotaToken == token);
            if (quota == null)
                return (404, null);
            if (!(JToken.Parse(body) is JObject update))
                return (400, null);
            quota.Cell.QuotaParentToken = (int?)update["QuotaParentToken"];
            quota.Cell.TargetPolicyId = (int)update["TargetPolicyId"];
            quota.Cell.TargetMinimum = (int?)update["TargetMinimum"];
            quota.Cell.TargetMaximum = (int?)update["TargetMaximum"];
            return (200, quota.Cell);
        }

        private (int, object) Delete(int token)
        {
            var survey = _surveys.FirstOrDefault(x => x.Quotas.Any(q => q.QuotaToken == token));
            if (survey == null)
                return (404, null);
            var doomed = new HashSet<int?> { token };
            while (survey.Quotas.RemoveAll(x => doomed.Contains(x.QuotaToken)) > 0)
                doomed.UnionWith(survey.Quotas.Where(x => doomed.Contains(x.Cell.QuotaParentToken)).Select(x => (int?)x.QuotaToken));
            return (204, null);
        }

        /// <summary>
        /// Granted while every quota cell of the question and response (a child cell only when the
        /// interview holds its parent) has completed plus running below its maximum; a grant
        /// raises their running counts and the panel's interview holds them until commit or rollback.
        /// </summary>
        private object Check(Survey survey, int panel, int interview, int question, int response)
        {
            var key = (survey.Id, panel, interview);
            var held = _held.TryGetValue(key, out var list) ? list : _held[key] = new List<Quota>();
            var cells = survey.Quotas.Where(x => x.Cell.QuestionId == question && x.Cell.ResponseId == response
                && (x.Cell.QuotaParentToken == null || held.Any(h => h.QuotaToken == x.Cell.QuotaParentToken))).ToList();
            var granted = cells.All(x => x.Cell.TargetMaximum == null || x.Cell.CompletedCount + x.Cell.RunningCount < x.Cell.TargetMaximum);
            if (granted)
            {
                cells.ForEach(x => x.Cell.RunningCount++);
                held.AddRange(cells);
            }
            return new
            {
                QuotaToken = cells.FirstOrDefault()?.QuotaToken ?? 0,
                Status = granted ? 200 : 403,
                GrantedUrl = granted ? $"/{_prefix}/quotas/commit/{survey.Id}/{panel}/{interview}" : null,
                Granted = granted,
                OptimisticCount = false
            };
        }

        /// <summary>
        /// Commit moves the panel's interview's held cells from running to completed; rollback moves them
        /// from running to incompleted. Returns how many cells were released.
        /// </summary>
        private int Release(int surveyId, int panel, int interview, bool commit)
        {
            if (!_held.TryGetValue((surveyId, panel, interview), out var held))
                return 0;
            _held.Remove((surveyId, panel, interview));
            foreach (var quota in held)
            {
                quota.Cell.RunningCount--;
                if (commit)
                    quota.Cell.CompletedCount++;
                else
                    quota.Cell.IncompletedCount++;
            }
            return held.Count;
        }

        private class Survey
        {
            public int Id;
            public string GUID;
            public JObject Revision;
            public string Label;
            public bool Active;
            public List<Question> Questions = new List<Question>();
            public List<Quota> Quotas = new List<Quota>();
        }

        private class Question
        {
            public int Id;
            public string Label;
            public List<Question> Responses = new List<Question>();
        }

        private class Quota
        {
            public int QuotaToken;
            public Cell Cell;
        }

        private class Cell
        {
            public int? QuotaParentToken;
            public int TargetPolicyId;
            public int QuestionId;
            public int? ResponseId;
            public int? TargetMinimum;
            public int? TargetMaximum;
            public int RunningCount;
            public int CompletedCount;
            public int IncompletedCount;
            public string QuestionLabel;
            public string ResponseLabel;
        }
    }
}
