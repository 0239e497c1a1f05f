using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace fisca
{
    /// <summary>
    /// The extension notice for one certificate: the provider's template, the certificate's name,
    /// serial and expiry, and a button that opens url.
    /// </summary>
    public partial class FrmNotify_Extend : Form
    {
        private readonly string url;

        public FrmNotify_Extend(string title, string template, string url, X509Certificate2 cert)
        {
            InitializeComponent();
            this.url = url;
            if (!string.IsNullOrEmpty(title)) Text = title;
            txt_template.Text = template;
            txt_name.Text = cert.GetNameInfo(X509NameType.SimpleName, false);
            txt_serial.Text = cert.SerialNumber.ToUpper();
            txt_expiry.Text = cert.NotAfter.ToString("dd/MM/yyyy");
            btn_contact.Enabled = !string.IsNullOrEmpty(url);
        }

        private void btn_contact_Click(object sender, EventArgs e)
        {
            WinFormsUtils.OpenLink(url);
        }
    }
}
