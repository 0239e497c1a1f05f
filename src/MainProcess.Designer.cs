namespace fisca
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class MainProcess : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox image_title;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Panel p_genoff;
        private System.Windows.Forms.TextBox txt_genoff_filepath;
        private System.Windows.Forms.Button btn_genoff_uploadfile;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox txt_genoff_mktoken;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btn_genoff_gen;
        private System.Windows.Forms.TextBox txt_genoff_mk;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel p_infotoken;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txt__info_version;
        private System.Windows.Forms.TextBox txt_info_name;
        private System.Windows.Forms.TextBox txt_info_serial;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox grInfoCert;
        private System.Windows.Forms.TextBox txt_dstoken_serial;
        private System.Windows.Forms.TextBox txt_dstoken_phienban;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txt_dstoken_nametoken;
        private System.Windows.Forms.ComboBox comboBoxTokens;
        private System.Windows.Forms.Panel p_genonl;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.TextBox txt_genonl_mktoken;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btn_genonl_gen;
        private System.Windows.Forms.TextBox txt_genonl_mk;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txt_genonl_tk;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel p_dscts;
        private System.Windows.Forms.GroupBox grListCert;
        private System.Windows.Forms.Button btn_dscts_showscts;
        private System.Windows.Forms.ComboBox cbb_dscts_dscert;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label PFXFilePassword;
        private System.Windows.Forms.TextBox txt_dscts_nhh;
        private System.Windows.Forms.TextBox txt_dscts_nhl;
        private System.Windows.Forms.TextBox txt_dscts_serial;
        private System.Windows.Forms.TextBox txt_dscts_mst;
        private System.Windows.Forms.TextBox txt_dscts_tentb;
        private System.Windows.Forms.TextBox txt_dscts_tt;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Panel p_gioithieu;
        private System.Windows.Forms.PictureBox pic_gioithieu;
        private System.Windows.Forms.Panel p_update;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lb11;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Button btn_cn_update;
        private System.Windows.Forms.Label lb_cn_versionserver;
        private System.Windows.Forms.Label lb_cn_vercurent;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ProgressBar pb_cn_ii;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label lb_cn_trangthai;
        private System.Windows.Forms.Label label23;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainProcess));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Thông tin token");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Sinh khóa Online");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Sinh khóa Offline");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Giới thiệu");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Cập nhật");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Xác nhận CKS");
            this.image_title = new System.Windows.Forms.PictureBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.p_genoff = new System.Windows.Forms.Panel();
            this.txt_genoff_filepath = new System.Windows.Forms.TextBox();
            this.btn_genoff_uploadfile = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txt_genoff_mktoken = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btn_genoff_gen = new System.Windows.Forms.Button();
            this.txt_genoff_mk = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.p_infotoken = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txt__info_version = new System.Windows.Forms.TextBox();
            this.txt_info_name = new System.Windows.Forms.TextBox();
            this.txt_info_serial = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.grInfoCert = new System.Windows.Forms.GroupBox();
            this.txt_dstoken_serial = new System.Windows.Forms.TextBox();
            this.txt_dstoken_phienban = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txt_dstoken_nametoken = new System.Windows.Forms.TextBox();
            this.comboBoxTokens = new System.Windows.Forms.ComboBox();
            this.p_genonl = new System.Windows.Forms.Panel();
            this.txt_genonl_tk = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.txt_genonl_mktoken = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.btn_genonl_gen = new System.Windows.Forms.Button();
            this.txt_genonl_mk = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.p_dscts = new System.Windows.Forms.Panel();
            this.grListCert = new System.Windows.Forms.GroupBox();
            this.btn_dscts_showscts = new System.Windows.Forms.Button();
            this.cbb_dscts_dscert = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txt_dscts_tt = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.PFXFilePassword = new System.Windows.Forms.Label();
            this.txt_dscts_nhh = new System.Windows.Forms.TextBox();
            this.txt_dscts_nhl = new System.Windows.Forms.TextBox();
            this.txt_dscts_serial = new System.Windows.Forms.TextBox();
            this.txt_dscts_mst = new System.Windows.Forms.TextBox();
            this.txt_dscts_tentb = new System.Windows.Forms.TextBox();
            this.p_gioithieu = new System.Windows.Forms.Panel();
            this.pic_gioithieu = new System.Windows.Forms.PictureBox();
            this.p_update = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lb_cn_trangthai = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.pb_cn_ii = new System.Windows.Forms.ProgressBar();
            this.btn_cn_update = new System.Windows.Forms.Button();
            this.lb_cn_versionserver = new System.Windows.Forms.Label();
            this.lb_cn_vercurent = new System.Windows.Forms.Label();
            this.lb11 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.image_title)).BeginInit();
            this.p_genoff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.p_infotoken.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grInfoCert.SuspendLayout();
            this.p_genonl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.p_dscts.SuspendLayout();
            this.grListCert.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.p_gioithieu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_gioithieu)).BeginInit();
            this.p_update.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // image_title
            // 
            this.image_title.Image = ((System.Drawing.Image)(resources.GetObject("image_title.Image")));
            this.image_title.Location = new System.Drawing.Point(3, 3);
            this.image_title.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.image_title.Name = "image_title";
            this.image_title.Size = new System.Drawing.Size(1286, 180);
            this.image_title.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.image_title.TabIndex = 0;
            this.image_title.TabStop = false;
            // 
            // treeView1
            // 
            this.treeView1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeView1.Indent = 30;
            this.treeView1.ItemHeight = 30;
            this.treeView1.LineColor = System.Drawing.Color.IndianRed;
            this.treeView1.Location = new System.Drawing.Point(3, 189);
            this.treeView1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.treeView1.Name = "treeView1";
            treeNode1.Name = "Node0";
            treeNode1.Text = "Thông tin token";
            treeNode2.Name = "Node1";
            treeNode2.Text = "Sinh khóa Online";
            treeNode3.Name = "Node2";
            treeNode3.Text = "Sinh khóa Offline";
            treeNode4.Name = "Node3";
            treeNode4.Text = "Giới thiệu";
            treeNode5.Name = "Node4";
            treeNode5.Text = "Cập nhật";
            treeNode6.Name = "Node0";
            treeNode6.Text = "Xác nhận CKS";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6});
            this.treeView1.Size = new System.Drawing.Size(400, 602);
            this.treeView1.TabIndex = 1;
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            // 
            // p_genoff
            // 
            this.p_genoff.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.p_genoff.Controls.Add(this.txt_genoff_filepath);
            this.p_genoff.Controls.Add(this.btn_genoff_uploadfile);
            this.p_genoff.Controls.Add(this.label4);
            this.p_genoff.Controls.Add(this.pictureBox1);
            this.p_genoff.Controls.Add(this.txt_genoff_mktoken);
            this.p_genoff.Controls.Add(this.label3);
            this.p_genoff.Controls.Add(this.btn_genoff_gen);
            this.p_genoff.Controls.Add(this.txt_genoff_mk);
            this.p_genoff.Controls.Add(this.label2);
            this.p_genoff.Controls.Add(this.label1);
            this.p_genoff.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.p_genoff.Location = new System.Drawing.Point(410, 189);
            this.p_genoff.Name = "p_genoff";
            this.p_genoff.Size = new System.Drawing.Size(878, 602);
            this.p_genoff.TabIndex = 2;
            this.p_genoff.Visible = false;
            // 
            // txt_genoff_filepath
            // 
            this.txt_genoff_filepath.Enabled = false;
            this.txt_genoff_filepath.Location = new System.Drawing.Point(234, 162);
            this.txt_genoff_filepath.Name = "txt_genoff_filepath";
            this.txt_genoff_filepath.Size = new System.Drawing.Size(439, 35);
            this.txt_genoff_filepath.TabIndex = 20;
            // 
            // btn_genoff_uploadfile
            // 
            this.btn_genoff_uploadfile.Location = new System.Drawing.Point(680, 158);
            this.btn_genoff_uploadfile.Name = "btn_genoff_uploadfile";
            this.btn_genoff_uploadfile.Size = new System.Drawing.Size(117, 38);
            this.btn_genoff_uploadfile.TabIndex = 110;
            this.btn_genoff_uploadfile.Text = "Upload";
            this.btn_genoff_uploadfile.UseVisualStyleBackColor = true;
            this.btn_genoff_uploadfile.Click += new System.EventHandler(this.btn_genoff_uploadfile_click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(92, 34);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(254, 34);
            this.label4.TabIndex = 18;
            this.label4.Text = "Sinh khóa Offline";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::fisca.Properties.Resources.menu_cert;
            this.pictureBox1.Location = new System.Drawing.Point(22, 23);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(42, 45);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // txt_genoff_mktoken
            // 
            this.txt_genoff_mktoken.BackColor = System.Drawing.Color.Gold;
            this.txt_genoff_mktoken.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_genoff_mktoken.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_genoff_mktoken.Location = new System.Drawing.Point(234, 340);
            this.txt_genoff_mktoken.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_genoff_mktoken.Name = "txt_genoff_mktoken";
            this.txt_genoff_mktoken.PasswordChar = '*';
            this.txt_genoff_mktoken.Size = new System.Drawing.Size(562, 35);
            this.txt_genoff_mktoken.TabIndex = 112;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(34, 342);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(158, 29);
            this.label3.TabIndex = 15;
            this.label3.Text = "Mật khẩu Token";
            // 
            // btn_genoff_gen
            // 
            this.btn_genoff_gen.BackColor = System.Drawing.SystemColors.HotTrack;
            this.btn_genoff_gen.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_genoff_gen.Location = new System.Drawing.Point(234, 428);
            this.btn_genoff_gen.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btn_genoff_gen.Name = "btn_genoff_gen";
            this.btn_genoff_gen.Size = new System.Drawing.Size(160, 58);
            this.btn_genoff_gen.TabIndex = 113;
            this.btn_genoff_gen.Text = "Sinh khóa";
            this.btn_genoff_gen.UseVisualStyleBackColor = false;
            this.btn_genoff_gen.Click += new System.EventHandler(this.btn_genoff_gen_click);
            // 
            // txt_genoff_mk
            // 
            this.txt_genoff_mk.BackColor = System.Drawing.Color.Gold;
            this.txt_genoff_mk.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_genoff_mk.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_genoff_mk.Location = new System.Drawing.Point(234, 249);
            this.txt_genoff_mk.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_genoff_mk.Name = "txt_genoff_mk";
            this.txt_genoff_mk.PasswordChar = '*';
            this.txt_genoff_mk.Size = new System.Drawing.Size(562, 35);
            this.txt_genoff_mk.TabIndex = 111;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(86, 252);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 29);
            this.label2.TabIndex = 12;
            this.label2.Text = "Password";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(94, 162);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 29);
            this.label1.TabIndex = 11;
            this.label1.Text = "File Data";
            // 
            // p_infotoken
            // 
            this.p_infotoken.Controls.Add(this.groupBox1);
            this.p_infotoken.Location = new System.Drawing.Point(410, 189);
            this.p_infotoken.Name = "p_infotoken";
            this.p_infotoken.Size = new System.Drawing.Size(879, 603);
            this.p_infotoken.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txt__info_version);
            this.groupBox1.Controls.Add(this.txt_info_name);
            this.groupBox1.Controls.Add(this.txt_info_serial);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(3, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(873, 592);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Thông tin token";
            // 
            // txt__info_version
            // 
            this.txt__info_version.Location = new System.Drawing.Point(268, 169);
            this.txt__info_version.Name = "txt__info_version";
            this.txt__info_version.Size = new System.Drawing.Size(517, 35);
            this.txt__info_version.TabIndex = 101;
            // 
            // txt_info_name
            // 
            this.txt_info_name.Location = new System.Drawing.Point(268, 252);
            this.txt_info_name.Name = "txt_info_name";
            this.txt_info_name.Size = new System.Drawing.Size(517, 35);
            this.txt_info_name.TabIndex = 102;
            // 
            // txt_info_serial
            // 
            this.txt_info_serial.Location = new System.Drawing.Point(268, 78);
            this.txt_info_serial.Name = "txt_info_serial";
            this.txt_info_serial.Size = new System.Drawing.Size(517, 35);
            this.txt_info_serial.TabIndex = 100;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(58, 258);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(107, 29);
            this.label7.TabIndex = 2;
            this.label7.Text = "Tên Token";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(58, 175);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(156, 29);
            this.label6.TabIndex = 1;
            this.label6.Text = "Phiên bản token";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(58, 85);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 29);
            this.label5.TabIndex = 2;
            this.label5.Text = "Số Serial";
            // 
            // grInfoCert
            // 
            this.grInfoCert.Controls.Add(this.txt_dstoken_serial);
            this.grInfoCert.Controls.Add(this.txt_dstoken_phienban);
            this.grInfoCert.Controls.Add(this.label10);
            this.grInfoCert.Controls.Add(this.label9);
            this.grInfoCert.Controls.Add(this.label8);
            this.grInfoCert.Controls.Add(this.txt_dstoken_nametoken);
            this.grInfoCert.ForeColor = System.Drawing.Color.Black;
            this.grInfoCert.Location = new System.Drawing.Point(40, 131);
            this.grInfoCert.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grInfoCert.Name = "grInfoCert";
            this.grInfoCert.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grInfoCert.Size = new System.Drawing.Size(792, 472);
            this.grInfoCert.TabIndex = 3;
            this.grInfoCert.TabStop = false;
            this.grInfoCert.Text = "Thông tin chứng thư số";
            // 
            // txt_dstoken_serial
            // 
            this.txt_dstoken_serial.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txt_dstoken_serial.Enabled = false;
            this.txt_dstoken_serial.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_dstoken_serial.Location = new System.Drawing.Point(186, 153);
            this.txt_dstoken_serial.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_dstoken_serial.Name = "txt_dstoken_serial";
            this.txt_dstoken_serial.Size = new System.Drawing.Size(531, 30);
            this.txt_dstoken_serial.TabIndex = 15;
            // 
            // txt_dstoken_phienban
            // 
            this.txt_dstoken_phienban.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txt_dstoken_phienban.Enabled = false;
            this.txt_dstoken_phienban.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_dstoken_phienban.Location = new System.Drawing.Point(186, 222);
            this.txt_dstoken_phienban.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_dstoken_phienban.Name = "txt_dstoken_phienban";
            this.txt_dstoken_phienban.Size = new System.Drawing.Size(531, 30);
            this.txt_dstoken_phienban.TabIndex = 14;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(50, 225);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 20);
            this.label10.TabIndex = 13;
            this.label10.Text = "Phiên bản";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(62, 156);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(73, 20);
            this.label9.TabIndex = 12;
            this.label9.Text = "Số Serial";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(46, 81);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(84, 20);
            this.label8.TabIndex = 11;
            this.label8.Text = "Tên Token";
            // 
            // txt_dstoken_nametoken
            // 
            this.txt_dstoken_nametoken.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txt_dstoken_nametoken.Enabled = false;
            this.txt_dstoken_nametoken.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_dstoken_nametoken.Location = new System.Drawing.Point(186, 78);
            this.txt_dstoken_nametoken.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_dstoken_nametoken.Name = "txt_dstoken_nametoken";
            this.txt_dstoken_nametoken.Size = new System.Drawing.Size(531, 30);
            this.txt_dstoken_nametoken.TabIndex = 6;
            // 
            // comboBoxTokens
            // 
            this.comboBoxTokens.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTokens.FormattingEnabled = true;
            this.comboBoxTokens.Location = new System.Drawing.Point(8, 22);
            this.comboBoxTokens.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.comboBoxTokens.Name = "comboBoxTokens";
            this.comboBoxTokens.Size = new System.Drawing.Size(778, 28);
            this.comboBoxTokens.TabIndex = 2;
            // 
            // p_genonl
            // 
            this.p_genonl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.p_genonl.Controls.Add(this.txt_genonl_tk);
            this.p_genonl.Controls.Add(this.label14);
            this.p_genonl.Controls.Add(this.label11);
            this.p_genonl.Controls.Add(this.pictureBox2);
            this.p_genonl.Controls.Add(this.txt_genonl_mktoken);
            this.p_genonl.Controls.Add(this.label12);
            this.p_genonl.Controls.Add(this.btn_genonl_gen);
            this.p_genonl.Controls.Add(this.txt_genonl_mk);
            this.p_genonl.Controls.Add(this.label13);
            this.p_genonl.Location = new System.Drawing.Point(410, 189);
            this.p_genonl.Name = "p_genonl";
            this.p_genonl.Size = new System.Drawing.Size(878, 602);
            this.p_genonl.TabIndex = 21;
            this.p_genonl.Visible = false;
            // 
            // txt_genonl_tk
            // 
            this.txt_genonl_tk.BackColor = System.Drawing.Color.Gold;
            this.txt_genonl_tk.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_genonl_tk.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_genonl_tk.Location = new System.Drawing.Point(256, 143);
            this.txt_genonl_tk.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_genonl_tk.Name = "txt_genonl_tk";
            this.txt_genonl_tk.Size = new System.Drawing.Size(548, 33);
            this.txt_genonl_tk.TabIndex = 105;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(39, 143);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(106, 25);
            this.label14.TabIndex = 19;
            this.label14.Text = "Tài khoản";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(92, 34);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(248, 34);
            this.label11.TabIndex = 0;
            this.label11.Text = "Sinh khóa online";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::fisca.Properties.Resources.menu_cert;
            this.pictureBox2.Location = new System.Drawing.Point(22, 23);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(42, 45);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 17;
            this.pictureBox2.TabStop = false;
            // 
            // txt_genonl_mktoken
            // 
            this.txt_genonl_mktoken.BackColor = System.Drawing.Color.Gold;
            this.txt_genonl_mktoken.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_genonl_mktoken.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_genonl_mktoken.Location = new System.Drawing.Point(256, 328);
            this.txt_genonl_mktoken.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_genonl_mktoken.Name = "txt_genonl_mktoken";
            this.txt_genonl_mktoken.PasswordChar = '*';
            this.txt_genonl_mktoken.Size = new System.Drawing.Size(546, 33);
            this.txt_genonl_mktoken.TabIndex = 107;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(39, 328);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(163, 25);
            this.label12.TabIndex = 2;
            this.label12.Text = "Mật khẩu Token";
            // 
            // btn_genonl_gen
            // 
            this.btn_genonl_gen.BackColor = System.Drawing.SystemColors.HotTrack;
            this.btn_genonl_gen.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_genonl_gen.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_genonl_gen.Location = new System.Drawing.Point(256, 417);
            this.btn_genonl_gen.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btn_genonl_gen.Name = "btn_genonl_gen";
            this.btn_genonl_gen.Size = new System.Drawing.Size(160, 58);
            this.btn_genonl_gen.TabIndex = 108;
            this.btn_genonl_gen.Text = "Sinh khóa";
            this.btn_genonl_gen.UseVisualStyleBackColor = false;
            this.btn_genonl_gen.Click += new System.EventHandler(this.btn_genonl_gen_Click);
            // 
            // txt_genonl_mk
            // 
            this.txt_genonl_mk.BackColor = System.Drawing.Color.Gold;
            this.txt_genonl_mk.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_genonl_mk.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_genonl_mk.Location = new System.Drawing.Point(256, 235);
            this.txt_genonl_mk.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_genonl_mk.Name = "txt_genonl_mk";
            this.txt_genonl_mk.PasswordChar = '*';
            this.txt_genonl_mk.Size = new System.Drawing.Size(546, 33);
            this.txt_genonl_mk.TabIndex = 106;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(39, 235);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(99, 25);
            this.label13.TabIndex = 12;
            this.label13.Text = "Mật khẩu";
            // 
            // p_dscts
            // 
            this.p_dscts.Controls.Add(this.grListCert);
            this.p_dscts.Controls.Add(this.groupBox2);
            this.p_dscts.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.p_dscts.Location = new System.Drawing.Point(410, 189);
            this.p_dscts.Name = "p_dscts";
            this.p_dscts.Size = new System.Drawing.Size(879, 603);
            this.p_dscts.TabIndex = 22;
            this.p_dscts.Visible = false;
            // 
            // grListCert
            // 
            this.grListCert.Controls.Add(this.btn_dscts_showscts);
            this.grListCert.Controls.Add(this.cbb_dscts_dscert);
            this.grListCert.Location = new System.Drawing.Point(28, 18);
            this.grListCert.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.grListCert.Name = "grListCert";
            this.grListCert.Padding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.grListCert.Size = new System.Drawing.Size(824, 72);
            this.grListCert.TabIndex = 0;
            this.grListCert.TabStop = false;
            this.grListCert.Text = "Danh sách chứng thư số";
            // 
            // btn_dscts_showscts
            // 
            this.btn_dscts_showscts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_dscts_showscts.Location = new System.Drawing.Point(734, 26);
            this.btn_dscts_showscts.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btn_dscts_showscts.Name = "btn_dscts_showscts";
            this.btn_dscts_showscts.Size = new System.Drawing.Size(84, 37);
            this.btn_dscts_showscts.TabIndex = 3;
            this.btn_dscts_showscts.Text = "Hiển thị";
            this.btn_dscts_showscts.UseVisualStyleBackColor = true;
            this.btn_dscts_showscts.Click += new System.EventHandler(this.btn_dscts_showscts_Click);
            // 
            // cbb_dscts_dscert
            // 
            this.cbb_dscts_dscert.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_dscts_dscert.FormattingEnabled = true;
            this.cbb_dscts_dscert.Location = new System.Drawing.Point(8, 28);
            this.cbb_dscts_dscert.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.cbb_dscts_dscert.Name = "cbb_dscts_dscert";
            this.cbb_dscts_dscert.Size = new System.Drawing.Size(704, 37);
            this.cbb_dscts_dscert.TabIndex = 0;
            this.cbb_dscts_dscert.SelectedIndexChanged += new System.EventHandler(this.cbb_dscts_dscert_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txt_dscts_tt);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.PFXFilePassword);
            this.groupBox2.Controls.Add(this.txt_dscts_nhh);
            this.groupBox2.Controls.Add(this.txt_dscts_nhl);
            this.groupBox2.Controls.Add(this.txt_dscts_serial);
            this.groupBox2.Controls.Add(this.txt_dscts_mst);
            this.groupBox2.Controls.Add(this.txt_dscts_tentb);
            this.groupBox2.ForeColor = System.Drawing.Color.Black;
            this.groupBox2.Location = new System.Drawing.Point(28, 111);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.groupBox2.Size = new System.Drawing.Size(824, 466);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Thông tin chứng thư số";
            // 
            // txt_dscts_tt
            // 
            this.txt_dscts_tt.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txt_dscts_tt.Enabled = false;
            this.txt_dscts_tt.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_dscts_tt.Location = new System.Drawing.Point(260, 415);
            this.txt_dscts_tt.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_dscts_tt.Name = "txt_dscts_tt";
            this.txt_dscts_tt.Size = new System.Drawing.Size(530, 30);
            this.txt_dscts_tt.TabIndex = 2;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(33, 417);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(103, 29);
            this.label15.TabIndex = 1;
            this.label15.Text = "Trạng thái";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(33, 122);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(177, 29);
            this.label16.TabIndex = 1;
            this.label16.Text = "Mã số thuế (MST)";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(33, 198);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(95, 29);
            this.label17.TabIndex = 5;
            this.label17.Text = "Số Serial";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(33, 271);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(135, 29);
            this.label18.TabIndex = 2;
            this.label18.Text = "Ngày hiệu lực";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(33, 346);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(133, 29);
            this.label19.TabIndex = 3;
            this.label19.Text = "Ngày hết hạn";
            // 
            // PFXFilePassword
            // 
            this.PFXFilePassword.AutoSize = true;
            this.PFXFilePassword.Location = new System.Drawing.Point(33, 51);
            this.PFXFilePassword.Name = "PFXFilePassword";
            this.PFXFilePassword.Size = new System.Drawing.Size(128, 29);
            this.PFXFilePassword.TabIndex = 11;
            this.PFXFilePassword.Text = "Tên thuê bao";
            // 
            // txt_dscts_nhh
            // 
            this.txt_dscts_nhh.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txt_dscts_nhh.Enabled = false;
            this.txt_dscts_nhh.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_dscts_nhh.Location = new System.Drawing.Point(260, 345);
            this.txt_dscts_nhh.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_dscts_nhh.Name = "txt_dscts_nhh";
            this.txt_dscts_nhh.Size = new System.Drawing.Size(530, 30);
            this.txt_dscts_nhh.TabIndex = 4;
            // 
            // txt_dscts_nhl
            // 
            this.txt_dscts_nhl.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txt_dscts_nhl.Enabled = false;
            this.txt_dscts_nhl.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_dscts_nhl.Location = new System.Drawing.Point(258, 271);
            this.txt_dscts_nhl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_dscts_nhl.Name = "txt_dscts_nhl";
            this.txt_dscts_nhl.Size = new System.Drawing.Size(530, 30);
            this.txt_dscts_nhl.TabIndex = 6;
            // 
            // txt_dscts_serial
            // 
            this.txt_dscts_serial.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txt_dscts_serial.Enabled = false;
            this.txt_dscts_serial.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_dscts_serial.Location = new System.Drawing.Point(258, 200);
            this.txt_dscts_serial.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_dscts_serial.Name = "txt_dscts_serial";
            this.txt_dscts_serial.Size = new System.Drawing.Size(530, 30);
            this.txt_dscts_serial.TabIndex = 8;
            // 
            // txt_dscts_mst
            // 
            this.txt_dscts_mst.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txt_dscts_mst.Enabled = false;
            this.txt_dscts_mst.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_dscts_mst.Location = new System.Drawing.Point(258, 122);
            this.txt_dscts_mst.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_dscts_mst.Name = "txt_dscts_mst";
            this.txt_dscts_mst.Size = new System.Drawing.Size(530, 30);
            this.txt_dscts_mst.TabIndex = 0;
            // 
            // txt_dscts_tentb
            // 
            this.txt_dscts_tentb.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.txt_dscts_tentb.Enabled = false;
            this.txt_dscts_tentb.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_dscts_tentb.Location = new System.Drawing.Point(260, 52);
            this.txt_dscts_tentb.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txt_dscts_tentb.Name = "txt_dscts_tentb";
            this.txt_dscts_tentb.Size = new System.Drawing.Size(530, 30);
            this.txt_dscts_tentb.TabIndex = 6;
            // 
            // p_gioithieu
            // 
            this.p_gioithieu.Controls.Add(this.pic_gioithieu);
            this.p_gioithieu.Location = new System.Drawing.Point(410, 189);
            this.p_gioithieu.Name = "p_gioithieu";
            this.p_gioithieu.Size = new System.Drawing.Size(879, 603);
            this.p_gioithieu.TabIndex = 0;
            this.p_gioithieu.Visible = false;
            // 
            // pic_gioithieu
            // 
            this.pic_gioithieu.Image = global::fisca.Properties.Resources.ee757de6cdea12b44bfb;
            this.pic_gioithieu.Location = new System.Drawing.Point(3, 3);
            this.pic_gioithieu.Name = "pic_gioithieu";
            this.pic_gioithieu.Size = new System.Drawing.Size(873, 597);
            this.pic_gioithieu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pic_gioithieu.TabIndex = 0;
            this.pic_gioithieu.TabStop = false;
            // 
            // p_update
            // 
            this.p_update.Controls.Add(this.groupBox3);
            this.p_update.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.p_update.Location = new System.Drawing.Point(410, 189);
            this.p_update.Name = "p_update";
            this.p_update.Size = new System.Drawing.Size(879, 603);
            this.p_update.TabIndex = 23;
            this.p_update.Visible = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lb_cn_trangthai);
            this.groupBox3.Controls.Add(this.label23);
            this.groupBox3.Controls.Add(this.label22);
            this.groupBox3.Controls.Add(this.label21);
            this.groupBox3.Controls.Add(this.pb_cn_ii);
            this.groupBox3.Controls.Add(this.btn_cn_update);
            this.groupBox3.Controls.Add(this.lb_cn_versionserver);
            this.groupBox3.Controls.Add(this.lb_cn_vercurent);
            this.groupBox3.Controls.Add(this.lb11);
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Location = new System.Drawing.Point(21, 22);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox3.Size = new System.Drawing.Size(836, 549);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            // 
            // lb_cn_trangthai
            // 
            this.lb_cn_trangthai.AutoSize = true;
            this.lb_cn_trangthai.Location = new System.Drawing.Point(288, 230);
            this.lb_cn_trangthai.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lb_cn_trangthai.Name = "lb_cn_trangthai";
            this.lb_cn_trangthai.Size = new System.Drawing.Size(45, 29);
            this.lb_cn_trangthai.TabIndex = 0;
            this.lb_cn_trangthai.Text = "N/A";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(60, 229);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(103, 29);
            this.label23.TabIndex = 8;
            this.label23.Text = "Trạng thái";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(19, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(116, 29);
            this.label22.TabIndex = 7;
            this.label22.Text = "Cập nhật";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(60, 333);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(111, 29);
            this.label21.TabIndex = 1;
            this.label21.Text = "Tiến độ tải";
            // 
            // pb_cn_ii
            // 
            this.pb_cn_ii.Location = new System.Drawing.Point(290, 335);
            this.pb_cn_ii.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pb_cn_ii.Name = "pb_cn_ii";
            this.pb_cn_ii.Size = new System.Drawing.Size(486, 35);
            this.pb_cn_ii.TabIndex = 2;
            // 
            // btn_cn_update
            // 
            this.btn_cn_update.BackColor = System.Drawing.Color.Silver;
            this.btn_cn_update.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_cn_update.Location = new System.Drawing.Point(290, 444);
            this.btn_cn_update.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cn_update.Name = "btn_cn_update";
            this.btn_cn_update.Size = new System.Drawing.Size(128, 60);
            this.btn_cn_update.TabIndex = 3;
            this.btn_cn_update.Text = "Cập nhật";
            this.btn_cn_update.UseVisualStyleBackColor = false;
            this.btn_cn_update.Click += new System.EventHandler(this.btn_cn_update_Click);
            // 
            // lb_cn_versionserver
            // 
            this.lb_cn_versionserver.AutoSize = true;
            this.lb_cn_versionserver.Location = new System.Drawing.Point(288, 154);
            this.lb_cn_versionserver.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lb_cn_versionserver.Name = "lb_cn_versionserver";
            this.lb_cn_versionserver.Size = new System.Drawing.Size(45, 29);
            this.lb_cn_versionserver.TabIndex = 3;
            this.lb_cn_versionserver.Text = "N/A";
            // 
            // lb_cn_vercurent
            // 
            this.lb_cn_vercurent.AutoSize = true;
            this.lb_cn_vercurent.Location = new System.Drawing.Point(288, 102);
            this.lb_cn_vercurent.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lb_cn_vercurent.Name = "lb_cn_vercurent";
            this.lb_cn_vercurent.Size = new System.Drawing.Size(45, 29);
            this.lb_cn_vercurent.TabIndex = 2;
            this.lb_cn_vercurent.Text = "N/A";
            // 
            // lb11
            // 
            this.lb11.AutoSize = true;
            this.lb11.Location = new System.Drawing.Point(60, 154);
            this.lb11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lb11.Name = "lb11";
            this.lb11.Size = new System.Drawing.Size(175, 29);
            this.lb11.TabIndex = 1;
            this.lb11.Text = "Phiên bản hiện tại";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(60, 102);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(194, 29);
            this.label20.TabIndex = 0;
            this.label20.Text = "Phiên bản ứng dụng";
            // 
            // MainProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1292, 794);
            this.Controls.Add(this.p_gioithieu);
            this.Controls.Add(this.p_infotoken);
            this.Controls.Add(this.p_dscts);
            this.Controls.Add(this.p_genonl);
            this.Controls.Add(this.p_update);
            this.Controls.Add(this.p_genoff);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.image_title);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "MainProcess";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Orbis Certificate Plugin";
            this.Load += new System.EventHandler(this.MainProcess_Load);
            ((System.ComponentModel.ISupportInitialize)(this.image_title)).EndInit();
            this.p_genoff.ResumeLayout(false);
            this.p_genoff.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.p_infotoken.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grInfoCert.ResumeLayout(false);
            this.grInfoCert.PerformLayout();
            this.p_genonl.ResumeLayout(false);
            this.p_genonl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.p_dscts.ResumeLayout(false);
            this.grListCert.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.p_gioithieu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_gioithieu)).EndInit();
            this.p_update.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
    }

}
