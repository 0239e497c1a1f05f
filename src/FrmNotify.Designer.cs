namespace fisca
{
    partial class FrmNotify
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flp_messages;
        private System.Windows.Forms.Label lb_phone;
        private System.Windows.Forms.LinkLabel link_contract;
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
            this.flp_messages = new System.Windows.Forms.FlowLayoutPanel();
            this.lb_phone = new System.Windows.Forms.Label();
            this.link_contract = new System.Windows.Forms.LinkLabel();
            this.btn_close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // flp_messages
            // 
            this.flp_messages.AutoScroll = true;
            this.flp_messages.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flp_messages.WrapContents = false;
            this.flp_messages.Location = new System.Drawing.Point(12, 12);
            this.flp_messages.Name = "flp_messages";
            this.flp_messages.Size = new System.Drawing.Size(560, 380);
            this.flp_messages.TabIndex = 0;
            // 
            // lb_phone
            // 
            this.lb_phone.AutoSize = true;
            this.lb_phone.Location = new System.Drawing.Point(12, 402);
            this.lb_phone.Name = "lb_phone";
            this.lb_phone.TabIndex = 1;
            // 
            // link_contract
            // 
            this.link_contract.AutoSize = true;
            this.link_contract.Location = new System.Drawing.Point(12, 426);
            this.link_contract.Name = "link_contract";
            this.link_contract.TabIndex = 2;
            this.link_contract.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Link_LinkClicked);
            // 
            // btn_close
            // 
            this.btn_close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_close.Location = new System.Drawing.Point(472, 410);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 32);
            this.btn_close.TabIndex = 3;
            this.btn_close.Text = "Đóng";
            // 
            // FrmNotify
            // 
            this.CancelButton = this.btn_close;
            this.ClientSize = new System.Drawing.Size(584, 454);
            this.Controls.Add(this.flp_messages);
            this.Controls.Add(this.lb_phone);
            this.Controls.Add(this.link_contract);
            this.Controls.Add(this.btn_close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = fisca.Properties.Resources.favicon;
            this.MaximizeBox = false;
            this.Name = "FrmNotify";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "NORLELIO CA thông báo";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
