/*
 * Runs a hidden tray form that watches for hardware signing tokens and, when one is plugged in,
 * works through that token and its certificates with a REST service. The constructor loads
 * globals, checks for updates and starts one BackgroundWorker per entry in
 * TokenVersionSettings.tokens. It then shows the startup message list. Each worker runs
 * eVentToken, which loads that token type's PKCS#11 library, blocks on slot events, and on
 * insertion calls ProcessToken, checkUpdate and the confirm dialog in that order. Globals.Instance
 * holds the current session, serial and token version; the workers write it and the tray click
 * handler reads it.
 */
using fisca.Properties;
using Microsoft.Toolkit.Uwp.Notifications;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Net.Pkcs11Interop.HighLevelAPI;


namespace fisca
{
	/// <summary>
	/// The form stays minimized and hidden; it owns the tray icon and gives the token watchers a
	/// Created flag to wait on.
	/// </summary>
	public class Main : Form
	{
		private NotifyIcon notifyIcon1;

        /// <summary>
        /// One worker per configured token type, sized from TokenVersionSettings.tokens.Count when
        /// the form is built, so the constructor's loop fills every element exactly once.
        /// </summary>
        private BackgroundWorker[] bgs = new BackgroundWorker[TokenVersionSettings.tokens.Count];

        /// <summary>
        /// These four provider names are compared case-insensitively in GetCertificateInToken to
        /// pick store certificates whose keys sit on a supported token.
        /// </summary>
        private const string providerNameV4 = "NORLELIO-CA Token CSP V4.0";

        private const string providerNameV3 = "NORLELIO-CA Token CSP V3.0";

        private const string providerNameV2 = "NORLELIO-CA STX CSP v1.0";

        private const string providerNameV1 = "NORLELIO-CA Secure Token CSP v1.0";

        /// <summary>
        /// Gates every BSInfo.WriteLog call in this class; the constructor sets it to true.
        /// </summary>
        private bool debug = false;

		/// <summary>
		/// Set to true once the startup message list has been shown.
		/// </summary>
		private bool popup = false;

		private IContainer components = null;

		private ToolStripMenuItem kiểmTraPhiênBảnToolStripMenuItem;

        private bool isProcessed = false;

		/// <summary>
		/// Order matters: LoadGlobals runs first because the startup request reads
		/// Globals.Instance, and InitializeComponent comes before checkUpdate, which passes this
		/// form to AskQuestion as owner. OnActivated registers the toast click handler before any
		/// toast can be raised.
		/// </summary>
		public Main(bool commandLineMode)
		{
            debug = true;
            Globals.Instance.LoadGlobals();
            InitializeComponent();
            OnActivated();
            // The update check runs synchronously here, so any update question appears before a
            // token watcher is started.
            checkUpdate(false);
            int bgIndex = 0;
            foreach (Token token in TokenVersionSettings.tokens)
            {
                bgs[bgIndex] = new BackgroundWorker();
                bgs[bgIndex].WorkerReportsProgress = true;
                bgs[bgIndex].WorkerSupportsCancellation = true;
                bgs[bgIndex].DoWork += new DoWorkEventHandler(Bg_DoWork);
                // Each worker gets its Token as the argument; Bg_DoWork never returns because
                // eVentToken loops forever.
                bgs[bgIndex].RunWorkerAsync(token);
                bgIndex++;
            }

            DateTime timeClickIconSupport = DateTime.Now;
            if (!popup)
            {
                try
                {
                    // The startup request sends the machine's hardware details and the app
                    // version; the reply's messages and config feed FrmNotify.
                    ResponseModel response = RestfulAPI.Call(ApiFunction.GET_MESSAGE_LIST, new RequestModel
                    {
                        SnCert = "abc",
                        Parameter = new Parameter
                        {
                            CHIP = Globals.Instance.CHIP,
                            MAC = Globals.Instance.MAC,
                            RAM = Globals.Instance.RAM,
                            OS = Globals.Instance.OS,
                            VersionApp = Globals.Instance.AppVersion,
                            UuidHardware = Globals.Instance.UUIDHardware

                        }
                    });
                    if (null != response)
                    {
                        List<Message> messages = response.messages;
                        if (null != messages)
                        {

                            // indexImg follows the foreach position, so messages[indexImg] is the
                            // same entry as mess.
                            int indexImg = 0;
                            foreach (Message mess in messages)
                            {
                                if (mess.image != null)
                                {
                                    // Image bytes go to a temp file under a fresh GUID name so two
                                    // messages never share a file; the entry keeps the path and
                                    // drops the bytes, so FrmNotify gets paths rather than raw
                                    // data.
                                    string filename_img = Guid.NewGuid().ToString();
                                    string imgPath = writeImageToTemp(filename_img, mess.image);
                                    messages[indexImg].imageUrl = imgPath;
                                    messages[indexImg].image = null;
                                }

                                indexImg += 1;
                            }
                            Message[] mas = messages.ToArray();
                            messages = null;
                            // Messages are ordered by MyObjectComparer before they are shown.
                            Array.Sort(mas, new MyObjectComparer());

                            FrmNotify notify = new FrmNotify(mas.ToList(), response.config);
                            mas = null;
                            // ShowDialog is modal, so the constructor does not return until the
                            // list is closed.
                            if (notify.ShowDialog() == DialogResult.Cancel)
                            {
                                notify.Close();
                            }
                            popup = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failed call, temp write or dialog is only logged; the form still starts.
                    if (debug) BSInfo.WriteLog("[SHOW LIST MESSAGE ERROR] " + e.Message);
                }
            }
        }
        private void Bg_DoWork(object sender, DoWorkEventArgs e)
        {
            Token token = (Token)e.Argument;
            eVentToken(token);
        }


  

        /// <summary>
        /// Watches one token type forever. The outer loop retries every ten seconds, either until
        /// the library file exists or after any exception escapes the inner loop; in that case the
        /// using block disposes the module and it is loaded again. The inner loop handles one slot
        /// event per pass.
        /// </summary>
        private void eVentToken(Token token)
        {
            // Wait until Application.Run shows the form: the watcher's popups and questions must not race the start's.
            while (!Created) Thread.Sleep(100);
            while (true)
            {
                if (File.Exists(token.dllName))
                {
                    if (debug) BSInfo.WriteLog("[eVentToken] [" + token.ver.ToString() + "] dll exits.");
                    try
                    {
                        using (Pkcs11 pkcs11 = new Pkcs11(token.dllName, false))
                        {
                            int monitorCount = 1;
                            while (true)
                            { 
                                List<Slot> list = null;
                                try
                                {
                                    if (debug) BSInfo.WriteLog("[eVentToken] [" + token.ver.ToString() + "] begin waitForTokenInsertion.");
                                    // Blocks until the library reports a slot event; a failure is
                                    // logged and treated like an empty list.
                                    list = waitForTokenInsertion(pkcs11);
                                }
                                catch (Exception ex)
                                {
                                    if (debug) BSInfo.WriteLog("[eVentToken] [" + token.ver.ToString() + "] waitForTokenInsertion error: " + ex.Message);
                                }
                                // An empty list means no token is present after the event, which
                                // is how a removal shows up here.
                                if (list != null && list.Count > 0)
                                {
                                    if (debug) BSInfo.WriteLog("[eVentToken] [" + token.ver.ToString() + "] found slot length: " + list.Count.ToString());
                                    // When several slots hold a token, the last one in the list is
                                    // used. Its session is kept in Globals for the tray window and
                                    // is the one ProcessToken uses for SO login, PIN setup and
                                    // deletion.
                                    Session session = list[list.Count - 1].OpenSession(false);
                                    Globals.Instance.versiontoken = token.ver.ToString();
                                    Globals.Instance.sessionCurrent = session;
                                    string serial = list[list.Count - 1].GetTokenInfo().SerialNumber;
                                    // The token info serial can carry trailing NUL padding, which
                                    // is trimmed before it is stored or sent.
                                    serial = serial.TrimEnd('\0');
                                    Globals.Instance.sntoken = serial;

                                    if (debug) BSInfo.WriteLog("[eVentToken] [" + token.ver.ToString() + "] slot info: " + serial);
                                    showNotify(serial, token.ver.ToString());

                                    // A second message list is fetched on every insertion and
                                    // shown the same way as at startup: images go to temp files,
                                    // the list is sorted, and the dialog is modal.
                                    ResponseModel response = RestfulAPI.Call(ApiFunction.GET_MESSAGE_LIST, new RequestModel
                                    {
                                        SnCert = "ok",
                                    });
                                    if (null != response)
                                    {
                                        List<Message> messages = response.messages;
                                        if (null != messages)
                                        {

                                            int indexImg = 0;
                                            foreach (Message mess in messages)
                                            {
                                                if (mess.image != null)
                                                {
                                                    string filename_img = Guid.NewGuid().ToString();
                                                    string imgPath = writeImageToTemp(filename_img, mess.image);
                                                    messages[indexImg].imageUrl = imgPath;
                                                    messages[indexImg].image = null;
                                                }

                                                indexImg += 1;
                                            }

                                            Message[] mas = messages.ToArray();
                                            messages = null;
                                            Array.Sort(mas, new MyObjectComparer());

                                            FrmNotify notify = new FrmNotify(mas.ToList(), response.config);
                                            mas = null;
                                            if (notify.ShowDialog() == DialogResult.Cancel)
                                            {
                                                notify.Close();
                                            }

                                        }
                                    }

                                    // ProcessToken runs first, then an update check without
                                    // messages. After a five-second pause the user certificate
                                    // store is scanned for certificates to confirm.
                                    ProcessToken(session, serial, token.ver.ToString());
                                    checkUpdate(false);
                                    Thread.Sleep(5000);
                                    List<X509Certificate2> certs = GetCertificateInToken();
                                    if (certs.Count != 0) ShowFrmConfirm(certs);
                                    isProcessed = false;
                                }
                                else
                                {
                                    if (debug) BSInfo.WriteLog("[eVentToken] [" + token.ver.ToString() + "] not found slot: Globals null.");
                                    // Every watcher wakes on slot events, but only the one whose
                                    // version owns the globals clears them. For example, if
                                    // versiontoken names another type, this watcher just goes back
                                    // to waiting and leaves that token's session in place.
                                    if (Globals.Instance.versiontoken != token.ver.ToString()) continue;
                                    Globals.Instance.versiontoken = string.Empty;
                                    Globals.Instance.sessionCurrent = null;
                                    Globals.Instance.sntoken = string.Empty;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reached when loading the library fails or a step such as OpenSession,
                        // GetTokenInfo or ProcessToken throws. The module is disposed on the way
                        // out and reloaded after the ten-second wait.
                        if (debug) BSInfo.WriteLog("[eVentToken] [" + token.ver.ToString() + "] Exception: " + ex.Message);
                    }
                }
                else
                {
                    if (debug) BSInfo.WriteLog("[eVentToken] [" + token.ver.ToString() + "] dll not exits , delay 10 secons.");
                }
                Thread.Sleep(new TimeSpan(0, 0, 10));
            }
        }


        /// <summary>
        /// WaitForSlotEvent is called with false as its first argument, so it blocks; its out
        /// values are ignored. The returned list comes from GetSlotList(true), which holds only
        /// slots with a token present, so it reflects presence after any event, whether an
        /// insertion or a removal.
        /// </summary>
        protected static List<Slot> waitForTokenInsertion(Pkcs11 pkcs11Module)
		{
			bool tokenPresent = false;
			ulong slotId;
			pkcs11Module.WaitForSlotEvent(false, out tokenPresent, out slotId);
			List<Slot> slots = pkcs11Module.GetSlotList(true);
			return slots;
        }

        /// <summary>
        /// Drives the server-side work for one inserted token: first an optional unlock, then
        /// per-certificate messages, contract notices and deletion requests, and finally a push of
        /// all certificate summaries. Each server call has its own try so that one failure does not
        /// stop the rest.
        /// </summary>
        private async void ProcessToken(Session session, string snToken, string tokenVersion)
        {
           

            string err = string.Empty;

            ResponseModel resp;
            try
            {
                resp = RestfulAPI.Call(ApiFunction.GET_REQUEST_LOCK_TOKEN, new RequestModel()
                {
                    SNToken = snToken,
                    tokenVersion = tokenVersion    
                });
                if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [GRLT] code: " + resp.ResponseCode + ",lock: " + resp.isLock.ToString());
            }
            catch (Exception e)
            {
                if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [GRLT] error: " + e.Message);
                // A failed lock query is turned into code 1001, so the unlock branch is skipped
                // but certificate processing still goes ahead.
                resp = new ResponseModel()
                {
                    ResponseCode = 1001
                };
            }


            if (resp.ResponseCode == 0)
            {
                // Unlock sequence: log in as SO with the server's SoPin, then InitPin with SetPin.
                // chk is true only if both succeed, and err carries the first failure text, which
                // is reported back.
                if (resp.isLock)
                {
                    bool chk = false;
                    if (TokenHeper.loginSO(session, resp.SoPin, out err))
                    {
                        string pin = resp.SetPin;
                        if (string.IsNullOrEmpty(pin)) err = "No SetPin sent";
                        else if (TokenHeper.InitPin(session, pin, out err))
                        {
                            chk = true;
                        }
                        else
                        {
                            if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [GRLT][InitPin] error: " + err);
                        }
                    }
                    else
                    {
                        if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [GRLT][loginSO] error: " + err);
                    }
                    // Logout runs whether or not the SO login worked.
                    TokenHeper.logout(session);

                    try
                    {
                        // Reports the unlock outcome; resp is replaced by this reply.
                        resp = RestfulAPI.Call(ApiFunction.UPDATE_REQUEST_LOCK_TOKEN, new RequestModel()
                        {
                            SNToken = snToken,
                            Status = chk,
                            Message = err,
                        });
                        if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [URLT] code: " + resp.ResponseCode + ", message: " + resp.ResponseMessage);
                    }
                    catch (Exception e)
                    {
                        if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [URLT] code: " + resp.ResponseCode + ", message: " + resp.ResponseMessage);
                    }
                }
            }

            // The list is also stored in Globals for GetCertificateInTokenv2. When it is null, no
            // summaries are built or pushed.
            List<X509Certificate2> arrCert = TokenHeper.getListCerificate(session, out err);
            Globals.Instance.arrCert = arrCert;
            if (arrCert != null)
            {
                // p has one element per certificate, and every loop pass fills p[i], so no element
                // is left null.
                Parameter[] p = new Parameter[arrCert.Count];
                int i = 0;
                foreach (X509Certificate2 cert in arrCert)
                {

                    try
                    {
                        // The certificate serial is upper-cased for every server call in this
                        // loop.
                        resp = RestfulAPI.Call(ApiFunction.GET_MESSAGE_LIST_BY_CERT, new RequestModel
                        {
                            SnCert = cert.SerialNumber.ToUpper(),
                        });



                        if (null != resp)
                        {
                          
                            if (resp.ResponseCode == 0)
                            {
                                // isExtend brings up the extension dialog with the server's
                                // template and contact URL for this certificate.
                                if (resp.isExtend)
                                {
                                    string url = resp.urlZalo;
                                    FrmNotify_Extend frm = new FrmNotify_Extend("", resp.templateExtend, url, cert);
                                    if (frm.ShowDialog() == DialogResult.OK)
                                    {
                                        
                                    }
                                }

                                List<Message> messages = resp.messages;
                                if (null != messages)
                                {
                                    // Each returned message is shown as its own modal dialog, in
                                    // list order.
                                    foreach (Message message in messages)
                                    {
                                        FrmNotify_v2 notify_V2 = new FrmNotify_v2(message.title, message.message, message.url);
                                        notify_V2.ShowDialog();
                                    }
                                }
                            }


                        }
                    }
                    catch (Exception e)
                    {
                        if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [show_message] code: " + resp.ResponseCode + ", message: " + resp.ResponseMessage);
                    }

                    // Resetting resp means a null reply (through ??) or a failed call leaves a
                    // default model. Flags such as isDel and the from/to fields then never carry
                    // over from the message-list reply.
                    resp = new ResponseModel();
                    try
                    {

                        resp = RestfulAPI.Call(ApiFunction.GET_REQUEST_DEL_CERT, new RequestModel()
                        {
                            SNToken = snToken,
                            tokenVersion = tokenVersion,
                            SnCert = cert.SerialNumber.ToUpper()
                        }) ?? resp;

                        // The notice and toast need both ends of the contract period.
                        if (!(string.IsNullOrEmpty(resp.from) || string.IsNullOrEmpty(resp.to)))
                        {
                            // 'to' must use the invariant-culture M/d/yyyy hh:mm:ss tt format:
                            // month and day without leading zeros, a 12-hour clock and AM/PM. A
                            // mismatch throws FormatException, which the catch below logs, and
                            // both the notice and the toast are skipped.
                            DateTime to = DateTime.ParseExact(resp.to, "M/d/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture);
                            TimeSpan difference = to - DateTime.Now;
                            // Days truncates toward zero: 10 days and 3 hours left gives 10, 5
                            // hours left gives 0, and 1 day and 2 hours past gives -1.
                            int numberOfDays = difference.Days;
                            // Example: with resp.day 30 and 10 days left, the dialog appears. At 0
                            // or fewer days istemplate is used instead, and if istemplate is null
                            // the code falls back to template.
                            if (numberOfDays <= resp.day)
                            {

                                string title = "Thông báo thời hạn chữ ký số";
                                string temp = resp.template;

                                if(numberOfDays <= 0) temp = resp.istemplate;


                                // The {mst} placeholder gets the tax or ID number from the
                                // subject, and {day} gets the remaining day count, which may be
                                // negative.
                                string message  = (temp ?? resp.template).Replace("{mst}", GetMST(cert.Subject)).Replace("{day}", numberOfDays.ToString());
                                FrmNotify_v2 notify_V2 = new FrmNotify_v2(title , message, resp.urlZalo);
                                notify_V2.ShowDialog();
                            }

                            // The toast is shown for every certificate that has a contract period,
                            // whatever the day count. Its button carries urlZalo as the "action"
                            // argument, which the OnActivated handler opens.
                            ToastContentBuilder builder = new ToastContentBuilder()
                            .SetToastDuration(ToastDuration.Long)
                            .AddButton(new ToastButton()
                        .SetContent("Bấm để liên hệ")
                                    .AddArgument("action", resp.urlZalo)
                                    .SetBackgroundActivation())
                                    .AddText("Thông tin chữ ký số NORLELIO CA - MST: " + GetMST(cert.Subject))
                                    .AddToastActivationInfo("app-defined-args", ToastActivationType.Foreground)
                                    .AddText("Thời hạn sử dụng chữ ký số đến: " + cert.NotAfter.ToString("dd/MM/yyyy") + "\nThời hạn hợp đồng đến: " + to.ToString("dd/MM/yyyy") + "\n");
                            builder.Show();


                        }

                        if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [GRDC] code: " + resp.ResponseCode + ", message: " + resp.ResponseMessage + ",isDel: " + resp.isDel.ToString()); 
                    }
                    catch (Exception e) 
                    {
                        if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [GRDC] error: " + e.Message);
                    }

                    // A server deletion request needs user confirmation. On OK the certificate is
                    // deleted, the session logged out and success reported. Any exception brings
                    // up an error box and a failure report carrying the message and stack trace.
                    // Any other dialog result sends no report.
                    if (resp.isDel)
                        {
                        try
                        {
                            FrmConfirmDelete form = new FrmConfirmDelete(cert, session);
                            DialogResult frmdel = form.ShowDialog();
                            if (frmdel == DialogResult.OK)
                            {
                                TokenHeper.deleteCertificate(session, cert);
                                TokenHeper.logout(session);
                                MessageBox.Show("Xóa chứng thư số thành công", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                                try
                                {
                                    RestfulAPI.Call(ApiFunction.UPDATE_REQUEST_DELETE_CERT, new RequestModel()
                                    {
                                        SnCert = cert.SerialNumber.ToUpper(),
                                        Message = "[DEL CERT] [SUCCESS] => SN = " + cert.SerialNumber,
                                        Status = true,
                                    });
                                    if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [URDC] code: " + resp.ResponseCode + ", message: " + resp.ResponseMessage);
                                }
                                catch (Exception e) { if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [URDC] error: " + e.Message); }
                            }
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show("Có lỗi khi xóa chứng thư số", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);

                            try
                            {
                                RestfulAPI.Call(ApiFunction.UPDATE_REQUEST_DELETE_CERT, new RequestModel()
                                {
                                    SnCert = cert.SerialNumber.ToUpper(),
                                    Message = "[DEL CERT] [ERROR] => " + e.Message + " || " + e.StackTrace,
                                    Status = false,
                                });
                            }catch(Exception ex) { if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [URDC] error: " + ex.Message); }
                        }
                    }


                    // Summary pushed to the server: upper-cased serial, subject, simple name,
                    // validity bounds in yyyy-MM-dd HH:mm:ss, and the ID taken from the subject by
                    // GetMST.
                    p[i] = new Parameter()
                    {
                        SN = cert.SerialNumber.ToUpper(),
                        SubjectDN = cert.Subject,
                        CommonName = cert.GetNameInfo(X509NameType.SimpleName, false),
                        ValidDate = cert.NotBefore.ToString("yyyy-MM-dd HH:mm:ss"),
                        ExpiredDate = cert.NotAfter.ToString("yyyy-MM-dd HH:mm:ss"),
                        MST = GetMST(cert.Subject)
                    };
                    
                    i++;
                }
                try
                {
                    // One push after all certificates have been handled; a failure is only logged.
                    resp = RestfulAPI.Call(ApiFunction.PUSH_LIST_CERTTIFICATE, new RequestModel
                    {
                        SNToken = snToken,
                        tokenVersion = tokenVersion,
                        ArrayCert = p
                    });
                }
                catch (Exception e)
                {
                    if (debug) BSInfo.WriteLog("[ProcessToken] [" + tokenVersion + "] [PLC] error: " + e.Message);
                    resp = new ResponseModel()
                    {
                        ResponseCode = 1001
                    };
                }
            }
        }


        /// <summary>
        /// Static and registered on every Main construction. When a toast is clicked, its arguments
        /// are parsed and an "action" value is passed to Process.Start; any error from that launch
        /// is swallowed.
        /// </summary>
        public static void OnActivated()
        {
            ToastNotificationManagerCompat.OnActivated += toastArgs =>
            {
                ToastArguments args = ToastArguments.Parse(toastArgs.Argument);

                if (args.Contains("action"))
                {
                    string url = args.Get("action");
                    try
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                    catch (Exception e)
                    {

                    }
                }
            };
        }

        /// <summary>
        /// A balloon click opens a fixed support page in the default handler.
        /// </summary>
        private void notifyIcon1_BalloonTipClicked(object sender, EventArgs e)
        {
            Process.Start("https://support.example/g/group");
        }


        /// <summary>
        /// Scans the current user's personal store for certificates whose keys live on a supported
        /// hardware token and that the server accepts. Any failure opening the store returns an
        /// empty list, so callers can always read Count.
        /// </summary>
        private List<X509Certificate2> GetCertificateInToken()
        {
            try
            {
                X509Store x509Store;
                List<X509Certificate2> list = new List<X509Certificate2>();

                x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                x509Store.Open(OpenFlags.OpenExistingOnly);
                X509Certificate2Enumerator enumerator = x509Store.Certificates.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    X509Certificate2 current = enumerator.Current;
                    try
                    {
                        // Only the date part of NotBefore is compared, so any time on the cutoff
                        // day passes the check.
                        DateTime s = new DateTime(current.NotBefore.Year, current.NotBefore.Month, current.NotBefore.Day);
                        int result = DateTime.Compare(s, new DateTime(2021, 1, 1));
                        if (result < 0)
                        {
                            continue;
                        }


                        // The cast throws for keys that are not RSA CSP keys, and the inner catch
                        // then skips that certificate. A null key is skipped by the else branch.
                        RSACryptoServiceProvider rsaP = (RSACryptoServiceProvider)current.PrivateKey;
                        if (rsaP != null)
                        {
                            // All four names are lower-cased on both sides. The key must also
                            // report a hardware device, and the certificate must have a private
                            // key.
                            if ((rsaP.CspKeyContainerInfo.ProviderName.ToLower() == providerNameV4.ToLower() ||
                                rsaP.CspKeyContainerInfo.ProviderName.ToLower() == providerNameV3.ToLower() ||
                                rsaP.CspKeyContainerInfo.ProviderName.ToLower() == providerNameV2.ToLower() ||
                                rsaP.CspKeyContainerInfo.ProviderName.ToLower() == providerNameV1.ToLower()) &&
                                rsaP.CspKeyContainerInfo.HardwareDevice && current.HasPrivateKey)
                            {

                                RequestModel requestModel = new RequestModel
                                {
                                    RequestID = Guid.NewGuid().ToString(),
                                    FunctionName = "GetData",
                                    Parameter = new Parameter
                                    {
                                        SN = current.SerialNumber
                                    }
                                };

                                try
                                {
                                    // A "GetData" SERVICE call per candidate; only code 0 adds it.
                                    // A failed call shows an error box for that certificate, and
                                    // the scan goes on.
                                    ResponseModel responseModel = RestfulAPI.Call(ApiFunction.SERVICE, requestModel);
                                    if (responseModel.ResponseCode == 0)
                                    {
                                        list.Add(current);
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    WinFormsUtils.ShowError("Load Certificate Error: " + ex.Message);
                                }
                            }

                        }
                        else continue;
                    }
                    catch (Exception)
                    {
                    }
                }
                x509Store.Close();
                return list;
            }
            catch (Exception)
            {
                return new List<X509Certificate2>();
            }
        }

        /// <summary>
        /// Applies the same cutoff and server check to the certificates in
        /// Globals.Instance.arrCert, without the provider checks. It returns an empty list when
        /// arrCert is null and null when the outer try fails.
        /// </summary>
        private List<X509Certificate2> GetCertificateInTokenv2()
        {

            try
            {

                List<X509Certificate2> list = new List<X509Certificate2>();

                if (Globals.Instance.arrCert != null)
                {
                    foreach (X509Certificate2 current in Globals.Instance.arrCert)
                    {
                        try
                        {
                            DateTime s = new DateTime(current.NotBefore.Year, current.NotBefore.Month, current.NotBefore.Day);
                            int result = DateTime.Compare(s, new DateTime(2021, 1, 1));
                            if (result < 0)
                            {
                                continue;
                            }

                            RequestModel requestModel = new RequestModel
                            {
                                RequestID = Guid.NewGuid().ToString(),
                                FunctionName = "GetData",
                                Parameter = new Parameter
                                {
                                    SN = current.SerialNumber
                                }
                            };

                            try
                            {
                                ResponseModel responseModel = RestfulAPI.Call(ApiFunction.SERVICE, requestModel);
                                if (responseModel.ResponseCode == 0)
                                {
                                    list.Add(current);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                WinFormsUtils.ShowError("Load Certificate Error: " + ex.Message);
                            }

                        }
                        catch (Exception)
                        {
                        }
                    }

                }
                return list;
            }

            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Returns the text after the first MST:, CCCD: or CMND: tag found in the comma-separated
        /// subject. For example, "CN=A, OID=MST:0101" splits into "CN=A" and " OID=MST:0101", and
        /// the index of "MST:" plus 4 yields "0101".
        /// </summary>
        private string GetMST(string subject)
        {
            string result = string.Empty;
            string[] array = subject.Split(new char[]
            {
                    ','
            });
            for (int i = 0; i < array.Length; i++)
            {
                // Matching ignores case and checks the three tags in this order within each
                // segment; the first segment holding any of them wins. The returned value is not
                // trimmed.
                if (array[i].ToLower().Contains("mst:"))
                {
                    result = array[i].Substring(array[i].IndexOf("MST:", StringComparison.OrdinalIgnoreCase) + 4);
                    return result;
                }
                if (array[i].ToLower().Contains("cccd:"))
                {
                    result = array[i].Substring(array[i].IndexOf("CCCD:", StringComparison.OrdinalIgnoreCase) + 5);
                    return result;
                }
                if (array[i].ToLower().Contains("cmnd:"))
                {
                    result = array[i].Substring(array[i].IndexOf("CMND:", StringComparison.OrdinalIgnoreCase) + 5);
                    return result;
                }
            }
            // Empty when no segment carries a tag.
            return result;
        }

  

        /// <summary>
        /// Errors from building or showing the confirm dialog go to an error box instead of the
        /// caller.
        /// </summary>
        private void ShowFrmConfirm(List<X509Certificate2> certs)
        {
           try
            {
                FrmConfirm frmConfirm = new FrmConfirm(certs);
                if (frmConfirm.ShowDialog() == DialogResult.OK)
                {

                }
            }
           catch (Exception ex)
            {
                WinFormsUtils.ShowError(ex.Message);
            }
        }


        /// <summary>
        /// WriteAllBytes overwrites any existing file of that name in the temp folder.
        /// </summary>
        private string writeImageToTemp(string filename, byte[] datafile)
        {
            string path = Path.Combine(Path.GetTempPath(), filename);
            System.IO.File.WriteAllBytes(path, datafile);
            return path;
        }


        //FUNCTION UPDATE
        private void checkUpdate(bool showMessage)
        {
            // checkUpdate fetches the current version info and offers an update only when it is
            // newer. showMessage is false at startup and on insertion, so only the menu path
            // reports "no new version" or network problems to the user; every other error is just
            // logged.
            try
            {
                BS.Instance.DownloadCurrentVersionInfo();
                CurrentVersionInfo currentVersionInfo = BS.Instance.CurrentVersionInfo;
                // Version compares components numerically: 1.2.3 is lower than 1.2.10, so that
                // case offers the update.
                Version version = new Version(BSInfo.AppVersion);
                Version newVersion = new Version(currentVersionInfo.Version);
                // A version that is not newer is signalled by throwing
                // NotFoundNewVersionException, so it is handled in the same place as the other
                // outcomes.
                if (0 > version.CompareTo(newVersion))
                {

                    if (WinFormsUtils.AskQuestion(this, "Đã có bản cập nhật ứng dụng." + Environment.NewLine + "Bạn có muốn cập nhật?" + "\nNOTE: Update tính năng bù hạn chữ ký số.") == DialogResult.Yes)
                    {


                        Uri uri = new Uri(currentVersionInfo.DownloadUrl, UriKind.Absolute);
                        // Only absolute http or https URLs are accepted; anything else throws
                        // before a file is touched.
                        if (!uri.IsAbsoluteUri || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) throw new Exception("Invalid update URL");


                        string filename = "NORLELIO_Installer.exe";
                        string tempDirectory = System.IO.Path.GetTempPath();
                        string tempDownloadFolder = System.IO.Path.Combine(tempDirectory, "NORLELIO CA");
                        string tempDownloadFile = System.IO.Path.Combine(tempDownloadFolder, filename);

                        // The download folder is deleted and recreated, so only the new installer
                        // is in it.
                        if (Directory.Exists(tempDownloadFolder)) Directory.Delete(tempDownloadFolder, true);
                        Directory.CreateDirectory(tempDownloadFolder);

                        WriteData(uri, tempDownloadFile);
                        // Verification runs between download and launch, so an exception from
                        // either step skips the launch.
                        WinTrust.Verify(tempDownloadFile);


                        string command = "cmd /c \"" + tempDownloadFile + "\"";
                        bool showWindow = true;

                        // The installer path is quoted inside a cmd /c command handed to
                        // ProcessAsUser.Launch with a visible window.
                        ProcessAsUser.Launch(command, showWindow);

                    }
                    else
                        return;
                }
                else
                    throw new NotFoundNewVersionException();
            }
            catch (InternetFaildException ex)
            {
                if (debug) BSInfo.WriteLog("[checkUpdate] InternetFaildException");
                // InternetFaildException is reported to the user only on the menu path.
                if (showMessage) WinFormsUtils.ShowError("Vui lòng kiểm tra lại đường truyền Internet : " + ex.Message);
            }
            catch (NotFoundNewVersionException ex)
            {
                if (debug) BSInfo.WriteLog("[checkUpdate] NotFoundNewVersionException");
                if (showMessage) WinFormsUtils.ShowInfo(ex.Message);
                return;

            }
            catch (Exception ex)
            {
                if (debug) BSInfo.WriteLog("[checkUpdate] Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// True when the certificate expires within two months from now or has already expired.
        /// </summary>
        private bool checkCertificateNotify(X509Certificate2 x509Certificate2)
        {
            DateTime dateTime = DateTime.Now.AddMonths(2);
            if (x509Certificate2.NotAfter.CompareTo(dateTime) <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Downloads to the given path. On failure it shows an error box and rethrows, so
        /// checkUpdate logs the error and skips verification and launch.
        /// </summary>
        private void WriteData(Uri uri, string tempfile)
        {
            try
            {
                using (System.Net.WebClient webClient = new System.Net.WebClient())
                    webClient.DownloadFile(uri, tempfile);
            }
            catch (System.Exception ex)
            {
                WinFormsUtils.ShowError("Download application error: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Shows the installed version next to the server's latest; if fetching fails, "?" stands
        /// in for the latest.
        /// </summary>
        private void kiểmTraPhiênBảnToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Version version = new Version(BSInfo.AppVersion);
            string text = "?";
            try
            {
                BS.Instance.DownloadCurrentVersionInfo();
                CurrentVersionInfo currentVersionInfo = BS.Instance.CurrentVersionInfo;
                text = currentVersionInfo.Version;
            }
            catch (Exception)
            {
            }
            WinFormsUtils.ShowInfo("Phiên bản hiện tại : " + version.ToString() + "\nPhiên bản mới nhất : " + text);
        }

        /// <summary>
        /// Balloon shown for five seconds with the serial and version of the inserted token.
        /// </summary>
        public void showNotify(string serial, string version)
        {
            this.notifyIcon1.ShowBalloonTip(5000, "Plugin Token NORLELIO", "Token Serial : " + serial + ",Version : " + version + "  được cắm vào", ToolTipIcon.Info);
        }
        public void reloadToken()
        {
            FormCollection fc = Application.OpenForms;
            int MainProcessCounter = 0;
            foreach (Form frm in fc)
            {
                if (frm.Name == "MainProcess")
                {
                }
            }
            
        }

        /// <summary>
        /// Opens MainProcess only while a token session is held in Globals and no form named
        /// "MainProcess" is already open; otherwise it shows an information box.
        /// </summary>
        private void NotifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {

            FormCollection fc = Application.OpenForms;
            int MainProcessCounter = 0;
            if (Globals.Instance.sessionCurrent != null)
            {
                foreach (Form frm in fc)
                {
                    if (frm.Name == "MainProcess")
                    {
                        MainProcessCounter += 1;
                    }
                }
                if (MainProcessCounter == 0)
                {
                    MainProcess msgFrm = new MainProcess();
                    msgFrm.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("Token không được cắm vào!\nNếu token đã được cắm mà vẫn hiển thị thông báo này thì hãy liên hệ với tổng đài!","NORLELIO CA thông báo", MessageBoxButtons.OK,MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the tray icon, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets up the visible tray icon with its click and balloon handlers, and a minimized form
		/// left out of the taskbar whose Load and Resize handlers keep it hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.kiểmTraPhiênBảnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SuspendLayout();
			this.notifyIcon1.BalloonTipText = "Phần mềm hỗ trợ chữ ký số NORLELIO CA\r\n";
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "Phần mềm hỗ trợ chữ ký số NORLELIO CA";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon1_MouseClick);
			this.notifyIcon1.BalloonTipClicked += new System.EventHandler(this.notifyIcon1_BalloonTipClicked);
			// 
			// kiểmTraPhiênBảnToolStripMenuItem
			// 
			this.kiểmTraPhiênBảnToolStripMenuItem.Name = "kiểmTraPhiênBảnToolStripMenuItem";
			this.kiểmTraPhiênBảnToolStripMenuItem.Size = new System.Drawing.Size(182, 30);
			this.kiểmTraPhiênBảnToolStripMenuItem.Text = "Kiểm tra phiên bản";
			this.kiểmTraPhiênBảnToolStripMenuItem.Click += new System.EventHandler(this.kiểmTraPhiênBảnToolStripMenuItem_Click);
			// 
			// Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(264, 52);
			this.ControlBox = false;
			this.Icon = fisca.Properties.Resources.favicon;
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.Name = "Main";
			this.ShowInTaskbar = false;
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.ResumeLayout(false);
		}



		/// <summary>
		/// Manual version of the confirm step run after insertion; it reports when the store scan
		/// finds nothing.
		/// </summary>
		private void confirmClick(object sender, EventArgs e)
		{
			List<X509Certificate2> certs = GetCertificateInToken();
			if (certs.Count != 0) ShowFrmConfirm(certs);
			else WinFormsUtils.ShowInfo("Không tìm thấy CTS cần xác nhận");
		}

		/// <summary>
		/// Update check that tells the user about every outcome.
		/// </summary>
		private void updateClick(object sender, EventArgs e)
		{
			checkUpdate(true);
		}
        /// <summary>
        /// Any resize, including minimizing, hides the form, so only the tray icon stays visible.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            this.Hide();
            if (this.WindowState == FormWindowState.Normal)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// A form that opens in the normal state is minimized and hidden on load.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Normal)
            {
                this.WindowState = FormWindowState.Minimized;
                this.Hide();
            }
        }
    }
}
