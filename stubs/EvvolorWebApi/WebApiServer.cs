// The EVVOLOR Web API replacement: a small working stand-in for the CRM's HTTP server, written from
// the calls that CALDAVIO.Framework.EVVOLORFramework makes. The catalogue (users, products,
// processes, history and activity types, each table's fields) comes from the data file; every
// other record lives in memory, and every answer is computed from what is stored.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace EvvolorWebApi
{
    public sealed class WebApiServer : IDisposable
    {
        private static readonly string[] EntityTypes = { "Contact", "Company", "Group", "Opportunity" };
        private static readonly string[] EntityCollections = { "Contacts", "Companies", "Groups", "Opportunities" };
        private static readonly int AttachmentHistoryType = 101;

        private readonly HttpListener _listener = new HttpListener();
        private readonly object _sync = new object();
        private readonly JObject _data;
        private readonly Dictionary<string, List<JObject>> _records = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private bool _locked;

        public WebApiServer(string dataFile)
        {
            _data = Parse(File.ReadAllText(dataFile)) as JObject;
            foreach (var property in _data.Properties())
            {
                if (property.Value is JArray records)
                {
                    _records[property.Name] = records.Cast<JObject>().ToList();
                }
                else if (property.Value is JObject tables)
                {
                    // Tables of one kind, such as each table's fields: "Fields/Contact".
                    foreach (var table in tables.Properties())
                    {
                        _records[property.Name + "/" + table.Name] = ((JArray)table.Value).Cast<JObject>().ToList();
                    }
                }
            }

            foreach (var name in new[] { "contacts", "companies", "groups", "opportunities", "opportunityproducts", "histories", "activities" })
            {
                _records[name] = new List<JObject>();
            }
        }

        public void Start(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                try
                {
                    var context = _listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            string text;
            try
            {
                object result;
                lock (_sync)
                {
                    result = Route(context);
                }

                text = result == null ? "" : JsonConvert.SerializeObject(result);
                response.ContentType = "application/json";
            }
            catch (ApiException e)
            {
                response.StatusCode = e.Status;
                text = e.Message;
            }
            catch (Exception e)
            {
                response.StatusCode = 400;
                text = e.Message;
            }

            var bytes = Encoding.UTF8.GetBytes(text);
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private object Route(HttpListenerContext context)
        {
            var request = context.Request;
            var segments = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            var method = request.HttpMethod.ToUpperInvariant();
            var resource = segments.Length > 1 ? segments[1].ToLowerInvariant() : "";
            var id = segments.Length > 2 ? segments[2] : null;
            var sub = segments.Length > 3 ? segments[3] : null;
            var query = request.QueryString;

            if (resource == "auth")
            {
                return LogIn(request);
            }

            if (!_tokens.Contains(request.Headers["Token"] ?? ""))
            {
                throw new ApiException(401, "Invalid or missing token. Please log in.");
            }

            if (resource == "database")
            {
                _locked = sub == "lock";
                return null;
            }

            if (_locked)
            {
                throw new ApiException(503, "The database is locked for maintenance.");
            }

            switch (resource)
            {
                case "contacts":
                    if (method == "POST" && id == "get-contacts")
                    {
                        var ids = Body(request).Select(t => (string)t).ToList();
                        return List(context, Records("contacts").Where(c => ids.Contains(Value(c, "ID"), StringComparer.OrdinalIgnoreCase)));
                    }

                    if (method == "PATCH")
                    {
                        // The body is the record's field updates.
                        Merge(Find("contacts", id), new JObject { ["Fields"] = Body(request) });
                        return null;
                    }

                    break;

                case "companies":
                    if (method == "PUT")
                    {
                        var contactId = query["contactId"];
                        Link(Find("companies", id), "Contacts", contactId);
                        Link(Find("contacts", contactId), "Companies", id);
                        return null;
                    }

                    break;

                case "groups":
                    if (sub == "contacts")
                    {
                        var group = Find("groups", id);
                        if (method != "PUT")
                        {
                            return List(context, Records("contacts").Where(c => Linked(group, "Contacts").Contains(Value(c, "ID"), StringComparer.OrdinalIgnoreCase)));
                        }

                        foreach (var contactId in Body(request).Select(t => (string)t))
                        {
                            Link(Find("contacts", contactId), "Groups", id);
                            Link(group, "Contacts", contactId);
                        }

                        return null;
                    }

                    break;

                case "stages":
                    return List(context, Records("processes").SelectMany(p => p["Stages"] ?? new JArray()).Cast<JObject>());

                case "histories":
                    if (method == "GET" && id != null)
                    {
                        var collection = EntityCollection(query["mainEntityType"]);
                        return List(context, Records("histories").Where(h => Linked(h, collection).Contains(id, StringComparer.OrdinalIgnoreCase)));
                    }

                    break;

                case "attachments":
                    return Attach(request, id);

                case "activities":
                    if (id == "clear")
                    {
                        // Clearing marks the activity and records the given history, linked as the
                        // activity is.
                        var activity = Find("activities", sub);
                        activity["IsCleared"] = true;
                        var history = (JObject)Body(request);
                        history["LinkedEntities"] = activity["LinkedEntities"]?.DeepClone();
                        return Create("histories", history);
                    }

                    if (id == "regarding" || sub == "regarding")
                    {
                        var type = Records("activitytypes").FirstOrDefault(t => id == "regarding"
                            ? string.Equals(Value(t, "Name"), query["typeName"], StringComparison.OrdinalIgnoreCase)
                            : string.Equals(Value(t, "ActivityTypeGuid"), id, StringComparison.OrdinalIgnoreCase));
                        if (type == null) throw new ApiException(404, "No such activity type.");
                        return Records("activities").Where(a => Value(a, "ActivityTypeId") == Value(type, "ID"))
                            .Select(a => Value(a, "Subject")).Where(s => s != null).Distinct().ToList();
                    }

                    if (method == "GET" && id != null)
                    {
                        return new[] { Find("activities", id) };
                    }

                    break;

                case "tasklist":
                    return TaskList(context);

                case "activitytypes":
                    var includeInactive = bool.Parse(query["includeInactive"] ?? "false");
                    return List(context, Records("activitytypes").Where(t => includeInactive || (bool)t["IsActive"]));

                case "fields":
                    resource = "Fields/" + query["tableName"];
                    break;
            }

            return Crud(context, resource, method, id);
        }

        private object Crud(HttpListenerContext context, string resource, string method, string id)
        {
            if (method == "GET")
            {
                return id == null ? (object)List(context, Records(resource)) : Project(Find(resource, id), new List<string>());
            }

            if (method == "POST" && id == null)
            {
                return Create(resource, (JObject)Body(context.Request));
            }

            var record = Find(resource, id);
            if (method == "DELETE")
            {
                Records(resource).Remove(record);
            }
            else
            {
                Merge(record, Body(context.Request));
            }

            return null;
        }

        private AuthorizationAnswer LogIn(HttpListenerRequest request)
        {
            var user = Records("users").FirstOrDefault(u =>
                string.Equals(Value(u, "UserLogOn"), request.Headers["Username"], StringComparison.OrdinalIgnoreCase) &&
                Value(u, "Password") == request.Headers["Password"]);
            if (user == null || !string.Equals(Value(_data, "Database"), request.Headers["Database"], StringComparison.OrdinalIgnoreCase))
            {
                throw new ApiException(401, "Invalid database, user name or password.");
            }

            var token = Guid.NewGuid().ToString("N");
            _tokens.Add(token);
            return new AuthorizationAnswer
            {
                Token = token,
                TokenExpiryTime = DateTimeOffset.Now.AddMinutes(60),
                CurrentUserId = Value(user, "ID")
            };
        }

        private Guid Attach(HttpListenerRequest request, string recordId)
        {
            var collection = EntityCollection(request.QueryString["recordType"]);
            var record = Find(collection, recordId);

            // The form's single part holds the file.
            var latin1 = Encoding.GetEncoding(28591);
            var body = latin1.GetString(ReadBody(request));
            var boundary = "--" + Regex.Match(request.ContentType, "boundary=\"?([^\";]+)").Groups[1].Value;
            var headersStart = body.IndexOf(boundary, StringComparison.Ordinal) + boundary.Length;
            var contentStart = body.IndexOf("\r\n\r\n", headersStart, StringComparison.Ordinal) + 4;
            var contentEnd = body.IndexOf("\r\n" + boundary, contentStart, StringComparison.Ordinal);
            if (headersStart < boundary.Length || contentStart < 4 || contentEnd < 0)
            {
                throw new ApiException(400, "The request holds no file.");
            }

            var fileName = Regex.Match(body.Substring(headersStart, contentStart - headersStart), "filename=\"?([^\";\r\n]+)").Groups[1].Value;
            var file = latin1.GetBytes(body.Substring(contentStart, contentEnd - contentStart));

            var historyType = Records("historytypes").FirstOrDefault(t => Value(t, "HistoryTypeId") == AttachmentHistoryType.ToString());
            var history = new JObject
            {
                ["HistoryTypeID"] = AttachmentHistoryType,
                ["HistoryType"] = historyType?.DeepClone(),
                ["Regarding"] = fileName,
                ["Attachment"] = new JObject
                {
                    ["FileName"] = fileName,
                    ["DisplayName"] = fileName,
                    ["FileExtension"] = Path.GetExtension(fileName),
                    ["FileSize"] = file.Length,
                    ["Personal"] = bool.Parse(request.QueryString["personal"] ?? "false")
                },
                ["LinkedEntities"] = new JObject { [collection] = new JArray(Value(record, "ID")) }
            };
            var historyId = Create("histories", history);
            _files[historyId.ToString()] = file;
            return historyId;
        }

        private object TaskList(HttpListenerContext context)
        {
            var parameter = Body(context.Request);
            var userIds = (parameter["UserIds"] ?? new JArray()).Select(t => (string)t).ToList();
            var start = Date(parameter["StartRange"]) ?? DateTimeOffset.MinValue;
            var end = Date(parameter["EndRange"]) ?? DateTimeOffset.MaxValue;
            var includeCleared = (bool?)parameter["IncludeCleared"] ?? false;

            return List(context, Records("activities").Where(a =>
                userIds.Contains(Value(a, "ScheduledForID"), StringComparer.OrdinalIgnoreCase) &&
                (includeCleared || !((bool?)a["IsCleared"] ?? false)) &&
                Date(a["StartTime"]) >= start && Date(a["StartTime"]) <= end));
        }

        /// <summary>
        /// Answers a list after the request's Filter ("Field = 'value'"), Sort, SortDesc and
        /// SelectField headers, with the number of matching records in X-Query-Total.
        /// </summary>
        private List<JObject> List(HttpListenerContext context, IEnumerable<JObject> records)
        {
            var headers = context.Request.Headers;
            var filter = headers["Filter"];
            if (!string.IsNullOrEmpty(filter))
            {
                var match = Regex.Match(filter, @"^\s*(\w+)\s*=\s*'(.*)'\s*$");
                if (!match.Success) throw new ApiException(400, "Unsupported filter: " + filter);
                records = records.Where(r => string.Equals(Value(r, match.Groups[1].Value), match.Groups[2].Value, StringComparison.OrdinalIgnoreCase));
            }

            var comparer = Comparer<JToken>.Create((a, b) => (a as JValue ?? JValue.CreateNull()).CompareTo(b as JValue ?? JValue.CreateNull()));
            if (!string.IsNullOrEmpty(headers["Sort"])) records = records.OrderBy(r => Field(r, headers["Sort"]), comparer);
            if (!string.IsNullOrEmpty(headers["SortDesc"])) records = records.OrderByDescending(r => Field(r, headers["SortDesc"]), comparer);

            var selected = (headers["SelectField"] ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
            var list = records.Select(r => Project(r, selected)).ToList();
            context.Response.AddHeader("X-Query-Total", list.Count.ToString());
            return list;
        }

        /// <summary>
        /// A copy of the record without passwords and, when fields are selected, with its id and
        /// those fields only.
        /// </summary>
        private static JObject Project(JObject record, List<string> selected)
        {
            var copy = (JObject)record.DeepClone();
            copy.Remove("Password");
            if (selected.Count == 0) return copy;

            Func<JProperty, bool> unselected = p => !selected.Contains(p.Name, StringComparer.OrdinalIgnoreCase);
            foreach (var property in copy.Properties().Where(p => unselected(p) && p.Name != "Fields" && !p.Name.Equals("ID", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                property.Remove();
            }

            foreach (var property in ((copy["Fields"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>()).Where(unselected).ToList())
            {
                property.Remove();
            }

            return copy;
        }

        private Guid Create(string resource, JObject record)
        {
            var id = Guid.NewGuid();
            var idName = IdName(resource);
            record.Property(idName, StringComparison.OrdinalIgnoreCase)?.Remove();
            record[idName] = id.ToString();
            Records(resource).Add(record);
            return id;
        }

        private List<JObject> Records(string resource)
        {
            if (!_records.TryGetValue(resource, out var records))
            {
                throw new ApiException(404, "No such resource: " + resource);
            }

            return records;
        }

        private JObject Find(string resource, string id)
        {
            var record = Records(resource).FirstOrDefault(r => string.Equals(Value(r, IdName(resource)), id, StringComparison.OrdinalIgnoreCase));
            if (record == null)
            {
                throw new ApiException(404, "No record " + id + " in " + resource + ".");
            }

            return record;
        }

        private static string IdName(string resource)
        {
            switch (resource.ToLowerInvariant())
            {
                case "opportunityproducts": return "OpportunityProductID";
                case "historytypes": return "HistoryTypeId";
                default: return "ID";
            }
        }

        private static string EntityCollection(string entityType)
        {
            if (!int.TryParse(entityType, out var index))
            {
                index = Array.FindIndex(EntityTypes, t => t.Equals(entityType, StringComparison.OrdinalIgnoreCase));
            }

            if (index < 0 || index >= EntityCollections.Length)
            {
                throw new ApiException(400, "Unknown record type: " + entityType);
            }

            return EntityCollections[index];
        }

        private static void Merge(JObject record, JToken changes)
        {
            record.Merge(changes, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
        }

        private static void Link(JObject record, string collection, string id)
        {
            var links = record["LinkedEntities"] as JObject;
            if (links == null) record["LinkedEntities"] = links = new JObject();
            var ids = links[collection] as JArray;
            if (ids == null) links[collection] = ids = new JArray();
            if (!ids.Select(t => (string)t).Contains(id, StringComparer.OrdinalIgnoreCase)) ids.Add(id);
        }

        private static IEnumerable<string> Linked(JObject record, string collection)
        {
            return (record["LinkedEntities"]?[collection] as JArray)?.Select(t => (string)t) ?? Enumerable.Empty<string>();
        }

        /// <summary>
        /// A property of the record, or else one of its Fields, by a case-insensitive name.
        /// </summary>
        private static JToken Field(JObject record, string name)
        {
            return record.GetValue(name, StringComparison.OrdinalIgnoreCase) ??
                   (record.GetValue("Fields", StringComparison.OrdinalIgnoreCase) as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);
        }

        private static string Value(JObject record, string name)
        {
            var token = Field(record, name);
            return token == null || token.Type == JTokenType.Null ? null : token.ToString();
        }

        private static DateTimeOffset? Date(JToken token)
        {
            return token == null ? (DateTimeOffset?)null : DateTimeOffset.Parse((string)token, CultureInfo.InvariantCulture);
        }

        private static JToken Body(HttpListenerRequest request)
        {
            return Parse(Encoding.UTF8.GetString(ReadBody(request)));
        }

        private static byte[] ReadBody(HttpListenerRequest request)
        {
            using (var stream = new MemoryStream())
            {
                request.InputStream.CopyTo(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Dates stay text as sent, so they are stored and answered unchanged.
        /// </summary>
        private static JToken Parse(string json)
        {
            return JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }) ?? JValue.CreateNull();
        }

        private sealed class AuthorizationAnswer
        {
            public string Token { get; set; }
            public DateTimeOffset TokenExpiryTime { get; set; }
            public string CurrentUserId { get; set; }
        }

        private sealed class ApiException : Exception
        {
            public ApiException(int status, string message) : base(message)
            {
                Status = status;
            }

            public int Status { get; }
        }
    }
}
