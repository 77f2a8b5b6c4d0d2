/*
 * A blocking client for a JSON Web API. The constructor stores connection settings and one
 * HttpClient. LogIn trades database, user name and password for a token. Each public operation
 * wraps one of five private request helpers (GET, POST, DELETE, PUT, PATCH) and rethrows failures
 * as a plain Exception. Filter, Sort, SortDescending, FieldsToSelect and RequestHeadersToSend are
 * shared instance state: AddHeadersToRequest copies them into the next request's headers, and
 * ClearHeaders resets them right after the send, so a caller sets them just before one call. Each
 * helper calls LoginIfNeeded, which renews the token once LastLoginTime plus
 * LoginExpiryTimeInMinutes has passed.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using EVVOLOR.Classes.Activities;
using EVVOLOR.Classes.Fields;
using EVVOLOR.Classes.Histories;
using CALDAVIO.Framework.Classes.EVVOLOR;
using EVVOLOR.Classes.Opportunities;
using EVVOLOR.Classes.Users;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using CALDAVIO.Framework.Classes.Log;
using CALDAVIO.Shared;
using EVVOLOR.Classes.Auth;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace CALDAVIO.Framework
{
    /// <summary>
    /// Holds one login session and its pending one-shot request options, so concurrent calls on the
    /// same instance share the Token and the header state. The static Framework field points at the
    /// most recently constructed instance.
    /// </summary>
    public sealed class EVVOLORFramework
    {
        /// <summary>
        /// A custom format string exposed for callers; nothing in this class reads it.
        /// </summary>
        public static readonly string DATE_FORMAT = "yyyy-MM-ddTHH:mm:ssZ";

        /// <summary>
        /// Created once in the constructor and reused for every request, including LogIn. Its
        /// Accept header is fixed to application/json there, so every request asks for JSON.
        /// </summary>
        private HttpClient _httpClient;

        /// <summary>
        /// Sent in the Password header by LogIn. The constructor turns a null argument into an
        /// empty string, so an empty value is sent rather than none.
        /// </summary>
        private readonly string _password;

        /// <summary>
        /// Assigned in the constructor, so it refers to the last instance built and stays null
        /// until one is built.
        /// </summary>
        public static EVVOLORFramework Framework = null;
        /// <summary>
        /// Read by LoginIfNeeded. It starts at DateTime.MinValue unless options supply a value, so
        /// the first GET always attempts a login.
        /// </summary>
        public DateTime LastLoginTime { get; private set; }
        /// <summary>
        /// Starts at 50 and is overwritten by every successful LogIn from the token expiry that the
        /// server returns.
        /// </summary>
        public int LoginExpiryTimeInMinutes { get; set; }
        private string WebApiUrl { get; }
        private string DatabaseName { get; }
        private string UserName { get; }
        /// <summary>
        /// Sent as the Token header on every helper request. During LogIn it briefly holds the raw
        /// response body before it is replaced by the parsed token. It is set to an empty string
        /// when a login fails.
        /// </summary>
        public string Token { get; private set; }

        /// <summary>
        /// POST, PUT, PATCH and DELETE throw when this is false, before they try any login. GET
        /// calls LoginIfNeeded first and checks afterwards.
        /// </summary>
        public bool IsLoggedIn { get; private set; }
        public bool WriteDebugLog { get; set; }

        public int RecordsPerPage { get; set; }
        /// <summary>
        /// Reset to 0 at the start of every GET and set from the total header only on a 200
        /// response. POST, PUT, PATCH and DELETE leave it alone, so after those calls it still
        /// shows the last GET's total.
        /// </summary>
        public int RecordTotal { get; private set; }
        /// <summary>
        /// Extra header name/value pairs added verbatim after the built-in ones. ClearHeaders sets
        /// this back to null after each request, so it applies to a single call.
        /// </summary>
        public Dictionary<string, string> RequestHeadersToSend { get; set; }

        /// <summary>
        /// Filter, Sort and SortDescending are sent as headers only when non-empty, and each is
        /// reset to an empty string after the next request is sent.
        /// </summary>
        public string Filter { get; set; } = "";
        public string Sort { get; set; } = "";
        public string SortDescending { get; set; } = "";
        /// <summary>
        /// Each entry becomes one more value of the select-field header. It is null until the first
        /// request, and an empty list after every request.
        /// </summary>
        public List<string> FieldsToSelect { get; set; }

        /// <summary>
        /// SDK to use to communicate with Web API
        /// </summary>
        /// <param name="webApiURL">URL of Web Api to use (including the trailing forward slash!)</param>
        /// <param name="databaseName">Database to connect to.</param>
        /// <param name="userName">User name on the Web API.</param>
        /// <param name="password">Password for the provided username.</param>
        /// <param name="options">Extra options for SDK</param>
        public EVVOLORFramework(string webApiURL, string databaseName, string userName, string password, EVVOLOROptions options = null)
        {
            // Stays false unless options carry a token. The instance is still built without
            // logging in, and LogIn is called later, either explicitly or through LoginIfNeeded.
            IsLoggedIn = false;
            try
            {
                // Request paths such as "api/Contacts" are appended by plain concatenation, so the
                // base must end in a slash. For example, a base ending in "/v1" becomes ".../v1/",
                // and a request goes to ".../v1/api/Contacts". A null URL throws here.
                if (!webApiURL.EndsWith("/")) webApiURL += "/";
                WebApiUrl = webApiURL;
                DatabaseName = databaseName;
                UserName = userName;
                _password = password;

                RecordsPerPage = 25;
                Framework = this;
                // LogIn replaces this value with the expiry the server reports.
                LoginExpiryTimeInMinutes = 50; // Set sooner than the actual default to avoid issues. (Default is 60.)

                if (_password == null) _password = "";
                _httpClient = new HttpClient();
                _httpClient.DefaultRequestHeaders.Accept.Add(
                    new MediaTypeWithQualityHeaderValue("application/json"));

                // Options restore an earlier session: the given token is trusted as logged in
                // without contacting the server. LoginIfNeeded renews it once
                // options.LastLoginTime plus 50 minutes is in the past.
                if (options != null)
                {
                    Token = options.Token;
                    IsLoggedIn = true;
                    LastLoginTime = options.LastLoginTime;
                }
            }
            catch (CryptographicException e)
            {
                // The message is rewrapped with a file-signature prefix, so the original exception
                // type and stack are lost.
                throw new Exception("Error validating file signature. " + e.Message);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Shared by all helpers to turn response bodies into typed results. With
        /// NullValueHandling.Ignore, a JSON null leaves the target property at its default instead
        /// of assigning null. When T is Guid, the body must be a JSON string holding the Guid.
        /// </summary>
        private T DeserializeObject<T>(string res)
        {
            var opts = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return JsonConvert.DeserializeObject<T>(res, opts);
        }

        private void LoginIfNeeded()
        {
            // Compares local clock times. For example, with a last login at 10:00 and 50 minutes,
            // any helper call after 10:50 logs in again first. A value of 0 or less makes every
            // call log in again.
            if (DateTime.Now > LastLoginTime + TimeSpan.FromMinutes(LoginExpiryTimeInMinutes))
            {
                LogIn();
            }
        }

        /// <summary>
        /// When isResponseSerialized is false, the raw body bytes are returned through an object
        /// cast, so T must then be byte[]. A non-empty bodyData is attached as JSON content even
        /// though the verb is GET.
        /// </summary>
        private T RunGenericGetCommand<T>(string requestUri, bool isResponseSerialized = true, string bodyData = "")
        {
            RecordTotal = 0;

            if (WriteDebugLog) Logger.GetInstance.Log(requestUri);
            // Runs before the IsLoggedIn check, so a GET can establish the first session by itself
            // because LastLoginTime starts at MinValue. If that login fails, LogIn throws and the
            // check below is not reached.
            LoginIfNeeded();

            // Reached only when no renewal was due but the session is marked logged out, for
            // example after an explicit LogIn that failed inside the expiry window.
            if (!IsLoggedIn)
                throw new UnauthorizedAccessException("Not logged in to Web API. Your Token may have expired. Please re-authenticate.");

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, WebApiUrl + requestUri))
            {
                // Must run before the send, because ClearHeaders wipes the one-shot options right
                // afterwards.
                AddHeadersToRequest(requestMessage);

                if (!string.IsNullOrEmpty(bodyData))
                {
                    requestMessage.Content = new StringContent(bodyData, Encoding.UTF8, "application/json");
                }

                // Blocks on the task. A transport failure therefore surfaces as an
                // AggregateException from .Result, and ClearHeaders is then skipped, so the
                // one-shot options carry over to the next call.
                var result = _httpClient.SendAsync(requestMessage).Result;
                // Runs before the status checks, so the options are reset even when the response
                // then leads to an exception.
                ClearHeaders();
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    // Only a 200 response records the total. A missing header leaves 0.
                    RecordTotal = GetTotalHeader(result);
                    var res = result.Content.ReadAsStringAsync().Result;

                    if (isResponseSerialized)
                        return DeserializeObject<T>(res);
                    else
                        return (T)(object)result.Content.ReadAsByteArrayAsync().Result;
                }
                else if (result.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // A 401 response surfaces the server's body text as an
                    // UnauthorizedAccessException. Public callers then rewrap it as a plain
                    // Exception.
                    throw new UnauthorizedAccessException(result.Content.ReadAsStringAsync().Result);
                }
                else
                {
                    // Any other status is logged with the request path at error level and thrown
                    // with the status code and response body in the message.
                    Logger.GetInstance.Log("Request: " + requestUri, LogLevel.ERROR);
                    throw new Exception("Error occurred while communicating with the API. HTTP Response Code: " + result.StatusCode + ". Result Body:\n\n" + result.Content.ReadAsStringAsync().Result);
                }
            }
        }

        /// <summary>
        /// Reads the first value of the total header, for example "120" becomes 120. With no
        /// header, or an empty value list, the result is 0. A non-numeric value makes int.Parse
        /// throw a FormatException.
        /// </summary>
        private int GetTotalHeader(HttpResponseMessage result)
        {
            if (result.Headers.Contains(Classes.EVVOLOR.HeaderConstants.TOTAL))
            {
                return int.Parse(result.Headers.GetValues(Classes.EVVOLOR.HeaderConstants.TOTAL).FirstOrDefault() ?? "0");
            }

            return 0;
        }

        /// <summary>
        /// Resets every one-shot option after each send. FieldsToSelect becomes an empty list
        /// rather than null, and RequestHeadersToSend becomes null. Token and the login state are
        /// left untouched.
        /// </summary>
        private void ClearHeaders()
        {
            Filter = "";
            Sort = "";
            SortDescending = "";
            FieldsToSelect = new List<string>();
            RequestHeadersToSend = null;
        }

        /// <summary>
        /// Builds the headers for one request from the current session and the pending options.
        /// Token is always sent, even when empty.
        /// </summary>
        private void AddHeadersToRequest(HttpRequestMessage requestMessage)
        {
            requestMessage.Headers.Add("Token", Token);
            if (!string.IsNullOrEmpty(Filter)) requestMessage.Headers.Add(Classes.EVVOLOR.HeaderConstants.FILTER, Filter);
            if (!string.IsNullOrEmpty(Sort)) requestMessage.Headers.Add(Classes.EVVOLOR.HeaderConstants.SORT, Sort);
            if (!string.IsNullOrEmpty(SortDescending)) requestMessage.Headers.Add(Classes.EVVOLOR.HeaderConstants.SORT_DESC, SortDescending);
            if (FieldsToSelect != null && FieldsToSelect.Count > 0)
            {
                foreach (var field in FieldsToSelect)
                {
                    requestMessage.Headers.Add(Classes.EVVOLOR.HeaderConstants.SELECT_FIELD, field);
                }
            }

            // Added after the built-in headers. A name that is already present, such as the filter
            // header when Filter is also set, gets a second value rather than replacing the first.
            // HttpRequestHeaders.Add throws for names that belong to content headers.
            if (RequestHeadersToSend != null)
            {
                foreach (var key in RequestHeadersToSend.Keys)
                {
                    var value = RequestHeadersToSend[key];
                    requestMessage.Headers.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Unlike GET, this helper requires IsLoggedIn to be true before it will renew, so a prior
        /// successful LogIn or options token is needed. The same shape is repeated for DELETE, PUT
        /// and PATCH below.
        /// </summary>
        private T RunGenericPostCommand<T>(string requestUri, object bodyData, string optionalFileName = "",
            bool isBodySerialized = true)
        {
            if (WriteDebugLog) Logger.GetInstance.Log(requestUri);
            if (!IsLoggedIn)
            {
                throw new UnauthorizedAccessException(
                    "Not logged in to Web API. Please call Login() before attempting to access data.");
            }

            LoginIfNeeded();
            if (WriteDebugLog) Logger.GetInstance.Log("URL = " + WebApiUrl + requestUri);

            // DefaultValueHandling.Ignore drops properties whose value equals their type's default
            // (0, false, Guid.Empty), so such a value cannot be sent explicitly through this body.
            // A null bodyData serializes to the JSON literal null.
            var opts = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Ignore
            };
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, WebApiUrl + requestUri))
            {
                AddHeadersToRequest(requestMessage);

                if (isBodySerialized)
                {
                    string serializedParams = JsonConvert.SerializeObject(bodyData, opts);

                    requestMessage.Content = new StringContent(serializedParams, Encoding.UTF8, "application/json");
                }
                else
                {
                    // The file path: bodyData must be a byte[], since any other type gives null
                    // from the cast and the MemoryStream constructor then throws. The file name is
                    // used as both the form field name and the file name.
                    var form = new MultipartFormDataContent();
                    var streamContent = new StreamContent(new MemoryStream(bodyData as byte[]));
                    form.Add(streamContent, optionalFileName, optionalFileName);
                    requestMessage.Content = form;
                }

                var result = _httpClient.SendAsync(requestMessage).Result;
                ClearHeaders();
                // Four success codes are accepted. A 204 or other empty body is still passed to
                // the deserializer.
                if (result.StatusCode == HttpStatusCode.OK || result.StatusCode == HttpStatusCode.Created ||
                    result.StatusCode == HttpStatusCode.NoContent || result.StatusCode == HttpStatusCode.Accepted)
                {
                    var res = result.Content.ReadAsStringAsync().Result;
                    return DeserializeObject<T>(res);
                }
                else if (result.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new UnauthorizedAccessException(result.Content.ReadAsStringAsync().Result);
                }
                else
                {
                    throw new Exception("Error occurred while communicating with the API. HTTP Response Code: " + result.StatusCode + ". Result Body:\n\n" + result.Content.ReadAsStringAsync().Result);
                }
            }
        }

        /// <summary>
        /// Mirrors the POST helper with the DELETE verb, including an optional JSON or multipart
        /// body.
        /// </summary>
        private T RunGenericDeleteCommand<T>(string requestUri, object bodyData, string optionalFileName = "",
            bool isBodySerialized = true)
        {
            if (WriteDebugLog) Logger.GetInstance.Log(requestUri);
            if (!IsLoggedIn)
            {
                throw new UnauthorizedAccessException(
                    "Not logged in to Web API. Please call Login() before attempting to access data.");
            }

            LoginIfNeeded();
            if (WriteDebugLog) Logger.GetInstance.Log("URL = " + WebApiUrl + requestUri);

            // Same rules as the POST helper's settings: nulls and default-valued properties are
            // left out of the body.
            var opts = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Ignore
            };
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Delete, WebApiUrl + requestUri))
            {
                AddHeadersToRequest(requestMessage);

                if (isBodySerialized)
                {
                    string serializedParams = JsonConvert.SerializeObject(bodyData, opts);

                    requestMessage.Content = new StringContent(serializedParams, Encoding.UTF8, "application/json");
                }
                else
                {
                    var form = new MultipartFormDataContent();
                    var streamContent = new StreamContent(new MemoryStream(bodyData as byte[]));
                    form.Add(streamContent, optionalFileName, optionalFileName);
                    requestMessage.Content = form;
                }

                // Blocks on the send. One-shot options are cleared before the status is inspected.
                var result = _httpClient.SendAsync(requestMessage).Result;
                ClearHeaders();
                if (result.StatusCode == HttpStatusCode.OK || result.StatusCode == HttpStatusCode.Created ||
                    result.StatusCode == HttpStatusCode.NoContent || result.StatusCode == HttpStatusCode.Accepted)
                {
                    var res = result.Content.ReadAsStringAsync().Result;
                    return DeserializeObject<T>(res);
                }
                else if (result.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new UnauthorizedAccessException(result.Content.ReadAsStringAsync().Result);
                }
                else
                {
                    throw new Exception("Error occurred while communicating with the API. HTTP Response Code: " + result.StatusCode + ". Result Body:\n\n" + result.Content.ReadAsStringAsync().Result);
                }
            }
        }

        /// <summary>
        /// Mirrors the POST helper with the PUT verb. Here optionalFileName has no default, and a
        /// multipart request with null data is sent without any content.
        /// </summary>
        private T RunGenericPutCommand<T>(string requestUri, object bodyData, string optionalFileName,
            bool isBodySerialized = true)
        {
            if (WriteDebugLog) Logger.GetInstance.Log(requestUri);
            if (!IsLoggedIn)
            {
                throw new UnauthorizedAccessException(
                    "Not logged in to Web API. Please call Login() before attempting to access data.");
            }

            LoginIfNeeded();

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Put, WebApiUrl + requestUri))
            {
                AddHeadersToRequest(requestMessage);

                var opts = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    DefaultValueHandling = DefaultValueHandling.Ignore
                };

                if (isBodySerialized)
                {
                    requestMessage.Content = new StringContent(
                        JsonConvert.SerializeObject(bodyData, opts), Encoding.UTF8, "application/json");
                }
                else
                {
                    var form = new MultipartFormDataContent();
                    // With null data no content is attached, so the PUT carries no body at all.
                    if (bodyData != null)
                    {
                        var streamContent = new StreamContent(new MemoryStream(bodyData as byte[]));
                        form.Add(streamContent, optionalFileName, optionalFileName);
                        requestMessage.Content = form;
                    }
                }

                var result = _httpClient.SendAsync(requestMessage).Result;
                ClearHeaders();

                if (result.StatusCode == HttpStatusCode.OK || result.StatusCode == HttpStatusCode.Created ||
                    result.StatusCode == HttpStatusCode.NoContent || result.StatusCode == HttpStatusCode.Accepted)
                {
                    var res = result.Content.ReadAsStringAsync().Result;
                    return DeserializeObject<T>(res);
                }
                else if (result.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new UnauthorizedAccessException(result.Content.ReadAsStringAsync().Result);
                }
                else
                {
                    throw new Exception("Error occurred while communicating with the API. HTTP Response Code: " + result.StatusCode + ". Result Body:\n\n" + result.Content.ReadAsStringAsync().Result);
                }
            }
        }

        /// <summary>
        /// Same shape as the PUT helper, with the PATCH verb built from its name string.
        /// </summary>
        private T RunGenericPatchCommand<T>(string requestUri, object bodyData, string optionalFileName,
            bool isBodySerialized = true)
        {
            if (WriteDebugLog) Logger.GetInstance.Log(requestUri);
            if (!IsLoggedIn)
            {
                throw new UnauthorizedAccessException(
                    "Not logged in to Web API. Please call Login() before attempting to access data.");
            }

            LoginIfNeeded();

            using (var requestMessage = new HttpRequestMessage(new HttpMethod("PATCH"), WebApiUrl + requestUri))
            {
                AddHeadersToRequest(requestMessage);

                var opts = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    DefaultValueHandling = DefaultValueHandling.Ignore
                };

                if (isBodySerialized)
                {
                    requestMessage.Content = new StringContent(
                        JsonConvert.SerializeObject(bodyData, opts), Encoding.UTF8, "application/json");
                }
                else
                {
                    var form = new MultipartFormDataContent();
                    // As with PUT, null multipart data leaves the request without a body.
                    if (bodyData != null)
                    {
                        var streamContent = new StreamContent(new MemoryStream(bodyData as byte[]));
                        form.Add(streamContent, optionalFileName, optionalFileName);
                        requestMessage.Content = form;
                    }
                }
                var result = _httpClient.SendAsync(requestMessage).Result;
                ClearHeaders();
                if (result.StatusCode == HttpStatusCode.OK || result.StatusCode == HttpStatusCode.Created ||
                    result.StatusCode == HttpStatusCode.NoContent || result.StatusCode == HttpStatusCode.Accepted)
                {
                    var res = result.Content.ReadAsStringAsync().Result;
                    return DeserializeObject<T>(res);
                }
                else if (result.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new UnauthorizedAccessException(result.Content.ReadAsStringAsync().Result);
                }
                else
                {
                    throw new Exception("Error occurred while communicating with the API. HTTP Response Code: " + result.StatusCode + ". Result Body:\n\n" + result.Content.ReadAsStringAsync().Result);
                }
            }
        }

        /// <summary>
        /// Locks the database to allow for maintenance
        /// </summary>
        public void LockDatabase()
        {
            try
            {
                // Posts a JSON null body. The deserialized response is discarded.
                RunGenericPostCommand<object>("api/database/maintenance/lock", null, "", true);
            }
            catch (Exception e)
            {
                // Every public operation follows this pattern: any failure, including
                // UnauthorizedAccessException, is rethrown as a plain Exception whose message
                // comes from PrintException, so callers cannot catch the specific type.
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Unlocks the database after maintenance
        /// </summary>
        public void UnlockDatabase()
        {
            try
            {
                RunGenericPostCommand<object>("api/database/maintenance/unlock", null, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a list of contact rows based on ids
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public List<MutableEntityExtended> GetContactsById(List<Guid> ids)
        {
            try
            {
                // The id list is serialized as a JSON array in the POST body. The POST is used
                // here as a query.
                return RunGenericPostCommand<List<MutableEntityExtended>>("api/contacts/get-contacts", ids, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a record from the Contacts table as a <see cref="MutableEntityExtended" />
        /// </summary>
        /// <returns>Contact</returns>
        public MutableEntityExtended GetContactById(Guid id)
        {
            try
            {
                // string.Format renders the Guid in its default hyphenated form in the path.
                return RunGenericGetCommand<MutableEntityExtended>(string.Format("api/Contacts/{0}", id), true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Updates a record on the Contacts table with a key-value pair list of field updates
        /// </summary>
        public void UpdateContact(Guid id, Dictionary<string, object> fields)
        {
            try
            {
                // Only the fields in the dictionary are sent, as a PATCH, so fields that are left
                // out keep their stored values.
                RunGenericPatchCommand<object>(string.Format("api/contacts/{0}", id), fields, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a list of contacts based on the parameters that is provided in the calling function
        /// </summary>
        /// <returns>Collection of Contacts</returns>
        public List<MutableEntityExtended> GetContacts()
        {
            try
            {
                // Applies any Filter, Sort, SortDescending or FieldsToSelect set just before the
                // call. RecordTotal afterwards holds the header total, if one was sent.
                return RunGenericGetCommand<List<MutableEntityExtended>>("api/Contacts", true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Creates a contact and returns the contact Guid
        /// </summary>
        /// <param name="contact">The contact data</param>
        /// <returns>Guid of created contact</returns>
        public Guid CreateContact(MutableEntityExtended contact)
        {
            try
            {
                // The response body must be a JSON string that deserializes to a Guid.
                return RunGenericPostCommand<Guid>("api/Contacts", contact, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a list of companies as a list of <see cref="MutableEntityExtended" />
        /// </summary>
        /// <returns>List of Companies</returns>
        public List<MutableEntityExtended> GetCompanies()
        {
            try
            {
                return RunGenericGetCommand<List<MutableEntityExtended>>("api/companies",
                    true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Creates a Company and return the company Guid
        /// </summary>
        public Guid CreateCompany(MutableEntityExtended record)
        {
            try
            {
                // Deserializes to object, then parses its text. A JSON string body becomes a .NET
                // string that Guid.Parse accepts. A null or non-Guid result throws and is
                // rewrapped.
                return Guid.Parse(RunGenericPostCommand<object>("api/companies", record, "", true).ToString());
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Links a contact to a Company
        /// </summary>
        public void LinkContactToCompany(Guid contactId, Guid companyId)
        {
            try
            {
                // Both ids travel in the URL: the company in the path and the contact in the
                // query. The body is the JSON literal null.
                RunGenericPutCommand<object>(string.Format("api/Companies/{0}?contactId={1}", companyId, contactId),
                    null, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Get Products on an opportunity as a List of <see cref="OpportunityProduct" />
        /// </summary>
        public List<OpportunityProduct> GetOpportunityProducts(Guid opportunityId)
        {
            try
            {
                // Passes the filter through RequestHeadersToSend rather than Filter, replacing any
                // dictionary the caller set. For example, an id produces the header value
                // OPPORTUNITYID = '<id>'. A Filter set beforehand would be sent as a second filter
                // header value.
                RequestHeadersToSend = new Dictionary<string, string> { { Classes.EVVOLOR.HeaderConstants.FILTER, $"OPPORTUNITYID = '{opportunityId}'" } };
                return RunGenericGetCommand<List<OpportunityProduct>>("api/OpportunityProducts", true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Deletes an OpportunityProduct record by id
        /// </summary>
        /// <param name="opportunityId"></param>
        public void DeleteOpportunityProduct(Guid opportunityId)
        {
            try
            {
                // The Guid argument goes into the path as the OpportunityProducts record to
                // delete. No body data is supplied.
                RunGenericDeleteCommand<object>($"api/OpportunityProducts/{opportunityId}", null,
                    "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Updates a product opportunity with the provided product data
        /// </summary>
        public void UpdateOpportunityProduct(Guid opportunityProductId, OpportunityProduct product)
        {
            try
            {
                // A PUT of the whole product object. Properties at their default values are
                // omitted from the JSON.
                RunGenericPutCommand<object>($"api/OpportunityProducts/{opportunityProductId}", product,
                    "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Updates a product opportunity with a key-value pair of field names and values
        /// </summary>
        public void UpdateOpportunityProduct(Guid opportunityProductId, Dictionary<string, object> fieldsList)
        {
            try
            {
                // Sends only the dictionary's keys as the PUT body. The keys must match the
                // server's field names.
                RunGenericPutCommand<object>($"api/OpportunityProducts/{opportunityProductId}", fieldsList,
                    "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Creates a product opportunity and returns it's Guid
        /// </summary>
        public Guid CreateOpportunityProduct(Guid opportunityId, OpportunityProduct product)
        {
            try
            {
                // Writes the opportunity id into the caller's product object before sending, so
                // the caller sees the change. A null product throws here and is rewrapped.
                product.OpportunityID = opportunityId;
                return RunGenericPostCommand<Guid>("api/OpportunityProducts", product, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a list of Products for the Products module as a list of <see cref="Product" />
        /// </summary>
        /// <returns></returns>
        public List<Product> GetProducts()
        {
            try
            {
                return RunGenericGetCommand<List<Product>>("api/Products", true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a list of <see cref="Stage" /> for a specific <see cref="Process" />
        /// </summary>
        public List<Stage> GetStagesForProcess(Guid processId)
        {
            try
            {
                // Uses the one-shot Filter property, so the filter applies only to this request
                // and any filter set earlier is replaced.
                Filter = $"ProcessId = '{processId}'";
                return RunGenericGetCommand<List<Stage>>("api/Stages", true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a list of all <see cref="Process" />
        /// </summary>
        public List<Process> GetProcesses()
        {
            try
            {
                // Returns every process unless one-shot options narrow the request.
                return RunGenericGetCommand<List<Process>>("api/Processes", true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Creates an opportunity
        /// </summary>
        /// <param name="opp"></param>
        public Guid CreateOpportunity(MutableEntityExtended opp)
        {
            try
            {
                // The created opportunity's id is returned from the JSON string body.
                return RunGenericPostCommand<Guid>("api/Opportunities", opp, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Deletes an opportunity by Id
        /// </summary>
        /// <param name="oppId">to be deleted</param>
        public void DeleteOpportunity(Guid oppId)
        {
            try
            {
                // A DELETE with a JSON null body.
                RunGenericDeleteCommand<object>($"api/Opportunities/{oppId}", null, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a List of Opportunities
        /// </summary>
        public List<MutableEntityExtended> GetOpportunities()
        {
            try
            {
                return RunGenericGetCommand<List<MutableEntityExtended>>("api/opportunities",
                    true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Get Opportunity by id
        /// </summary>
        public MutableEntityExtended GetOpportunityByID(Guid id)
        {
            try
            {
                // The Guid is placed in the path, and the single record is deserialized from the
                // response.
                return RunGenericGetCommand<MutableEntityExtended>(string.Format("api/opportunities/{0}", id),
                    true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Update an Opportunity
        /// </summary>
        /// <param name="id">Id of oppurtunity</param>
        /// <param name="opp">Updated oppurtunity</param>
        public void UpdateOpportunity(Guid id, MutableEntityExtended opp)
        {
            try
            {
                // A PATCH with the whole object. Default-valued properties are left out, so only
                // the set, non-default fields reach the server.
                RunGenericPatchCommand<object>(string.Format("api/opportunities/{0}", id), opp, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a Group record by id
        /// </summary>
        /// <param name="id">Group Id</param>
        public MutableEntityExtended GetGroupByID(Guid id)
        {
            try
            {
                return RunGenericGetCommand<MutableEntityExtended>(string.Format("api/Groups/{0}", id),
                     true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a list of contacts in a group
        /// </summary>
        /// <param name="id">Group id</param>
        public List<MutableEntityExtended> GetContactsForGroup(Guid id)
        {
            try
            {
                // Lists a group's members through a nested resource path.
                return RunGenericGetCommand<List<MutableEntityExtended>>(string.Format("api/Groups/{0}/contacts", id),
                    true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Assigns contacts to a specific group
        /// </summary>
        /// <param name="contactIds">List of contactIds</param>
        /// <param name="groupId">Group to add contacts to</param>
        public void AssignContactToGroup(List<Guid> contactIds, Guid groupId)
        {
            try
            {
                // The contact ids are sent as a JSON array in a PUT to the group's contacts path.
                RunGenericPutCommand<object>(string.Format("api/Groups/{0}/contacts", groupId), contactIds, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a list of all the groups available
        /// </summary>
        public List<MutableEntityExtended> GetGroups()
        {
            try
            {
                return RunGenericGetCommand<List<MutableEntityExtended>>("api/groups",
                     true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Creates an a group
        /// </summary>
        public Guid CreateGroup(MutableEntityExtended group)
        {
            try
            {
                // Returns the new group's Guid, parsed from the response body.
                return RunGenericPostCommand<Guid>("api/groups", group, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Logs into the EVVOLOR Web API using, username, password and database
        /// This Service binary will track this login expriry and perform a re-login when api 
        /// calls are made if token is close to expiry
        /// </summary>
        /// <returns>True if login succesful.</returns>
        public bool LogIn()
        {
            try
            {
                // Logged at the logger's default level, regardless of WriteDebugLog.
                Logger.GetInstance.Log("Login() called.");
                // Cleared before the attempt, so any failed login leaves CurrentUserID as
                // Guid.Empty.
                _currentUserId = Guid.Empty;

                // Sent directly on the HttpClient rather than through the helpers, so no Token or
                // one-shot headers are added and those options are not cleared. The credentials
                // travel as the Database, Username and Password headers.
                using (var request = new HttpRequestMessage(HttpMethod.Get, WebApiUrl + "api/auth"))
                {
                    request.Headers.Add("Database", DatabaseName);
                    request.Headers.Add("Username", UserName);
                    request.Headers.Add("Password", _password);
                    var result = _httpClient.SendAsync(request).Result;
                    if (result.StatusCode == HttpStatusCode.OK)
                    {
                        Logger.GetInstance.Log("Status code OK");
                        // Token briefly holds the whole JSON body, which is parsed just below, and
                        // is then replaced by the token field it contains.
                        Token = result.Content.ReadAsStringAsync().Result;
                        var authorizationResult = JsonConvert.DeserializeObject<AuthorizationResult>(Token);
                        // An HTTP 200 can still carry an error flag. The resulting throw is caught
                        // below, which marks the session as logged out.
                        if (authorizationResult.HasError)
                        {
                            throw new Exception(authorizationResult.ErrorType + " - " +
                                                authorizationResult.ErrorDetails);
                        }
                        else
                        {
                            Logger.GetInstance.Log("Logged in");
                        }

                        _currentUserId = authorizationResult.CurrentUserId;
                        Token = authorizationResult.Token;
                        IsLoggedIn = true;
                        LastLoginTime = DateTime.Now;
                        // TimeSpan.Minutes is only the minutes component (0 to 59), not
                        // TotalMinutes. For example, an expiry 2 h 30 min ahead gives 30, and one
                        // 59 min 50 s ahead gives 59. An expiry in the past gives a negative
                        // value, and then every helper call logs in again.
                        LoginExpiryTimeInMinutes = (authorizationResult.TokenExpiryTime - DateTimeOffset.Now).Minutes;
                    }
                    else
                    {
                        // A non-200 response clears the session before throwing. The throw is then
                        // handled by the catch below as well.
                        IsLoggedIn = false;
                        Token = "";
                        throw new Exception("Unable to authenticate. HTTP Response Code: " + result.StatusCode.ToString() + ". HTTP Result: " + result.Content.ReadAsStringAsync().Result);
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure path ends here. The session is reset and the error rethrown, so
                // LogIn never returns false.
                IsLoggedIn = false;
                Token = "";

                throw new Exception(e.PrintException("Unable to connect to Web API"));
            }
            // Reached only after a successful login, so the value is true.
            return IsLoggedIn;
        }

        /// <summary>
        /// Set from the authorization result on login and reset to Guid.Empty at the start of each
        /// attempt.
        /// </summary>
        private Guid _currentUserId = Guid.Empty;
        public Guid CurrentUserID
        {
            get
            {
                return _currentUserId;
            }
        }

        /// <summary>
        /// Gets a list of users from the Users table as
        /// </summary>
        /// <returns>Users</returns>
        public List<User> GetUsers()
        {
            try
            {
                // One-shot options set before the call apply here as well.
                return RunGenericGetCommand<List<User>>("api/Users",
                     true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Create Attachment for Entity (Using Form-Data)
        /// </summary>
        /// <returns></returns>
        public Guid CreateAttachmentForEntity(Guid id, byte[] fileBytes, string fileName, string recordType, bool personal)
        {
            try
            {
                // Sends the bytes as multipart form data (isBodySerialized false), with fileName
                // used for the form part. The bool is formatted into the query as True or False.
                return RunGenericPostCommand<Guid>($"api/attachments/{id}?recordType={recordType}&personal={personal}", fileBytes, fileName, false);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Get a list of <see cref="HistoryType" /> objects
        /// </summary>
        public List<HistoryType> GetHistoryTypes()
        {
            try
            {
                // Returns every history type the endpoint lists.
                return RunGenericGetCommand<List<HistoryType>>("api/historytypes", true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public HistoryType GetHistoryTypeById(int id)
        {
            try
            {
                // The integer id goes into the path, and a single record is returned.
                return RunGenericGetCommand<HistoryType>($"api/historytypes/{id}", true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public List<History> GetHistoriesForEntity(Guid entityId, MainEntityType entityType)
        {
            try
            {
                // The enum is cast to int, so its numeric value, not its name, is sent in the
                // query.
                return RunGenericGetCommand<List<History>>(string.Format("api/Histories/{0}/?mainEntityType={1}", entityId, ((int)entityType).ToString()),
                    true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Create a history record
        /// </summary>
        /// <param name="record"></param>
        public Guid CreateHistory(History record)
        {
            try
            {
                // The history object is posted as JSON, and the new record's Guid is returned.
                return RunGenericPostCommand<Guid>("api/histories", record, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public List<History> GetHistories()
        {
            try
            {
                // Returns histories narrowed only by any one-shot options set beforehand.
                return RunGenericGetCommand<List<History>>("api/histories",
                    true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public Guid ClearRegularActivity(Guid activityId, Guid accessorId, History history)
        {
            try
            {
                // The history record travels as the JSON body of the DELETE, alongside the
                // accessor id in the query. The response must be a Guid string.
                return RunGenericDeleteCommand<Guid>($"api/activities/clear/{activityId}?accessorId={accessorId}", history,
                    "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public List<string> GetActivityRegardingList(Guid id)
        {
            try
            {
                // The activity id goes into the path, and the response is a plain list of strings.
                return RunGenericGetCommand<List<string>>($"api/activities/{id}/regarding",
                     true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public List<string> GetActivityRegardingList(string typeName)
        {
            try
            {
                // typeName is interpolated into the query without escaping, so characters such as
                // & or spaces reach the URL as given.
                return RunGenericGetCommand<List<string>>($"api/activities/regarding?typeName={typeName}",
                     true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public Guid CreateActivity(Activity activity)
        {
            try
            {
                // The activity is posted as JSON. Properties at their default values are omitted.
                return RunGenericPostCommand<Guid>("api/activities", activity, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public List<Activity> GetActivityById(Guid id)
        {
            try
            {
                // Deserializes the response as a list even though a single id is requested.
                return RunGenericGetCommand<List<Activity>>($"api/activities/{id}",
                    true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public List<Activity> GetActivitiesScheduledForUser(TaskListParameter parameter)
        {
            try
            {
                // The parameter object is sent as a POST body to fetch a list, not to create a
                // record.
                return RunGenericPostCommand<List<Activity>>("api/tasklist",
                    parameter, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public List<ActivityType> GetActivityTypes(bool includeInactive)
        {
            try
            {
                // The bool appears in the query as True or False.
                return RunGenericGetCommand<List<ActivityType>>($"api/activitytypes?includeInactive={includeInactive}",
                    true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        public void UpdateActivity(Guid id, Activity activity)
        {
            try
            {
                // A PATCH with the whole activity. Default-valued properties are not sent.
                RunGenericPatchCommand<object>(string.Format("api/activities/{0}", id), activity, "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Gets a list of fields corresponding to a particular table/entity in the database
        /// </summary>
        public List<DBField> GetFields(string tableName)
        {
            try
            {
                // tableName is appended to the query without escaping.
                return RunGenericGetCommand<List<DBField>>("api/Fields?tableName=" + tableName,
                    true, "");
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }

        /// <summary>
        /// Creates a field on a particular table/entity in the database
        /// </summary>
        public void CreateField(DBField field, string tableName)
        {
            try
            {
                // Posts the field definition as JSON for the table named in the query. The
                // response body is deserialized and discarded.
                RunGenericPostCommand<object>("api/Fields?tableName=" + tableName, field,
                    "", true);
            }
            catch (Exception e)
            {
                throw new Exception(e.PrintException("Error occurred."));
            }
        }
    }
}
