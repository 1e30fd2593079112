namespace Torvoza.ReachViewCSVToEZSurvXMLProject
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelCSVFile = new System.Windows.Forms.Label();
            this.textBoxCSVFile = new System.Windows.Forms.TextBox();
            this.buttonBrowseCSVFile = new System.Windows.Forms.Button();
            this.labelObsFile = new System.Windows.Forms.Label();
            this.textBoxObsFile = new System.Windows.Forms.TextBox();
            this.buttonBrowseObsFile = new System.Windows.Forms.Button();
            this.buttonConvert = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelCSVFile
            // 
            this.labelCSVFile.AutoSize = true;
            this.labelCSVFile.Location = new System.Drawing.Point(12, 15);
            this.labelCSVFile.Name = "labelCSVFile";
            this.labelCSVFile.Size = new System.Drawing.Size(100, 13);
            this.labelCSVFile.TabIndex = 0;
            this.labelCSVFile.Text = "ReachView CSV file:";
            // 
            // textBoxCSVFile
            // 
            this.textBoxCSVFile.Location = new System.Drawing.Point(12, 31);
            this.textBoxCSVFile.Name = "textBoxCSVFile";
            this.textBoxCSVFile.Size = new System.Drawing.Size(380, 20);
            this.textBoxCSVFile.TabIndex = 1;
            // 
            // buttonBrowseCSVFile
            // 
            this.buttonBrowseCSVFile.Location = new System.Drawing.Point(398, 29);
            this.buttonBrowseCSVFile.Name = "buttonBrowseCSVFile";
            this.buttonBrowseCSVFile.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowseCSVFile.TabIndex = 2;
            this.buttonBrowseCSVFile.Text = "Browse...";
            this.buttonBrowseCSVFile.UseVisualStyleBackColor = true;
            this.buttonBrowseCSVFile.Click += new System.EventHandler(this.buttonBrowseCSVFile_Click);
            // 
            // labelObsFile
            // 
            this.labelObsFile.AutoSize = true;
            this.labelObsFile.Location = new System.Drawing.Point(12, 64);
            this.labelObsFile.Name = "labelObsFile";
            this.labelObsFile.Size = new System.Drawing.Size(130, 13);
            this.labelObsFile.TabIndex = 3;
            this.labelObsFile.Text = "Rover observation file:";
            // 
            // textBoxObsFile
            // 
            this.textBoxObsFile.Location = new System.Drawing.Point(12, 80);
            this.textBoxObsFile.Name = "textBoxObsFile";
            this.textBoxObsFile.Size = new System.Drawing.Size(380, 20);
            this.textBoxObsFile.TabIndex = 4;
            // 
            // buttonBrowseObsFile
            // 
            this.buttonBrowseObsFile.Location = new System.Drawing.Point(398, 78);
            this.buttonBrowseObsFile.Name = "buttonBrowseObsFile";
            this.buttonBrowseObsFile.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowseObsFile.TabIndex = 5;
            this.buttonBrowseObsFile.Text = "Browse...";
            this.buttonBrowseObsFile.UseVisualStyleBackColor = true;
            this.buttonBrowseObsFile.Click += new System.EventHandler(this.buttonBrowseObsFile_Click);
            // 
            // buttonConvert
            // 
            this.buttonConvert.Location = new System.Drawing.Point(398, 118);
            this.buttonConvert.Name = "buttonConvert";
            this.buttonConvert.Size = new System.Drawing.Size(75, 23);
            this.buttonConvert.TabIndex = 6;
            this.buttonConvert.Text = "Convert";
            this.buttonConvert.UseVisualStyleBackColor = true;
            this.buttonConvert.Click += new System.EventHandler(this.buttonConvert_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(485, 153);
            this.Controls.Add(this.labelCSVFile);
            this.Controls.Add(this.textBoxCSVFile);
            this.Controls.Add(this.buttonBrowseCSVFile);
            this.Controls.Add(this.labelObsFile);
            this.Controls.Add(this.textBoxObsFile);
            this.Controls.Add(this.buttonBrowseObsFile);
            this.Controls.Add(this.buttonConvert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ReachView CSV to EZSurv XML Project";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelCSVFile;
        private System.Windows.Forms.TextBox textBoxCSVFile;
        private System.Windows.Forms.Button buttonBrowseCSVFile;
        private System.Windows.Forms.Label labelObsFile;
        private System.Windows.Forms.TextBox textBoxObsFile;
        private System.Windows.Forms.Button buttonBrowseObsFile;
        private System.Windows.Forms.Button buttonConvert;
    }
}
