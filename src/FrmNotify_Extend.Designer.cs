namespace fisca
{
    partial class FrmNotify_Extend
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txt_template;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txt_name;
        private System.Windows.Forms.TextBox txt_serial;
        private System.Windows.Forms.TextBox txt_expiry;
        private System.Windows.Forms.Button btn_contact;
        private System.Windows.Forms.Button btn_ok;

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
            this.txt_template = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txt_name = new System.Windows.Forms.TextBox();
            this.txt_serial = new System.Windows.Forms.TextBox();
            this.txt_expiry = new System.Windows.Forms.TextBox();
            this.btn_contact = new System.Windows.Forms.Button();
            this.btn_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txt_template
            // 
            this.txt_template.Location = new System.Drawing.Point(12, 12);
            this.txt_template.Multiline = true;
            this.txt_template.Name = "txt_template";
            this.txt_template.ReadOnly = true;
            this.txt_template.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_template.Size = new System.Drawing.Size(460, 140);
            this.txt_template.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 167);
            this.label1.Name = "label1";
            this.label1.Text = "Tên chứng thư số";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 199);
            this.label2.Name = "label2";
            this.label2.Text = "Số serial";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 231);
            this.label3.Name = "label3";
            this.label3.Text = "Ngày hết hạn";
            // 
            // txt_name
            // 
            this.txt_name.Location = new System.Drawing.Point(140, 164);
            this.txt_name.Name = "txt_name";
            this.txt_name.ReadOnly = true;
            this.txt_name.Size = new System.Drawing.Size(332, 22);
            this.txt_name.TabIndex = 1;
            // 
            // txt_serial
            // 
            this.txt_serial.Location = new System.Drawing.Point(140, 196);
            this.txt_serial.Name = "txt_serial";
            this.txt_serial.ReadOnly = true;
            this.txt_serial.Size = new System.Drawing.Size(332, 22);
            this.txt_serial.TabIndex = 2;
            // 
            // txt_expiry
            // 
            this.txt_expiry.Location = new System.Drawing.Point(140, 228);
            this.txt_expiry.Name = "txt_expiry";
            this.txt_expiry.ReadOnly = true;
            this.txt_expiry.Size = new System.Drawing.Size(332, 22);
            this.txt_expiry.TabIndex = 3;
            // 
            // btn_contact
            // 
            this.btn_contact.Location = new System.Drawing.Point(222, 266);
            this.btn_contact.Name = "btn_contact";
            this.btn_contact.Size = new System.Drawing.Size(140, 32);
            this.btn_contact.TabIndex = 4;
            this.btn_contact.Text = "Liên hệ gia hạn";
            this.btn_contact.Click += new System.EventHandler(this.btn_contact_Click);
            // 
            // btn_ok
            // 
            this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_ok.Location = new System.Drawing.Point(372, 266);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(100, 32);
            this.btn_ok.TabIndex = 5;
            this.btn_ok.Text = "OK";
            // 
            // FrmNotify_Extend
            // 
            this.AcceptButton = this.btn_ok;
            this.ClientSize = new System.Drawing.Size(484, 310);
            this.Controls.Add(this.txt_template);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txt_name);
            this.Controls.Add(this.txt_serial);
            this.Controls.Add(this.txt_expiry);
            this.Controls.Add(this.btn_contact);
            this.Controls.Add(this.btn_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = fisca.Properties.Resources.favicon;
            this.MaximizeBox = false;
            this.Name = "FrmNotify_Extend";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Thông báo gia hạn chữ ký số";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
