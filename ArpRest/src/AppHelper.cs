/*
 * Wraps the plugin host for the rest of the plugin as one lazily created shared instance. Load
 * must run first: it stores the host, the program id and a REST version chosen from the service
 * type, and every later call goes through that stored host. Config getters send a WidgetConfigReq
 * JSON to the host's GetConfig and deserialize the reply, while action methods fill a
 * HostExecutionReq and pass it to ExecuteAction. Almost every method catches all exceptions and
 * returns an empty string or null instead, so callers see failure only as a missing result. Two
 * events let plugin code react to events and actions the host pushes in.
 */
using ArpRest.LogoApp.Common;
using ArpRest.LogoApp.Enums;
using ArpRest.LogoApp.Models;
using LPlugin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ArpRest.LogoApp
{
    [ClassInterface(ClassInterfaceType.None)]
    public class AppHelper
    {
        /// <summary>
        /// Single shared instance, created on the first Instance() call and not replaced
        /// afterwards.
        /// </summary>
        private static AppHelper _instance;
        /// <summary>
        /// Lock object guarding creation of _instance, so two threads calling Instance() at the
        /// same time cannot build two helpers.
        /// </summary>
        private static readonly object _lockMe = new object();
        /// <summary>
        /// Host set by Load. Until then it is null, and host calls fail inside their try blocks,
        /// giving empty or null results.
        /// </summary>
        private ILogoPluginHost _host;

        /// <summary>
        /// Program id from Load, sent as progid or progId so the host can tell which plugin is
        /// asking.
        /// </summary>
        private string _progId { get; set; }
        /// <summary>
        /// REST version picked in Load. RestCall falls back to it when no explicit version is
        /// passed, and if both are empty RestCall returns its failure value.
        /// </summary>
        public string _restServiceVersion { get; set; }

        /// <summary>
        /// The member name itself becomes restMethod in the request through ToString, so renaming a
        /// member changes what the host receives.
        /// </summary>
        public enum RestMethod
        {
            POST,
            GET,
            PUT,
            DELETE,
            PATCH
        };

        public enum PluginCategory
        {
            prtERP,
            prtLogoApp,
            prtWEB
        };

        /// <summary>
        /// Member names are sent verbatim as the type field of WidgetConfigReq, so they must match
        /// the spelling the host expects.
        /// </summary>
        public enum ConfigTypes
        {
            restapiversion, //0
            settings, //1
            user, //2
            connection, //3
            appInfo,//4
            userRights,//5
            appCounter //6
        }

        /// <summary>
        /// Names are sent as actType. The lookup action has no member here and uses the literal
        /// "openLookUp" instead.
        /// </summary>
        public enum HostActionType
        {
            restApi, //0
            openForm, //1
            loadDynamicReport, //2
            uploadFile, //3
            downloadFile, //4
            showPDFFile //5

        };

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the helper exists, and
        /// the inner test stops a thread that waited on the lock from creating a second instance.
        /// </summary>
        public static AppHelper Instance()
        {
            if (_instance == null)
            {
                lock (_lockMe)
                {
                    if (_instance == null)
                        _instance = new AppHelper();
                }
            }

            return _instance;
        }

        /// <summary>
        /// Picks NetOpenXRestServiceFinalVersion for NetOpenXRestService and
        /// TigerRestServiceFinalVersion for any other type, including LogoObjectsRestService. With
        /// the initial Constants values, that is "v2" versus "v1".
        /// </summary>
        public string GetRestServiceVersion(RestServiceType restServiceType)
        {
            return restServiceType == RestServiceType.NetOpenXRestService ? Constants.NetOpenXRestServiceFinalVersion : Constants.TigerRestServiceFinalVersion;

        }

        #region GET CONFIGURATION INFO METHODS

        /// <summary>
        /// Asks the host for the userRights config tagged with this plugin's progid. Any exception,
        /// such as a null host before Load, yields an empty string.
        /// </summary>
        private string GetUserRightConfigResponse()
        {
            try
            {
                var apiReq = new WidgetConfigReq { type = ConfigTypes.userRights.ToString(), progid = _progId };

                return _host.GetConfig(apiReq.Serialize());
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as above but for appCounter; the raw reply feeds GetUserCount.
        /// </summary>
        private string GetUserCountConfigResponse()
        {
            try
            {
                var apiReq = new WidgetConfigReq { type = ConfigTypes.appCounter.ToString(), progid = _progId };

                return _host.GetConfig(apiReq.Serialize());
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Generic config request that carries only the type, with no progid or tag. It is used for
        /// connection, user and appInfo.
        /// </summary>
        private string GetConfigResponse(ConfigTypes configType)
        {
            try
            {
                var apiReq = new WidgetConfigReq { type = configType.ToString() };

                return _host.GetConfig(apiReq.Serialize());
            }
            catch
            {
                return string.Empty;
            }
        }

        #endregion GET CONFIGURATION INFO METHODS

        /// <summary>
        /// Parses the connection config reply and returns null when the request or the
        /// deserialization throws, for example on a malformed reply.
        /// </summary>
        public ConnectionConfig GetConnectionConfig()
        {
            ConnectionConfig config;

            try
            {
                var response = GetConfigResponse(ConfigTypes.connection);

                config = JsonSerializer<ConnectionConfig>.DeSerialize(response);
            }
            catch (Exception ex)
            {
                config = null;
            }

            return config;
        }

        /// <summary>
        /// Same pattern for the current user's config; null on failure.
        /// </summary>
        public UserConfig GetUserConfig()
        {
            UserConfig config;

            try
            {
                var response = GetConfigResponse(ConfigTypes.user);

                config = JsonSerializer<UserConfig>.DeSerialize(response);
            }
            catch (Exception ex)
            {
                config = null;
            }

            return config;
        }

        /// <summary>
        /// Unlike the other getters, it builds its own request with progid and the widget tag, so
        /// each widget's settings are fetched separately. Returns null on failure.
        /// </summary>
        public Widget GetSettingsConfig(int tag)
        {
            Widget config = null;

            try
            {
                var apiReq = new WidgetConfigReq { type = ConfigTypes.settings.ToString(), progid = _progId, tag = tag };

                config = JsonSerializer<Widget>.DeSerialize(_host.GetConfig(apiReq.Serialize()));
            }
            catch (Exception ex)
            {
                config = null;
            }

            return config;
        }

        /// <summary>
        /// Parses the appInfo reply as an AppSetting; null on failure.
        /// </summary>
        public AppSetting GetAppSettingConfig()
        {
            AppSetting config = null;

            try
            {
                var response = GetConfigResponse(ConfigTypes.appInfo);

                config = JsonSerializer<AppSetting>.DeSerialize(response);
            }
            catch (Exception ex)
            {
                config = null;
            }

            return config;
        }

        /// <summary>
        /// Parses the userRights reply as a list. Returns null on failure, so callers must tell a
        /// null list apart from an empty one.
        /// </summary>
        public List<UserRight> GetUserRights()
        {
            List<UserRight> config;

            try
            {
                var response = GetUserRightConfigResponse();

                config = JsonSerializer<List<UserRight>>.DeSerialize(response);
            }
            catch (Exception ex)
            {
                config = null;
            }

            return config;
        }

        /// <summary>
        /// Parses the appCounter reply as a single UserCount; null on failure.
        /// </summary>
        public UserCount GetUserCount()
        {
            UserCount config;

            try
            {
                var response = GetUserCountConfigResponse();

                config = JsonSerializer<UserCount>.DeSerialize(response);
            }
            catch (Exception ex)
            {
                config = null;
            }

            return config;
        }

        /// <summary>
        /// Must be called before any other method that reaches the host. Calling it again replaces
        /// the host, progid and version for every user of the shared instance.
        /// </summary>
        public void Load(ILogoPluginHost host, string progId, RestServiceType restServiceType)
        {
            try
            {
                _host = host;

                _progId = progId;

                _restServiceVersion = GetRestServiceVersion(restServiceType);
            }
            catch (Exception ex) { }
        }

        public delegate void EventRaised(EventRequest data);

        public event EventRaised OnEventRaised;

        /// <summary>
        /// Forwards a host event to all subscribers and does nothing when there are none. If a
        /// handler throws, later handlers in the invocation list are not called and the exception
        /// is swallowed.
        /// </summary>
        public void ProcessEvent(EventRequest data)
        {
            try
            {
                if (OnEventRaised != null)
                    OnEventRaised(data);
            }
            catch (Exception ex)
            {
            }
        }

        public delegate void ExecuteActionRaised(JObject data);

        public event ExecuteActionRaised OnExecuteActionRaised;

        /// <summary>
        /// Same forwarding for host actions; the parsed JSON object is handed to subscribers as
        /// received.
        /// </summary>
        public void ProcessExecuteAction(JObject data)
        {
            try
            {
                if (OnExecuteActionRaised != null)
                    OnExecuteActionRaised(data);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// refId defaults to Constants.DefaultEmptyRefId ("0"). It returns the host's raw reply, or
        /// an empty string on failure.
        /// </summary>
        public string OpenForm(string formId, string refId = Constants.DefaultEmptyRefId)
        {
            try
            {
                var req = new HostExecutionReq { actType = HostActionType.openForm.ToString(), formId = formId, refId = refId };

                return _host.ExecuteAction(req.Serialize());
            }
            catch (Exception ex)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Has no try block, so a null data argument or a helper that was never loaded throws to
        /// the caller instead of returning empty. The lookup definition is serialized to a JSON
        /// string and nested inside the request's NetLookUp field.
        /// </summary>
        public string OpenLookUp(NetsisNetLookUp data)
        {
            var req = new HostExecutionReq { actType = "openLookUp", NetLookUp = data.Serialize() };

            return _host.ExecuteAction(req.Serialize());
        }

        #region REST SERVICES

        /// <summary>
        /// Sends a REST request through the host and returns its raw reply, or an empty string when
        /// no version is available or anything throws. Example: after Load with
        /// LogoObjectsRestService, _restServiceVersion is "v1", so RestCall(RestMethod.GET, url,
        /// null) sends restApiVer "v1" and firmId "0", while passing restApiVersion "v2" sends
        /// "v2".
        /// </summary>
        public string RestCall(RestMethod method, string urlPram, string content, string restApiVersion = "", string firmNo = Constants.DefaultEmptyFirmNo, string username = "", string password = "")
        {
            string apiVersion;
            try
            {
                // If there is neither an explicit version nor one from Load, the request cannot be
                // built. The throw lands in the catch below and becomes an empty string.
                if (String.IsNullOrEmpty(restApiVersion) && string.IsNullOrEmpty(_restServiceVersion))
                    throw new Exception("Rest versiyon bilgisi ya da AppInit rest servis tipi set edilmelidir");

                apiVersion = !String.IsNullOrEmpty(restApiVersion) ? restApiVersion : _restServiceVersion;

                var req = new HostExecutionReq
                {
                    actType = HostActionType.restApi.ToString(),
                    restMethod = method.ToString(),
                    urlParam = urlPram,
                    content = content,
                    restApiVer = apiVersion,
                    firmId = firmNo,
                    progId = _progId,
                    username = username,
                    password = password
                };

                return _host.ExecuteAction(req.Serialize());
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Typed variant: sends the same request and parses the reply into
        /// HostRestCallResult&lt;T&gt;. It returns null for an empty reply, a missing version or a
        /// reply that fails to parse, so null does not say which of these happened. Check
        /// HasSucceeded on a non-null result.
        /// </summary>
        public HostRestCallResult<T> RestCall<T>(RestMethod method, string urlPram, string content, string restApiVersion = "", string firmNo = Constants.DefaultEmptyFirmNo, string username = "", string password = "")
        {
            string apiVersion;
            try
            {
                if (String.IsNullOrEmpty(restApiVersion) && string.IsNullOrEmpty(_restServiceVersion))
                    throw new Exception("Rest versiyon bilgisi ya da AppInit rest servis tipi set edilmelidir");

                apiVersion = !String.IsNullOrEmpty(restApiVersion) ? restApiVersion : _restServiceVersion;


                var req = new HostExecutionReq
                {
                    actType = HostActionType.restApi.ToString(),
                    restMethod = method.ToString(),
                    urlParam = urlPram,
                    content = content,
                    restApiVer = apiVersion,
                    firmId = firmNo,
                    progId = _progId,
                    username = username,
                    password = password
                };

                var _result = _host.ExecuteAction(req.Serialize());

                return (!string.IsNullOrEmpty(_result)) ? JsonConvert.DeserializeObject<HostRestCallResult<T>>(_result) : null;
            }
            catch
            {
                return null;
            }
        }

        #endregion REST SERVICES

        /// <summary>
        /// Asks the host to load a dynamic report from path with the given passwords and author.
        /// The reply is parsed as in the typed RestCall, giving null on an empty reply or any
        /// exception.
        /// </summary>
        public HostRestCallResult<string> ExecuteReport(string path, string password, string author, string editPassword)
        {
            try
            {
                var req = new HostExecutionReq { actType = HostActionType.loadDynamicReport.ToString(), password = password, path = path, author = author, editPassword = editPassword };

                var _result = _host.ExecuteAction(req.Serialize());

                return (!string.IsNullOrEmpty(_result)) ? JsonConvert.DeserializeObject<HostRestCallResult<string>>(_result) : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the host's upload dialog; the request carries only actType. Result handling
        /// matches ExecuteReport.
        /// </summary>
        public HostRestCallResult<string> UploadFileDialog()
        {
            try
            {
                var req = new HostExecutionReq { actType = HostActionType.uploadFile.ToString() };
                var _result = _host.ExecuteAction(req.Serialize());

                return (!string.IsNullOrEmpty(_result)) ? JsonConvert.DeserializeObject<HostRestCallResult<string>>(_result) : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Asks the host for a download dialog for filePath; null on an empty reply or failure.
        /// </summary>
        public HostRestCallResult<string> DownloadFileDialog(string filePath)
        {
            try
            {
                var req = new HostExecutionReq { actType = HostActionType.downloadFile.ToString(), path = filePath };

                var _result = _host.ExecuteAction(req.Serialize());

                return (!string.IsNullOrEmpty(_result)) ? JsonConvert.DeserializeObject<HostRestCallResult<string>>(_result) : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Asks the host to show the PDF at filePath; null on an empty reply or failure.
        /// </summary>
        public HostRestCallResult<string> ShowPdfFileDialog(string filePath)
        {
            try
            {
                var req = new HostExecutionReq { actType = HostActionType.showPDFFile.ToString(), path = filePath };

                var _result = _host.ExecuteAction(req.Serialize());

                return (!string.IsNullOrEmpty(_result)) ? JsonConvert.DeserializeObject<HostRestCallResult<string>>(_result) : null;
            }
            catch
            {
                return null;
            }
        }
    }
}
