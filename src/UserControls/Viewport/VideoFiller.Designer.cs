namespace VideoClient.UserControls.Viewport
{
    partial class VideoFiller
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
            this.PanelVideo = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // PanelVideo
            // 
            this.PanelVideo.AllowDrop = true;
            this.PanelVideo.BackColor = System.Drawing.Color.Black;
            this.PanelVideo.Location = new System.Drawing.Point(0, 0);
            this.PanelVideo.Margin = new System.Windows.Forms.Padding(0);
            this.PanelVideo.Name = "PanelVideo";
            this.PanelVideo.Size = new System.Drawing.Size(150, 150);
            this.PanelVideo.TabIndex = 0;
            this.PanelVideo.Click += new System.EventHandler(this.VideoFiller_Click);
            this.PanelVideo.DoubleClick += new System.EventHandler(this.VideoFiller_DoubleClick);
            this.PanelVideo.MouseMove += new System.Windows.Forms.MouseEventHandler(this.VideoFiller_MouseMove);
            this.PanelVideo.DragEnter += new System.Windows.Forms.DragEventHandler(this.VideoFiller_DragEnter);
            this.PanelVideo.DragDrop += new System.Windows.Forms.DragEventHandler(this.VideoFiller_DragDrop);
            // 
            // VideoFiller
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(23)))), ((int)(((byte)(24)))));
            this.Controls.Add(this.PanelVideo);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "VideoFiller";
            this.Click += new System.EventHandler(this.VideoFiller_Click);
            this.DoubleClick += new System.EventHandler(this.VideoFiller_DoubleClick);
            base.MouseMove += new System.Windows.Forms.MouseEventHandler(this.VideoFiller_MouseMove);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.VideoFiller_DragEnter);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.VideoFiller_DragDrop);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel PanelVideo;
    }
}
