/*
 * Runs the main window. A background worker watches the shared Globals token serial and closes the
 * form once the plugged-in token changes or disappears, while tree-node clicks switch which
 * right-hand panel is visible. Certificate details come from Globals.Instance.arrCert, whose order
 * must match the combo box items because the selected index is used to look certificates up. A
 * certificate reaches the token through the current PKCS#11 session in one of two ways. Offline, a
 * Base64 file is decrypted with a password-derived AES key salted by the token serial; online, a
 * PKCS#12 is requested from a service and the outcome is reported back. An update panel compares
 * the running version with the offered one, then downloads, verifies and launches an installer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Net.Pkcs11Admin.WinForms.Dialogs;
using System.Text;
using Net.Pkcs11Interop.Common;
using System.IO;
using System.Net.Sockets;
using System.Net;

namespace fisca
{
    public partial class MainProcess : Form
    {
        /// <summary>
        /// Provider names that a certificate's private-key CSP must match, case-insensitively, for
        /// GetCertificateInToken to keep it. Changing a string here changes which certificates are
        /// offered for confirmation.
        /// </summary>
        private const string providerNameV4 = "FPT-CA Token CSP V4.0";
        private const string providerNameV3 = "FPT-CA Token CSP V3.0";
        private const string providerNameV2 = "FPT-CA STX CSP v1.0";
        private const string providerNameV1 = "FPT-CA Secure Token CSP v1.0";

        /// <summary>
        /// Runs Bg_DoWork, the token watch loop, which is started once from the constructor. Its
        /// completion closes the form.
        /// </summary>
        private BackgroundWorker bg = new BackgroundWorker();
        /// <summary>
        /// Signature used by AddComboItem to re-enter itself on the combo box's UI thread.
        /// </summary>
        delegate void AddComboItemCallback(ComboBox b, string t);
        /// <summary>
        /// Token serial captured when the form is created. evReloadToken compares it with
        /// Globals.Instance.sntoken to detect that a different token was inserted.
        /// </summary>
        string serial = string.Empty;
        /// <summary>
        /// Called from the worker thread through evReloadToken, so the write is marshalled with a
        /// synchronous Invoke that re-enters this same method on the UI thread.
        /// </summary>
        private void SetTextSerial(string text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.txt_info_serial.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetTextSerial);
                this.txt_info_serial.Invoke(d, new object[] { text });
            }
            else
            {
                this.txt_info_serial.Text = text;
            }
        }
        /// <summary>
        /// Shared signature for the three text setters, so each can pass itself to Invoke.
        /// </summary>
        private delegate void SetTextCallback(string text);
        /// <summary>
        /// Same marshalling pattern as SetTextSerial, applied to the token version box.
        /// </summary>
        private void SetTextVersion(string text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.txt__info_version.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetTextVersion);
                this.txt__info_version.Invoke(d, new object[] { text });
            }
            else
            {
                this.txt__info_version.Text = text;
            }
        }

        /// <summary>
        /// Same marshalling pattern, applied to the token name box.
        /// </summary>
        private void SetTextName(string text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.txt_info_name.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetTextName);
                this.txt_info_name.Invoke(d, new object[] { text });
            }
            else
            {
                this.txt_info_name.Text = text;
            }
        }

        /// <summary>
        /// Adds a string to any combo box from any thread. Off the UI thread it re-invokes itself
        /// with both arguments; on it, the item is appended directly.
        /// </summary>
        public void AddComboItem(ComboBox p_oCombo, string p_strValue)
        {
            if (p_oCombo.InvokeRequired)
            {
                AddComboItemCallback d = new AddComboItemCallback(AddComboItem);
                p_oCombo.Invoke(d, new object[] { p_oCombo, p_strValue });
            }
            else p_oCombo.Items.Add(p_strValue);
        }
        public MainProcess()
        {
            InitializeComponent();
            // The serial is captured before the worker starts, so the first evReloadToken call
            // sees a matching value instead of a change.
            serial = Globals.Instance.sntoken;
            this.bg.WorkerReportsProgress = true;
            this.bg.WorkerSupportsCancellation = true;
            this.bg.DoWork += new DoWorkEventHandler(this.Bg_DoWork);
            this.bg.RunWorkerCompleted += Bg_RunWorkerCompleted;
            // Starts the watch loop immediately; the argument reaches DoWork as e.Argument.
            this.bg.RunWorkerAsync(4000);
            // Phiên bản hiện tại
            lb_cn_vercurent.Text = BSInfo.AppVersion;
            // Version parsing throws FormatException on a malformed string, which would abort
            // construction.
            Version ver_current = new Version(BSInfo.AppVersion);
            // Without server version info the update button stays disabled, so
            // btn_cn_update_Click, which reads DownloadUrl from that info, cannot be triggered.
            if (BS.Instance.CurrentVersionInfo == null)
            {
                btn_cn_update.Enabled = false;
                lb_cn_trangthai.Text = "Kiểm tra đường truyền mạng";
            }
            else
            {
                Version ver_app = new Version(BS.Instance.CurrentVersionInfo.Version);
                lb_cn_versionserver.Text = ver_app.ToString();
                // Version compares component by component, so 1.2.10 is greater than 1.2.9; a
                // newer server build enables the update button.
                if (ver_current < ver_app)
                {
                    btn_cn_update.Enabled = true;
                    lb_cn_trangthai.Text = "Cần cập nhật phiên bản mới";
                }
                else
                {
                    btn_cn_update.Enabled = false;
                    lb_cn_trangthai.Text = "Phiên bản đang dùng đã là mới nhất";
                }
            }
        }

        /// <summary>
        /// Runs when Bg_DoWork returns, that is, when evReloadToken reported a changed or absent
        /// token or an exception ended the loop. The form then closes itself.
        /// </summary>
        private void Bg_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Rebuilds the certificate combo from Globals.Instance.arrCert in array order, so item i
        /// always names arrCert[i]. Setting index 0 raises SelectedIndexChanged, which fills the
        /// detail boxes for the first certificate.
        /// </summary>
        private void LoadCerts()
        {
            cbb_dscts_dscert.Items.Clear();
            if (Globals.Instance.arrCert != null)
            {
                foreach (X509Certificate2 cert in Globals.Instance.arrCert)
                {
                    this.AddComboItem(cbb_dscts_dscert, cert.GetNameInfo(X509NameType.SimpleName, false));
                }
            }
            if (cbb_dscts_dscert.Items.Count > 0)
            {
                cbb_dscts_dscert.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Scans the comma-separated subject parts in order and returns the text after the first
        /// MST:, CCCD: or CMND: prefix, matched case-insensitively. If none is found it returns an
        /// empty string. Example: "CN=A, UID=MST:0101" gives part " UID=MST:0101"; IndexOf("MST:")
        /// is 5, so Substring(9) yields "0101".
        /// </summary>
        private string GetMST(string subject)
        {
            string mst = string.Empty;
            String[] spl = subject.Split(new Char[] { ',' });
            for (int i = 0; i < spl.Length; i++)
            {
                if (spl[i].ToLower().Contains("mst:"))
                {
                    mst = spl[i].Substring(spl[i].IndexOf("MST:", StringComparison.OrdinalIgnoreCase) + 4);
                    return mst;
                }
                else
                if (spl[i].ToLower().Contains("cccd:"))
                {
                    mst = spl[i].Substring(spl[i].IndexOf("CCCD:", StringComparison.OrdinalIgnoreCase) + 5);
                    return mst;
                }
                else
                if (spl[i].ToLower().Contains("cmnd:"))
                {
                    mst = spl[i].Substring(spl[i].IndexOf("CMND:", StringComparison.OrdinalIgnoreCase) + 5);
                    return mst;
                }
            }
            return mst;
        }
        private void cbb_dscts_dscert_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbb_dscts_dscert.Items.Count > 0)
            {
                // Looks the certificate up by the combo's selected index and relies on LoadCerts
                // having kept the same order. The serial is upper-cased and both validity dates
                // are shown in local time.
                X509Certificate2 select_item = Globals.Instance.arrCert[cbb_dscts_dscert.SelectedIndex];
                txt_dscts_tentb.Text = select_item.GetNameInfo(X509NameType.SimpleName, false);
                txt_dscts_mst.Text = GetMST(select_item.Subject);
                txt_dscts_serial.Text = select_item.SerialNumber.ToUpper();
                txt_dscts_nhl.Text = select_item.NotBefore.ToString("yyyy-MM-dd HH:mm:ss");
                txt_dscts_nhh.Text = select_item.NotAfter.ToString("yyyy-MM-dd HH:mm:ss");
                txt_dscts_tt.Text = getStatusCTS(select_item.NotBefore, select_item.NotAfter);
            }
        }
        /// <summary>
        /// Compares the validity window with the local clock. Before begin gives the not-yet-valid
        /// text, after end gives the expired text, and anything in between, including both
        /// boundaries, gives the valid text.
        /// </summary>
        private string getStatusCTS(DateTime begin, DateTime end)
        {
            DateTime now = DateTime.Now;
            if (now.CompareTo(begin) < 0)
            {
                return "Chứng thư số chưa đến thời gian sử dụng.";
            }
            if (now.CompareTo(end) > 0)
            {
                return "Chứng thư số đã hết hạn.";
            }
            return "Chứng thư số còn hiệu lực";
        }
        /// <summary>
        /// Worker-thread loop that keeps calling evReloadToken while it returns true and exits on
        /// the first false. Exiting ends the worker and triggers Bg_RunWorkerCompleted, which
        /// closes the form; an exception ends the loop the same way after its stack trace is shown.
        /// </summary>
        private void Bg_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                while (true)
                {
                    if (evReloadToken() == false)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }
        /// <summary>
        /// Hides all six content panels, then shows the one matching tree node index 0 to 4. Any
        /// other index, such as 5 for the confirmation node, leaves every panel hidden.
        /// </summary>
        private void allpanelhide(int i)
        {
            p_genoff.Visible = false;
            p_infotoken.Visible = false;
            p_genonl.Visible = false;
            p_dscts.Visible = false;
            p_gioithieu.Visible = false;
            p_update.Visible = false;
            switch (i)
            {
                case 0: p_infotoken.Visible = true; break;
                case 1: p_genonl.Visible = true; break;
                case 2: p_genoff.Visible = true; break;
                case 3: p_gioithieu.Visible = true; break;
                case 4: p_update.Visible = true; break;
            }
        }

        /// <summary>
        /// Returns false, ending the watch loop, when a different serial has replaced the captured
        /// one or no token serial is present. Otherwise it adopts the current serial, refreshes the
        /// three info boxes through the marshalling setters and returns true. Example: captured "A"
        /// with Globals now "B" gives false; captured empty with Globals "A" stores "A" and gives
        /// true.
        /// </summary>
        public bool evReloadToken()
        {
            string label = string.Empty;
            if (!string.IsNullOrEmpty(serial) && serial != Globals.Instance.sntoken)
            {
                return false;
            }
            else
            {
                if (!string.IsNullOrEmpty(Globals.Instance.sntoken))
                {
                    label = "Token Orbis CA";
                    serial = Globals.Instance.sntoken;
                }
                else
                {
                    return false;
                }
                SetTextSerial(Globals.Instance.sntoken);
                SetTextVersion(Globals.Instance.versiontoken);
                SetTextName(label);
                return true;
            }
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Node 5 first collects qualifying certificates and opens the confirmation dialog,
            // then falls through to the panel switch like every other node.
            if (e.Node.Index == 5) //Xác nhận CKS
            {
                List<X509Certificate2> _certsFPT = GetCertificateInToken();
                if (_certsFPT.Count == 0)
                    WinFormsUtils.ShowInfo("Không tìm thấy CTS cần xác nhận");
                else
                    ShowFrmConfirm(_certsFPT);    
            }
            allpanelhide(e.Node.Index);
        }

        /// <summary>
        /// Collects personal-store certificates for the current user that pass every filter: issued
        /// on or after a fixed cutoff, holding an RSA CSP key from one of the four providers on a
        /// hardware device, and accepted by a GetData service call with ResponseCode 0. A
        /// certificate failing any check is skipped silently; only service call errors are shown.
        /// If opening the store fails, an empty list is returned.
        /// </summary>
        private List<X509Certificate2> GetCertificateInToken()
        {
            try
            {
                X509Store _store;
                List<X509Certificate2> _certs = new List<X509Certificate2>();
                _store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                _store.Open(OpenFlags.OpenExistingOnly);
                foreach (X509Certificate2 cert in _store.Certificates)
                {
                    try
                    {
                        // Only the date part of NotBefore is kept, so the cutoff comparison
                        // ignores time of day.
                        DateTime dtCTS = new DateTime(cert.NotBefore.Year, cert.NotBefore.Month, cert.NotBefore.Day);
                        int iFlagMatchDate = DateTime.Compare(dtCTS, new DateTime(2021, 1, 1));
                        if (iFlagMatchDate < 0)
                            continue;
                        // A key that is not an RSACryptoServiceProvider makes this cast throw, and
                        // the per-certificate catch turns that into a skip.
                        RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)cert.PrivateKey;
                        if (rsa != null && cert != null &&
                           (rsa.CspKeyContainerInfo.ProviderName.ToLower() == providerNameV4.ToLower() ||
                           rsa.CspKeyContainerInfo.ProviderName.ToLower() == providerNameV3.ToLower() ||
                           rsa.CspKeyContainerInfo.ProviderName.ToLower() == providerNameV2.ToLower() ||
                           rsa.CspKeyContainerInfo.ProviderName.ToLower() == providerNameV1.ToLower()) &&
                           rsa.CspKeyContainerInfo.HardwareDevice &&
                           cert.HasPrivateKey)
                        {
                            // Each request gets a fresh GUID as its ID and carries only the
                            // certificate serial.
                            RequestModel request = new RequestModel()
                            {
                                RequestID = Guid.NewGuid().ToString(),
                                FunctionName = "GetData",
                                Parameter = new Parameter()
                                {
                                    SN = cert.SerialNumber
                                }
                            };
                            try
                            {
                                ResponseModel responses = RestfulAPI.Call(ApiFunction.SERVICE, request);
                                if (responses.ResponseCode == 0)
                                {
                                    _certs.Add(cert);
                                }
                            }
                            catch (Exception e)
                            {
                                WinFormsUtils.ShowError("Load Certificate Error: " + e.Message);
                            }
                        }
                        else
                            continue;
                    }
                    catch (Exception ex)
                    {
                    }
                }
                _store.Close();
                return _certs;
            }
            catch (Exception ex)
            {
                return new List<X509Certificate2>();
            }

        }
        /// <summary>
        /// Opens FrmConfirm modally for the given certificates. The dialog result is not acted on,
        /// and any exception is shown to the user.
        /// </summary>
        private void ShowFrmConfirm(List<X509Certificate2> certs)
        {
            try
            {
                FrmConfirm frm = new FrmConfirm(certs);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                }
            }
            catch (Exception ex) { WinFormsUtils.ShowError(this, ex); }
        }

        public void reload()
        {
            MessageBox.Show("CÓ token mới cắm vào.");
        }

        private void MainProcess_Load(object sender, EventArgs e)
        {
            // Fills the certificate list once the form has loaded.
            LoadCerts();
        }

        /// <summary>
        /// Checks that the chosen data file exists and the file password is non-empty, then runs
        /// process_genoff under WaitDialog with the button disabled. The finally block re-enables
        /// the button whether the load succeeded or threw.
        /// </summary>
        private async void btn_genoff_gen_click(object sender, EventArgs e)
        {
            if (!File.Exists(txt_genoff_filepath.Text))
            {
                MessageBox.Show("File Data không tồn tại", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (string.IsNullOrEmpty(txt_genoff_mk.Text))
            {
                MessageBox.Show("Password không được để trống", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                btn_genoff_gen.Enabled = false;
                await WaitDialog.Execute(this, () => process_genoff());
            }
            catch (Exception ex)
            {
                WinFormsUtils.ShowError(this, ex);
            }
            finally
            {
                btn_genoff_gen.Enabled = true;
            }
        }

        private void btn_genoff_uploadfile_click(object sender, EventArgs e)
        {
            // Only stores the chosen path. The text box is disabled, so this dialog is the only
            // way its value is set.
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    string filename = dlg.FileName;
                    txt_genoff_filepath.Text = filename;
                }
            }
        }
        /// <summary>
        /// Offline load, which needs an open token session and a successful user login with the
        /// token password. It reads the file as Base64, decrypts it to PKCS#12 bytes, opens them
        /// with the same file password, and imports certificate and key into the token under a
        /// fresh 20-byte random ID. Every failure is rethrown with a user-facing message for the
        /// caller to display.
        /// </summary>
        private void process_genoff()
        {
            string errMessage = string.Empty;
            if (Globals.Instance.sessionCurrent == null)
            {
                throw new Exception("Yêu cầu cắm token để thực hiện chức năng này!");
            }
            if (TokenHeper.loginUser(Globals.Instance.sessionCurrent, txt_genoff_mktoken.Text, out errMessage))
            {
                byte[] dataEncryptZ = null;
                try
                {
                    var dataTxt = File.ReadAllText(txt_genoff_filepath.Text);
                    // FromBase64String throws on text that is not Base64, and that exception
                    // becomes the invalid-data message.
                    dataEncryptZ = Convert.FromBase64String(dataTxt);
                }
                catch (Exception ex)
                {
                    throw new Exception("Dữ liệu trong file data không hợp lệ!");
                }
                try
                {
                    // Kiểm tra sntoken
                    byte[] dataEncryptNoZ = null;
                    try
                    {
                        // The first attempt uses the token serial alone as the salt; a null result
                        // means decryption failed.
                        dataEncryptNoZ = AES_Decrypt(dataEncryptZ, Encoding.UTF8.GetBytes(txt_genoff_mk.Text), Globals.Instance.sntoken);
                        // Kiểm tra định dạng new
                        if (dataEncryptNoZ == null)
                        {
                            if (Globals.Instance.arrCert != null)
                            {
                                foreach (X509Certificate2 cert in Globals.Instance.arrCert)
                                {
                                    // The fallback salt is the token serial followed by each
                                    // certificate's upper-cased serial, tried in turn until one
                                    // decrypts. Example: token "T1" and certificate "ab12" give
                                    // the salt "T1AB12".
                                    dataEncryptNoZ = AES_Decrypt(dataEncryptZ, Encoding.UTF8.GetBytes(txt_genoff_mk.Text), Globals.Instance.sntoken + cert.SerialNumber.ToUpper());
                                    if (dataEncryptNoZ != null)
                                        break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                    if (dataEncryptNoZ == null)
                    {
                        // This message passes through the general catch below and reaches the user
                        // behind the load-error prefix.
                        throw new Exception("File bù hạn và thông tin token không khớp!");
                    }
                    // The decrypted bytes form a PKCS#12 protected by the same password the user
                    // entered for the file.
                    X509Certificate2 cerNew = new X509Certificate2(dataEncryptNoZ, txt_genoff_mk.Text, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable);
                    var ckaId = Globals.Instance.sessionCurrent.GenerateRandom(20);
                    Helpers.ImportP12(Globals.Instance.sessionCurrent, cerNew.SerialNumber, ckaId, cerNew);
                    BSInfo.WriteLog("[gen off] Nạp chứng thư số thành công");
                    MessageBox.Show("Nạp chứng thư số thành công", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Pkcs11Exception dvx)
                {
                    // Token-level failures are logged with their stack trace and translated by
                    // Helpers.ConvertPkcs11Exception. This catch must stay ahead of the general
                    // one to be reached.
                    BSInfo.WriteLogError("[gen off] Pkcs11Exception: " + dvx.StackTrace);
                    string messageErrorPKCS11 = Helpers.ConvertPkcs11Exception(dvx);
                    throw new Exception("Lỗi token : " + messageErrorPKCS11);
                }
                catch (Exception ex)
                {
                    BSInfo.WriteLogError("[gen off] Nạp chứng thư có lỗi: " + ex.Message);
                    throw new Exception("Nạp chứng thư có lỗi: " + ex.Message);
                }
            }
            else
            {
                BSInfo.WriteLogError("[gen off] Token Login Error: " + errMessage);
                throw new Exception("Token Login Error: " + errMessage);
            }
        }

        /// <summary>
        /// Decrypts AES-256-CBC data whose key and IV come from Rfc2898DeriveBytes with 1000
        /// iterations over the password, using the UTF-8 serial as salt. The first 32 derived bytes
        /// become the key and the next 16 the IV. Any exception, such as a padding error from a
        /// wrong password or salt, or a salt shorter than the 8 bytes Rfc2898DeriveBytes requires,
        /// yields null, which callers treat as the signal to try another salt.
        /// </summary>
        private byte[] AES_Decrypt(byte[] bytesToBeDecrypted, byte[] passwordBytes, string Sntoken)
        {
            byte[] decryptedBytes = null;
            try
            {
                byte[] saltBytes = Encoding.UTF8.GetBytes(Sntoken);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (RijndaelManaged AES = new RijndaelManaged())
                    {
                        AES.KeySize = 256;
                        AES.BlockSize = 128;

                        var key = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);
                        // Key and IV must be drawn in this order from the same generator, because
                        // each GetBytes call continues the derived stream.
                        AES.Key = key.GetBytes(AES.KeySize / 8);
                        AES.IV = key.GetBytes(AES.BlockSize / 8);

                        AES.Mode = CipherMode.CBC;

                        using (var cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
                            // Closing the CryptoStream processes the final block and strips
                            // padding; reading ms before this point would miss the tail.
                            cs.Close();
                        }
                        decryptedBytes = ms.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                // ignored
            }

            return decryptedBytes;
        }

        /// <summary>
        /// Validates account and password, runs process_genonl under WaitDialog, then searches the
        /// store for certificates to confirm and opens the dialog if any are found. The search also
        /// runs when process_genonl returned early because the user declined deletion.
        /// </summary>
        private async void btn_genonl_gen_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txt_genonl_tk.Text))
            {
                MessageBox.Show("Tài khoản không được để trống", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (string.IsNullOrEmpty(txt_genonl_mk.Text))
            {
                MessageBox.Show("Mật khẩu không được để trống", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                btn_genonl_gen.Enabled = false;
                await WaitDialog.Execute(this, () => process_genonl());
                List<X509Certificate2> certSelect = GetCertificateInToken();
                if(certSelect.Count != 0)
                    ShowFrmConfirm(certSelect);
            }
            catch (Exception ex)
            {
                WinFormsUtils.ShowError(this, ex);
            }
            finally
            {
                btn_genonl_gen.Enabled = true;
            }
        }
        /// <summary>
        /// Online flow. After session and input checks and a token login, it asks before deleting
        /// token certificates whose tax code is not contained in the account name, then requests a
        /// PKCS#12 from the key-generation service and imports it. It may change the token PIN to
        /// one returned by the service, and it reports success or failure back to the service once
        /// a request ID exists.
        /// </summary>
        private void process_genonl()
        {
            string errMessage = string.Empty;
            if (Globals.Instance.sessionCurrent == null)
            {
                throw new Exception("Yêu cầu cắm token để thực hiện chức năng này!");
            }
            if (string.IsNullOrEmpty(txt_genonl_tk.Text) || string.IsNullOrEmpty(txt_genonl_mk.Text) || string.IsNullOrEmpty(txt_genonl_mktoken.Text))
            {
                throw new Exception("Yêu cầu nhập đủ thông tin!");
            }
            if (TokenHeper.loginUser(Globals.Instance.sessionCurrent, txt_genonl_mktoken.Text, out errMessage))
            {
                BSInfo.WriteLog("[gen onl] login token ok");
                List<X509Certificate2> certs = null;
                certs = TokenHeper.getListCerificate(Globals.Instance.sessionCurrent, out errMessage);
                if (certs != null && certs.Count > 0)
                {
                    // Certificates whose extracted code appears in the account text are dropped
                    // from the list, so they stay on the token; whatever remains is deleted. An
                    // empty code matches any account, so certificates without a code are always
                    // kept.
                    bool coMSTKhongTrung = false;
                    for (int i = 0; i < certs.Count; i++)
                    {
                        var mst_ = GetMST(certs[i].Subject);
                        if (!txt_genonl_tk.Text.Contains(mst_))
                        {
                            coMSTKhongTrung = true;
                        }
                        else
                        {
                            certs.Remove(certs[i]);
                            // Stepping back after Remove stops the next element, now shifted into
                            // index i, from being skipped. Example: with [match, other], i=0
                            // removes match, returns to 0, then flags other.
                            i--;
                        }
                    }
                    if (coMSTKhongTrung)
                    {
                        BSInfo.WriteLog("[gen onl] có chứng thư số với mã số thuế khác.");
                        if (MessageBox.Show("Thiết bị token đang có mã số thuế khác. Cần xóa trước khi thực hiện sinh khóa?", "Thông báco", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            // Declining ends the flow without calling the service or importing
                            // anything.
                            return;
                        }
                        for (int i = 0; i < certs.Count; i++)
                        {
                            TokenHeper.deleteCertificate(Globals.Instance.sessionCurrent, certs[i]);
                            BSInfo.WriteLog("delete cert thành công: " + certs[i].SerialNumber);
                        }
                    }
                }
                ResponseModel reRespModel = null;
                try
                {
                    // Account and password are trimmed for the service request, while the
                    // untrimmed password is later used to open the returned PKCS#12.
                    reRespModel = RestfulAPI.Call(ApiFunction.GEN_KEY_FSMS_CORECA, new RequestModel()
                    {
                        username = txt_genonl_tk.Text.Trim(),
                        password = txt_genonl_mk.Text.Trim(),
                        SNToken = Globals.Instance.sntoken,
                        tokenVersion = Globals.Instance.versiontoken,
                    });
                }
                catch (Exception g)
                {
                    // Throwing here leaves the method before the status-report block, which reads
                    // reRespModel.RequestID.
                    throw new Exception("Error 1x01: " + g.Message);
                }
                // A non-zero ResponseCode is treated as a refusal, and its message is shown
                // unchanged.
                if (reRespModel.ResponseCode != 0)
                {
                    throw new Exception(reRespModel.ResponseMessage);
                }
                // status and exceptionErr feed the status report sent from the finally block.
                bool status = false;
                string exceptionErr = string.Empty;
                try
                {
                    BSInfo.WriteLog("[gen onl] bắt đầu quá trình import chứng thư số");
                    var cert = new X509Certificate2(Convert.FromBase64String(reRespModel.Data), txt_genonl_mk.Text, X509KeyStorageFlags.Exportable);
                    var ckaId = Globals.Instance.sessionCurrent.GenerateRandom(20);
                    Helpers.ImportP12(Globals.Instance.sessionCurrent, cert.SerialNumber, ckaId, cert);
                    // status becomes true as soon as the import succeeds, so a later PIN change
                    // failure is only logged and still reported as success.
                    status = true;
                    BSInfo.WriteLog("[gen onl] nạp chứng thư số thành công");
                    MessageBox.Show("Nạp chứng thư số thành công", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // When the service returns a new PIN, the token PIN is changed from the
                    // user-entered one to it.
                    if (!string.IsNullOrEmpty(reRespModel.pw))
                    {
                        var newPIN = reRespModel.pw;

                        if (TokenHeper.changePinToken(Globals.Instance.sessionCurrent, newPIN, txt_genonl_mktoken.Text, out errMessage))
                        {
                            BSInfo.WriteLog("[gen onl] change pin token success");
                        }
                        else
                        {
                            BSInfo.WriteLogError("[gen onl] change pin token error: " + errMessage);
                        }
                    }
                }
                catch (Pkcs11Exception ex)
                {
                    BSInfo.WriteLogError("[gen onl] Pkcs11Exception : " + ex.StackTrace);
                    exceptionErr = Helpers.ConvertPkcs11Exception(ex);
                    throw new Exception("Lỗi token : " + exceptionErr);
                }
                catch (Exception ex)
                {
                    exceptionErr = ex.ToString();
                    BSInfo.WriteLogError("[gen onl] Nạp chứng thư có lỗi : " + ex.Message);
                    throw new Exception("Nạp chứng thư có lỗi : " + ex.Message);
                }
                finally
                {
                    // Runs after success or either failure path. A failure of this report is only
                    // logged, so it does not replace the original exception.
                    try
                    {
                        ResponseModel responseUpdateStatus = RestfulAPI.Call(ApiFunction.UPDATE_STATUS_GEN_KEY_FSMS_CORECA, new RequestModel()
                        {
                            RequestID = reRespModel.RequestID,
                            Status = status,
                            SNToken = Globals.Instance.sntoken,
                            Message = exceptionErr
                        });
                    }
                    catch (Exception ex)
                    {
                        BSInfo.WriteLogError("CALL [UPDATE_STATUS_GEN_KEY_FSMS_CORECA] error:" + ex.Message);
                    }
                }
            }
            else
            {
                BSInfo.WriteLog("[gen onl] login token error: " + errMessage);
                throw new Exception("Token Login Error: " + errMessage);
            }
        }

        private void btn_dscts_showscts_Click(object sender, EventArgs e)
        {
            try
            {
                // Shows a copy of the selected certificate in the standard certificate dialog. A
                // missing selection or list throws, and the error is shown as a message.
                X509Certificate2UI.DisplayCertificate(new X509Certificate2(Globals.Instance.arrCert[cbb_dscts_dscert.SelectedIndex]));
            }
            catch (Exception ex)
            {
                WinFormsUtils.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Downloads the offered installer into a temp subfolder, which is deleted and recreated
        /// first so an old file cannot be reused. On success, the completion handler verifies the
        /// file with WinTrust.Verify and launches it through cmd with the path quoted, so a path
        /// containing spaces stays a single argument.
        /// </summary>
        private void btn_cn_update_Click(object sender, EventArgs e)
        {
            WebClient client = new WebClient();

            var file_name = "Orbis_Installer.exe";
            var localpath = Path.GetTempPath();
            var folder = localpath + "Orbis CA" + @"\";
            var filePath = folder + file_name;
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);

            try
            {
                client.DownloadProgressChanged += (s, e) =>
                {
                    // WebClient raises these events on the context it was started from, here the
                    // UI thread, so the progress bar is set directly.
                    pb_cn_ii.Value = e.ProgressPercentage;
                };

                client.DownloadFileCompleted += (s, e) =>
                {
                    // The client is disposed in the completion handler because the download
                    // outlives this method.
                    client.Dispose();
                    if (e.Error != null)
                    {
                        HandleWebClientException(e.Error);
                    }
                    else
                    {
                        WinTrust.Verify(filePath);
                        string exe = ("cmd /c " + "\"" + filePath + "\"");
                        bool showWindow = true;
                        ProcessAsUser.Launch(exe, showWindow);
                    }
                };
                // The async start returns immediately. Failures to start land in the catch, and
                // failures during the transfer arrive through e.Error.
                client.DownloadFileAsync(new Uri(BS.Instance.CurrentVersionInfo.DownloadUrl), filePath);
            }
            catch (Exception ex)
            {
                client.Dispose();
                HandleWebClientException(ex);
            }
        }
        private void HandleWebClientException(Exception exc)
        {
            // Shows the full exception text. The null-conditional operator keeps a null exception
            // from throwing, leaving only the prefix.
            MessageBox.Show("Tải file cập nhật có lỗi : " + exc?.ToString(), "Tải file cài đặt", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
