/*
 * Builds a scrolling, top-down stack of controls from the provider's messages, with the support
 * phone and contract link from config shown beneath it. For each message, the title, description,
 * body and warning become labels through AddText, which skips empty parts. An optional image and
 * link follow. Every link, including the designer's contract link, opens its own text through the
 * same click handler.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace fisca
{
    /// <summary>
    /// The provider's messages, in the order given, with the contract contacts from config.
    /// </summary>
    public partial class FrmNotify : Form
    {
        public FrmNotify(List<Message> messages, ConfigGlobal config)
        {
            InitializeComponent();
            foreach (Message message in messages)
            {
                AddText(message.title, new Font(Font, FontStyle.Bold), Color.Navy);
                AddText(message.description, Font, ForeColor);
                AddText(message.message, Font, ForeColor);
                AddText(message.warning, Font, Color.Red);
                if (!string.IsNullOrEmpty(message.imageUrl))
                {
                    PictureBox picture = new PictureBox();
                    picture.ImageLocation = message.imageUrl;
                    picture.SizeMode = PictureBoxSizeMode.Zoom;
                    // Images are 200 pixels high and 30 narrower than the panel's client area, so
                    // they fit inside the panel.
                    picture.Size = new Size(flp_messages.ClientSize.Width - 30, 200);
                    flp_messages.Controls.Add(picture);
                }
                if (!string.IsNullOrEmpty(message.url))
                    AddLink(message.url);
            }
            if (config != null)
            {
                lb_phone.Text = "Tổng đài hỗ trợ: " + config.phone_contract;
                link_contract.Text = config.url_contract;
            }
            // Without a config, both contact controls are hidden rather than showing empty text.
            lb_phone.Visible = link_contract.Visible = config != null;
        }

        private void AddText(string text, Font font, Color color)
        {
            if (string.IsNullOrEmpty(text)) return;
            Label label = new Label();
            label.Text = text;
            label.Font = font;
            label.ForeColor = color;
            label.AutoSize = true;
            // A height of 0 in MaximumSize sets no height limit, so the label wraps at the width
            // cap and grows downward.
            label.MaximumSize = new Size(flp_messages.ClientSize.Width - 30, 0);
            flp_messages.Controls.Add(label);
        }

        private void AddLink(string url)
        {
            LinkLabel link = new LinkLabel();
            link.Text = url;
            link.AutoSize = true;
            link.LinkClicked += Link_LinkClicked;
            flp_messages.Controls.Add(link);
        }

        private void Link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link's text is the URL itself, which is why one handler serves every link.
            WinFormsUtils.OpenLink(((LinkLabel)sender).Text);
        }
    }
}
