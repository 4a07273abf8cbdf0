namespace VideoClient.UserControls
{
    partial class RealTimeVideoUserControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.PanelViewportLayout = new System.Windows.Forms.Panel();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.DeviceManagerUserControl = new VideoClient.UserControls.DeviceManagerUserControl();
            this.ViewportLayoutUserControl = new VideoClient.UserControls.ViewportLayoutUserControl();
            this.elementHost2 = new System.Windows.Forms.Integration.ElementHost();
            this.borderUserControl1 = new VideoClient.UserControls.BorderUserControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.PanelViewportLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.elementHost1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.PanelViewportLayout, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1024, 687);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // PanelViewportLayout
            // 
            this.PanelViewportLayout.Controls.Add(this.ViewportLayoutUserControl);
            this.PanelViewportLayout.Controls.Add(this.elementHost2);
            this.PanelViewportLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelViewportLayout.Location = new System.Drawing.Point(307, 0);
            this.PanelViewportLayout.Margin = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.PanelViewportLayout.Name = "PanelViewportLayout";
            this.PanelViewportLayout.Size = new System.Drawing.Size(717, 687);
            this.PanelViewportLayout.TabIndex = 1;
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Margin = new System.Windows.Forms.Padding(0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(300, 687);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.DeviceManagerUserControl;
            // 
            // ViewportLayoutUserControl
            // 
            this.ViewportLayoutUserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ViewportLayoutUserControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(69)))), ((int)(((byte)(77)))));
            this.ViewportLayoutUserControl.Location = new System.Drawing.Point(7, 8);
            this.ViewportLayoutUserControl.Margin = new System.Windows.Forms.Padding(0);
            this.ViewportLayoutUserControl.Name = "ViewportLayoutUserControl";
            this.ViewportLayoutUserControl.Size = new System.Drawing.Size(703, 670);
            this.ViewportLayoutUserControl.TabIndex = 4;
            // 
            // elementHost2
            // 
            this.elementHost2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost2.Location = new System.Drawing.Point(0, 0);
            this.elementHost2.Margin = new System.Windows.Forms.Padding(0);
            this.elementHost2.Name = "elementHost2";
            this.elementHost2.Size = new System.Drawing.Size(717, 687);
            this.elementHost2.TabIndex = 0;
            this.elementHost2.Text = "elementHost2";
            this.elementHost2.Child = this.borderUserControl1;
            // 
            // RealTimeVideoUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "RealTimeVideoUserControl";
            this.Size = new System.Drawing.Size(1024, 687);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.PanelViewportLayout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private DeviceManagerUserControl DeviceManagerUserControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel PanelViewportLayout;
        private System.Windows.Forms.Integration.ElementHost elementHost2;
        private BorderUserControl borderUserControl1;
        private ViewportLayoutUserControl ViewportLayoutUserControl;
    }
}
