/*
 * A fixed-size modal dialog that shows the application's title and version. InitializeComponent
 * builds two labels and an OK button, and the constructor then replaces their placeholder texts
 * with StringEN values.
 */
using System.Windows.Forms;

namespace XMLViewer
{
	public class AboutBox : System.Windows.Forms.Form
	{
		#region Designer Components

		#region Private Members

		private System.Windows.Forms.Label labelProductName;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Button buttonOK;
		private System.ComponentModel.IContainer components = null;

		#endregion
		#endregion

		#region Initial Setup

		public AboutBox()
		{
			InitializeComponent();

			this.Text									= StringEN.formXMLSigner;
			labelProductName.Text						= StringEN.formXMLSigner;
			// The version label joins the StringEN prefix with Application.ProductVersion, which
			// is read from the running assembly at run time.
			labelVersion.Text							= StringEN.aboutBoxVersion + Application.ProductVersion;
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer component container is released here, and base.Dispose disposes
			// the child controls.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion // Dispose

		#region Windows Form Designer generated code

		#region InitializeComponent Method

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelProductName = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelProductName
			// 
			this.labelProductName.AutoSize = true;
			this.labelProductName.Location = new System.Drawing.Point(16, 16);
			this.labelProductName.Name = "labelProductName";
			this.labelProductName.Size = new System.Drawing.Size(100, 13);
			this.labelProductName.TabIndex = 1;
			this.labelProductName.Text = "Product Name";
			// 
			// labelVersion
			// 
			this.labelVersion.AutoSize = true;
			this.labelVersion.Location = new System.Drawing.Point(16, 40);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(100, 13);
			this.labelVersion.TabIndex = 2;
			this.labelVersion.Text = "Version";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(157, 72);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 0;
			this.buttonOK.Text = "&OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// AboutBox
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(244, 108);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelProductName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AboutBox";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion // InitializeComponent Method

		#endregion // Windows Form Designer generated code
	}
}
