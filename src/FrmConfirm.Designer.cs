namespace fisca
{
    partial class FrmConfirm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lst_certs;
        private System.Windows.Forms.Button btn_confirm;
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
            this.label1 = new System.Windows.Forms.Label();
            this.lst_certs = new System.Windows.Forms.ListBox();
            this.btn_confirm = new System.Windows.Forms.Button();
            this.btn_close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Chứng thư số cần xác nhận";
            // 
            // lst_certs
            // 
            this.lst_certs.Location = new System.Drawing.Point(12, 36);
            this.lst_certs.Name = "lst_certs";
            this.lst_certs.Size = new System.Drawing.Size(520, 160);
            this.lst_certs.TabIndex = 0;
            // 
            // btn_confirm
            // 
            this.btn_confirm.Location = new System.Drawing.Point(322, 208);
            this.btn_confirm.Name = "btn_confirm";
            this.btn_confirm.Size = new System.Drawing.Size(100, 32);
            this.btn_confirm.TabIndex = 1;
            this.btn_confirm.Text = "Xác nhận";
            this.btn_confirm.Click += new System.EventHandler(this.btn_confirm_Click);
            // 
            // btn_close
            // 
            this.btn_close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_close.Location = new System.Drawing.Point(432, 208);
            this.btn_close.Name = "btn_close";
            this.btn_close.Size = new System.Drawing.Size(100, 32);
            this.btn_close.TabIndex = 2;
            this.btn_close.Text = "Đóng";
            // 
            // FrmConfirm
            // 
            this.CancelButton = this.btn_close;
            this.ClientSize = new System.Drawing.Size(544, 252);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lst_certs);
            this.Controls.Add(this.btn_confirm);
            this.Controls.Add(this.btn_close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = fisca.Properties.Resources.favicon;
            this.MaximizeBox = false;
            this.Name = "FrmConfirm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Xác nhận chứng thư số";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
