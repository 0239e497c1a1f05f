using System.Windows.Forms;

namespace fisca
{
    /// <summary>
    /// One notice: its title, its text and, when url is set, a link that opens it.
    /// </summary>
    public partial class FrmNotify_v2 : Form
    {
        public FrmNotify_v2(string title, string message, string url)
        {
            InitializeComponent();
            lb_title.Text = title;
            txt_message.Text = message;
            link_url.Text = url;
            link_url.Visible = !string.IsNullOrEmpty(url);
        }

        private void link_url_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            WinFormsUtils.OpenLink(link_url.Text);
        }
    }
}
