using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Net.Pkcs11Interop.HighLevelAPI;

namespace fisca
{
    /// <summary>
    /// Names the certificate the provider asked to remove and logs the user in on the token with
    /// the PIN given; OK means the session is logged in and the caller may delete.
    /// </summary>
    public partial class FrmConfirmDelete : Form
    {
        private readonly Session session;

        public FrmConfirmDelete(X509Certificate2 cert, Session session)
        {
            InitializeComponent();
            this.session = session;
            lb_cert.Text = "Chứng thư số: " + cert.GetNameInfo(X509NameType.SimpleName, false) + Environment.NewLine
                + "Số serial: " + cert.SerialNumber.ToUpper() + Environment.NewLine
                + "Ngày hết hạn: " + cert.NotAfter.ToString("dd/MM/yyyy");
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txt_pin.Text))
            {
                MessageBox.Show("Mã PIN không được để trống", "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string errMessage;
            if (TokenHeper.loginUser(session, txt_pin.Text, out errMessage))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(errMessage, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
