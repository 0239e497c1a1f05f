/*
 * Holds the server address read from the application settings and the fixed request names the
 * client works with, as mutable static strings shared by the whole process; DOMAIN is built from
 * SERVER once, when the class is first used.
 */
using Newtonsoft.Json;
using System.Configuration;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

class ApiFunction
{
    /// <summary>
    /// Address of the provider's server (setting ServerAddress), with its trailing slash.
    /// </summary>
    internal static string SERVER = ConfigurationManager.AppSettings["ServerAddress"];
    /// <summary>
    /// Static field initializers run in textual order, so SERVER is already set here; a
    /// ServerAddress of X/ gives X/api/, and a missing setting gives just api/.
    /// </summary>
    internal static string DOMAIN = SERVER + "api/";
    internal static string SERVICE = "service";
    internal static string GEN_KEY_FSMS_CORECA = "gen-p12-fsms-coreca-v5";
    internal static string UPDATE_STATUS_GEN_KEY_FSMS_CORECA = "update-status-gen-key-fsms-coreca";
    internal static string GET_REQUEST_LOCK_TOKEN = "get-request-lock-token";
    internal static string PUSH_LIST_CERTTIFICATE = "push-list-certificate";
    internal static string UPDATE_REQUEST_LOCK_TOKEN = "update-request-lock-token";
    internal static string UPDATE_REQUEST_DELETE_CERT = "update-request-del-cert";
    internal static string GET_REQUEST_DEL_CERT = "get-request-del-cert-v1";
    internal static string ADD_LOG = "add-log";
    internal static string GET_TOKEN_NUMBER = "get-token-number";
    internal static string GET_MESSAGE_LIST = "get-message-list";
    internal static string GET_MESSAGE_LIST_BY_CERT = "get-message-list-by-cert";
    internal static string EXTEND_FSMS_CORECA = "extend-fsms-coreca";
}
