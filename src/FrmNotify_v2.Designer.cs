namespace fisca
{
    partial class FrmNotify_v2
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lb_title;
        private System.Windows.Forms.TextBox txt_message;
        private System.Windows.Forms.LinkLabel link_url;
        private System.Windows.Forms.Button btn_close;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lb_title = new System.Windows.Forms.Label();
            this.txt_message = new System.Windows.Forms.TextBox();
            this.link_url = new System.Windows.Forms.LinkLabel();
            this.btn_close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lb_title
            // 
            this.lb_title.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lb_title.Location = new System.Drawing.Point(12, 12);
            this.lb_title.Name = "lb_title";
            this.lb_title.Size = new System.Drawing.Size(460, 28);
            this.lb_title.TabIndex = 0;
            // 
            // txt_message
            // 
            this.txt_message.Location = new System.Drawing.Point(12, 46);
            this.txt_message.Multiline = true;
            this.txt_message.Name = "txt_message";
            this.txt_message.ReadOnly = true;
            this.txt_message.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_message.Size = new System.Drawing.Size(460, 160);
            this.txt_message.TabIndex = 1;
            // 
            // link_url
            // 
            this.link_url.AutoSize = true;
            this.link_url.Location = new System.Drawing.Point(12, 218);
            this.link_url.Name = "link_url";
            this.link_url.TabIndex = 2;
            this.link_url.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_url_LinkClicked);
            // 
            // btn_close
            // 
            this.btn_close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_close.Location = new System.Drawing.Point(372, 212);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 32);
            this.btn_close.TabIndex = 3;
            this.btn_close.Text = "Đóng";
            // 
            // FrmNotify_v2
            // 
            this.CancelButton = this.btn_close;
            this.ClientSize = new System.Drawing.Size(484, 256);
            this.Controls.Add(this.lb_title);
            this.Controls.Add(this.txt_message);
            this.Controls.Add(this.link_url);
            this.Controls.Add(this.btn_close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = fisca.Properties.Resources.favicon;
            this.MaximizeBox = false;
            this.Name = "FrmNotify_v2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NORLELIO CA thông báo";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
