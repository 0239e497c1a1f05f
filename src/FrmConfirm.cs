/*
 * Lists the certificates given at construction and lets the user confirm them one at a time with
 * the service. A click sends the selected certificate's serial number. Only a response code of 0
 * removes that certificate from both the private list and the list box. The two stay
 * index-aligned, so one selected index serves both. The dialog closes with OK after the last
 * confirmation; the close button gives Cancel.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace fisca
{
    /// <summary>
    /// The certificates waiting for their holder's confirmation. Each one confirmed is sent to
    /// the service as "Confirm"; the dialog gives OK once none is left.
    /// </summary>
    public partial class FrmConfirm : Form
    {
        private readonly List<X509Certificate2> certs;

        public FrmConfirm(List<X509Certificate2> certs)
        {
            InitializeComponent();
            // Copying the list keeps removals here from changing the caller's list, and keeps this
            // list in the same order as the rows built below.
            this.certs = new List<X509Certificate2>(certs);
            foreach (X509Certificate2 cert in this.certs)
                lst_certs.Items.Add(cert.GetNameInfo(X509NameType.SimpleName, false) + " - " + cert.SerialNumber.ToUpper() + " - " + cert.NotAfter.ToString("dd/MM/yyyy"));
            // Preselects the first row so a click works without choosing first; with no
            // certificates nothing is selected and a click only prompts.
            if (lst_certs.Items.Count > 0) lst_certs.SelectedIndex = 0;
        }

        private void btn_confirm_Click(object sender, EventArgs e)
        {
            int index = lst_certs.SelectedIndex;
            if (index < 0)
            {
                WinFormsUtils.ShowInfo("Vui lòng chọn chứng thư số cần xác nhận");
                return;
            }
            try
            {
                ResponseModel response = RestfulAPI.Call(ApiFunction.SERVICE, new RequestModel
                {
                    RequestID = Guid.NewGuid().ToString(),
                    FunctionName = "Confirm",
                    Parameter = new Parameter
                    {
                        SN = certs[index].SerialNumber
                    }
                });
                WinFormsUtils.ShowInfo(response.ResponseMessage);
                // A nonzero code leaves the certificate listed so it can be tried again; the
                // service's message has already been shown either way.
                if (response.ResponseCode != 0) return;
                // Removing at the same index from both keeps them aligned.
                certs.RemoveAt(index);
                lst_certs.Items.RemoveAt(index);
                if (certs.Count == 0)
                    DialogResult = DialogResult.OK;
                else
                    lst_certs.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                WinFormsUtils.ShowError("Xác nhận chứng thư số có lỗi: " + ex.Message);
            }
        }
    }
}
