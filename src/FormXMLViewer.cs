/*
 * Lets the user pick an XML file, verifies its single XML digital signature against the X.509
 * certificate embedded in that signature, and shows the signer's details. If verification passes,
 * the same document with its Signature element removed can be opened or saved. ShowSignedFile
 * resets the view and calls IsSignedFile, which loads and checks the document and fills the shared
 * fields infoSigners, signatureStatus and unsignedFile. Selecting index 0 in the signer combo then
 * raises SelectedIndexChanged, which renders that entry through ShowSigner. SignerInformations
 * turns a certificate and signature metadata into display strings, falling back to a shared
 * unknown text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace XMLViewer
{
	/// <summary>
	/// Holds the state of one loaded file at a time; each new selection clears the signer list and
	/// resets unsignedFile before verifying.
	/// </summary>
	public class FormXMLViewer : System.Windows.Forms.Form
	{
		
		/// <summary>
		/// Signers found in the current file, in the same order as the comboBoxSigners items;
		/// IsSignedFile adds at most one entry because it rejects documents with zero or several
		/// Signature elements.
		/// </summary>
		List <SignerInformations> infoSigners = new List<SignerInformations>();
		/// <summary>
		/// Result of the last CheckSignature call, read by ShowSigner for the integrity row.
		/// </summary>
		private bool signatureStatus = false;
		/// <summary>
		/// Loaded document with its Signature element removed; set to null at the start of every
		/// ShowSignedFile and then replaced by UnsignedFile's result, which is null when removal
		/// failed.
		/// </summary>
		XmlDocument unsignedFile = new XmlDocument();

		#region Designer Components

		#region Private Members

		private System.Windows.Forms.Button buttonQuit;
		private System.Windows.Forms.Button buttonSelectSource;		
		/// <summary>
		/// A Label, not a text box: its Text holds the current source path, which the open and save
		/// handlers reuse for file names.
		/// </summary>
		private System.Windows.Forms.Label inputBox;
		private System.Windows.Forms.Label labelSource;		
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
		private System.Windows.Forms.ComboBox comboBoxSigners;
		private System.Windows.Forms.Button buttonShowCertificate;
		private System.Windows.Forms.GroupBox groupBoxSigners;
		private System.Windows.Forms.Label labelSigners;
		private System.Windows.Forms.ListView listViewSignedFileProperties;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Button buttonOpenUnsignedFile;
		private System.Windows.Forms.Button buttonSaveUnsignedFile;
		private System.Windows.Forms.Button buttonAbout;
		private System.ComponentModel.IContainer components;

		#endregion
		#endregion
		#region Setup Form and Methods

		#region Initial Setup

		public FormXMLViewer()
		{
			InitializeComponent();
			// SetLanguage needs the controls that InitializeComponent creates, so it must run
			// after it.
			SetLanguage();			

			// Registers RSA signature descriptions under the rsa-sha256 and rsa-sha512 URIs so
			// SignedXml can verify those SignatureMethod values; any registration error is ignored
			// so the form still opens.
			try
			{
				CryptoConfig.AddAlgorithm(typeof(RSAPKCS1SHA256SignatureDescription), new string[] { "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256" });
				CryptoConfig.AddAlgorithm(typeof(RSAPKCS1SHA512SignatureDescription), new string[] { "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512" });
			}
			catch
			{
			}
		}

		public FormXMLViewer(string sourceFile) : this()
		{
			inputBox.Text = sourceFile;

			// Shows the form before loading so the status text and wait cursor are visible while
			// the file is verified.
			Show();

			ShowSignedFile(sourceFile);
		}

		/// <summary>
		/// Set labels and messages in specified language
		/// </summary>
		private void SetLanguage()
		{
			this.Text									= StringEN.formXMLSigner;

			labelSource.Text							= StringEN.labelSource;
			inputBox.Text								= StringEN.labelNoFileSelected;
		
			groupBoxSigners.Text						= StringEN.groupBoxSigners;
			labelSigners.Text							= StringEN.labelSigners;

			buttonShowCertificate.Text					= StringEN.buttonShowCertificate;

			buttonOpenUnsignedFile.Text					= StringEN.buttonOpenUnsignedFile;
			buttonSaveUnsignedFile.Text					= StringEN.buttonSaveUnsignedFile;
		
			buttonQuit.Text								= StringEN.buttonQuit;

			toolStripStatusLabel1.Text					= StringEN.toolStripStatusLabel;

		}
		/// <summary>
		/// Turns the open and save buttons on or off together; after a load they stay on only when
		/// the signature verified and the Signature element was removed.
		/// </summary>
		private void ButtonsUnsignedFileEnabled(bool enabled)
		{
			buttonOpenUnsignedFile.Enabled = enabled;
			buttonSaveUnsignedFile.Enabled = enabled;
		}
		#endregion

		#region Form Controls

		/// <summary>
		/// Opens About Page.
		/// </summary>
		private void buttonAbout_Click(object sender, System.EventArgs e)
		{
			AboutBox about = new AboutBox();
			about.ShowDialog();
		}

		/// <summary>
		/// Close the application.
		/// </summary>
		private void buttonQuit_Click(object sender, System.EventArgs e)
		{
			Application.Exit(); 
		}
				
		/// <summary>
		/// Resets all per-file state and then verifies; the order matters because IsSignedFile
		/// appends to infoSigners, which must be empty so that combo index 0 is this file's signer.
		/// </summary>
		private void ShowSignedFile(string fileName)
		{
			try
			{
				// Enabled first; each failure path inside IsSignedFile and UnsignedFile turns the
				// buttons back off.
				ButtonsUnsignedFileEnabled(true);
				unsignedFile = null;

				inputBox.Text = fileName;
				toolStripStatusLabel1.Text										= StringEN.toolStripSelectedFile + System.IO.Path.GetFileName(fileName);
				// Lets the status label repaint before the blocking load and verification.
				Application.DoEvents();		

				comboBoxSigners.Items.Clear();					
				listViewSignedFileProperties.Items.Clear();
				infoSigners.Clear();

				if (!IsSignedFile(inputBox.Text))
					return;
			
				foreach (SignerInformations signer in infoSigners)
					comboBoxSigners.Items.Add(signer.SubjectName);

				// Raises SelectedIndexChanged, which calls ShowSigner for the only signer; reached
				// only after IsSignedFile returned true, and that path always adds a signer, so
				// the list is not empty.
				comboBoxSigners.SelectedIndex = 0;
			}
			catch(Exception exc)
			{
				MessageBox.Show(exc.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Selects the Source File.
		/// </summary>		
		private void buttonSelectSource_Click(object sender, System.EventArgs e)
		{
			try
			{
					OpenFileDialog dlg				= new OpenFileDialog();
					dlg.RestoreDirectory			= true;
					dlg.Multiselect					= false;
					dlg.Filter						= StringEN.openXMLSignedFileFilter;
					dlg.Title						= StringEN.openXMLUnsignedFileTitle;

					if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						// Verifies the file and displays the parameters
						ShowSignedFile(dlg.FileName);
					}
					
			}
			catch(Exception exc)
			{					
				MessageBox.Show(exc.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);						
			}
			
		}
		
		/// <summary>
		/// Show data about signer
		/// </summary>		
		private void ShowSigner(SignerInformations signer)
		{
			// Rebuilds the property rows from scratch; each ImageIndex is a position in imageList
			// as filled in InitializeComponent, so reordering that list changes the icons.
			listViewSignedFileProperties.Items.Clear();
			ListViewItem item;
		
			try
			{
					item					= listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesIssuer);
					item.SubItems.Add(signer.CertificateIssuer);
					item.ImageIndex			= 24;
			
					item					= listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesSubjectName);
					item.SubItems.Add(signer.SubjectName);
					item.ImageIndex			= 17;

					item					= listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesSigningAlgorithm);
					item.SubItems.Add(signer.SigningAlgorithm);
					item.ImageIndex			= 23;					

					item					= listViewSignedFileProperties.Items.Add(StringEN.listViewSignedFilePropertiesCertificateStatus);
					// Compares display strings: SignerInformations stores exactly one of the two
					// SignerStatus certificate texts, so equality with the valid text decides the
					// row.
					if(signer.CertificateValid == SignerStatus.CertificateStatusValid)
					{
						item.SubItems.Add(SignerStatus.CertificateStatusValid);
						item.ImageIndex		= 20;
					}
					else
					{
						item.SubItems.Add(SignerStatus.CertificateStatusNotValid);
						item.ImageIndex		= 22;
					}
					
					item					= listViewSignedFileProperties.Items.Add("Signature integrity");
					// Written by IsSignedFile for the same file, since ShowSigner only runs after
					// a successful load.
					if(signatureStatus)
					{
						item.SubItems.Add(SignerStatus.FileIsSignedOK);
						item.ImageIndex		= 20;
					}
					else
					{
						item.SubItems.Add(SignerStatus.FileIsNotSignedOK);
						item.ImageIndex		= 22;
					}
				
			}
			catch(Exception exc)
			{				
				MessageBox.Show(exc.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
	
		}

		/// <summary>
		/// Unsigned File
		/// </summary>
		/// <param name="xmlDoc"> XmlDocument</param>
		/// <returns> XmlDocument</returns>	
		private XmlDocument UnsignedFile(XmlDocument xmlDoc)
		{
			try
			{
				// Removes the first element named Signature from the root in place, changing the
				// same document IsSignedFile already verified; RemoveChild throws when that
				// element is not a direct child of the root, and the catch then disables the
				// buttons and returns null.
				xmlDoc.DocumentElement.RemoveChild(xmlDoc.GetElementsByTagName("Signature")[0]);
				return xmlDoc;
			}
			catch 
			{
				ButtonsUnsignedFileEnabled(false);
				return null;
			}			
		}

		/// <summary>
		/// Verifies whether the file is signed.
		/// </summary>
		/// <param name="inputFile">The name of the signed file.</param>
		/// <returns>Bool</returns>		
		private bool IsSignedFile(string inputFile)
		{
			X509Certificate2 x509Cert;
			// Fallback texts kept when the reference lookup below fails.
			string signingDate = SignerStatus.InformationUnknown;
			string signingReason = SignerStatus.InformationUnknown;
			try
			{
				this.Cursor = Cursors.WaitCursor;

				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, DTDs and external entities referenced by the file are not
				// fetched while loading.
				xmlDoc.XmlResolver = null;
				// Keeps whitespace as stored, because the digest covers the exact text and
				// normalizing it would make valid signatures fail.
				xmlDoc.PreserveWhitespace = true;
				xmlDoc.Load(inputFile);

				SignedXml signedXml = new SignedXml(xmlDoc);
				XmlNodeList nodeList = xmlDoc.GetElementsByTagName("Signature");

				// Exactly one Signature element is accepted; zero, or two or more, throw and end
				// in the outer catch's error box.
				if (nodeList.Count <= 0)
				{
					throw new CryptographicException("Verification failed: No digital signature was found in the document.");
				}
				else if (nodeList.Count >= 2)
				{
					throw new CryptographicException("Verification failed: More that one digital signature was found for the document.");
				}
				signedXml.LoadXml((XmlElement)nodeList[0]);

				string signingAlgorithm = "RSA";
				try
				{
					signingAlgorithm = signedXml.SignedInfo.SignatureMethod.Replace("http://www.w3.org/2000/09/xmldsig#", string.Empty).Replace("http://www.w3.org/2001/04/xmldsig-more#", string.Empty).ToUpper();
				}
				catch 
				{
				}
				
				try
				{
					// A KeyInfo with no text carries no certificate, so the file is rejected
					// without a message box.
					if (signedXml.Signature.KeyInfo.GetXml().InnerText.Length == 0)
					{
						this.Cursor = Cursors.Arrow;
						ButtonsUnsignedFileEnabled(false);
						return false;
					}
					// Takes the base64 content of the first X509Certificate element under KeyInfo
					// as the signer certificate; a missing element or bad data throws and is
					// reported by this catch.
					x509Cert = new X509Certificate2(Convert.FromBase64String(signedXml.Signature.KeyInfo.GetXml().GetElementsByTagName("X509Certificate").Item(0).InnerText));
					x509Cert.GetSerialNumber();
				}
				catch (Exception exc)
				{
					this.Cursor = Cursors.Arrow;
					ButtonsUnsignedFileEnabled(false);
					MessageBox.Show(exc.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				#region Signers
				// Reads the first Reference's Type and Id as the signing reason and date; the
				// finally still adds the signer with the unknown texts when this lookup throws.
				try
				{
					Reference signerReference;						
					signerReference = (Reference)signedXml.Signature.SignedInfo.References[0];						
					signingReason = signerReference.Type;
					signingDate = signerReference.Id;						
				}
				catch
				{
				}
				finally
				{
					infoSigners.Add(new SignerInformations(x509Cert, signingReason, signingDate, signingAlgorithm));
				}
				#endregion

				// The true argument checks only the signature value against the certificate's
				// public key, not the certificate chain; certificate dates are judged separately
				// in SignerInformations.
				if (signedXml.CheckSignature(x509Cert, true))
				{
					signatureStatus								= true;				
				}
				else
				{
					ButtonsUnsignedFileEnabled(false);
					signatureStatus								= false;
				}

				this.Cursor = Cursors.Arrow;
				// Must follow CheckSignature, because UnsignedFile removes the Signature element
				// from this same document.
				unsignedFile									= UnsignedFile(xmlDoc);

				
				// True means the file was parsed and a signer recorded, even when the signature
				// did not verify; integrity is reported through signatureStatus.
				return true;
			}
			catch (Exception exc)
			{
				this.Cursor = Cursors.Arrow;
				ButtonsUnsignedFileEnabled(false);
				MessageBox.Show(exc.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}
		#endregion

		/// <summary>
		/// Shows the Certificate.
		/// </summary>
		private void buttonShowCertificate_Click(object sender, System.EventArgs e)
		{
			// Nothing to show before a signed file is loaded; otherwise SelectedIndex matches an
			// infoSigners entry.
			if (comboBoxSigners.Items.Count == 0)
				return;

			try
			{					
				X509Certificate2UI.DisplayCertificate(infoSigners[comboBoxSigners.SelectedIndex].Certificate);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Show Signer
		/// </summary>		
		private void comboBoxSigners_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ShowSigner(infoSigners[comboBoxSigners.SelectedIndex]);
		}

		
		/// <summary>
		/// Open Unsigned File
		/// </summary>		
		private void buttonOpenFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Writes the unsigned copy under the source file's name in the temp folder,
				// replacing any file of that name there, then opens it with the system's default
				// handler; on Unix that is xdg-open with the path quoted so spaces survive.
				string fileName			= Path.GetTempPath() + System.IO.Path.GetFileName(inputBox.Text);
				unsignedFile.Save(fileName);				
				if (Environment.OSVersion.Platform == PlatformID.Unix)
					System.Diagnostics.Process.Start("xdg-open", "\"" + fileName + "\"");
				else
					System.Diagnostics.Process.Start(fileName);
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Save Unsigned File
		/// </summary>		
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			try
			{
					SaveFileDialog dialog		= new SaveFileDialog();

					try
					{
						// Starts in the source file's folder; if the path cannot be parsed the
						// dialog keeps its default folder.
						dialog.InitialDirectory			= Path.GetDirectoryName(inputBox.Text);
					}
					catch
					{
					}
					dialog.AddExtension				= true;					
					dialog.Filter					= StringEN.saveXMLUnsignedFileFilterAll;
					dialog.Title					= StringEN.saveXMLUnsignedFileTitle;
					// Proposes the source file's name, so keeping both folder and name replaces
					// the signed original with the unsigned copy.
					dialog.FileName					= System.IO.Path.GetFileName(inputBox.Text);
						
					if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
						return;
					
					unsignedFile.Save(dialog.FileName);

					MessageBox.Show(StringEN.MessageBoxSaveXMLUnsignedFile, StringEN.MessageBoxInformation, MessageBoxButtons.OK, MessageBoxIcon.Information);			
			}
			catch(Exception exc)
			{
				MessageBox.Show(exc.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion	
	
	
		private void FormXMLViewer_Load(object sender, EventArgs e)
		{

		}

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns non-control parts such as imageList, so it is disposed with the
			// form.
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormXMLViewer));
			this.buttonQuit = new System.Windows.Forms.Button();
			this.buttonSelectSource = new System.Windows.Forms.Button();			
			this.inputBox = new System.Windows.Forms.Label();
			this.labelSource = new System.Windows.Forms.Label();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.comboBoxSigners = new System.Windows.Forms.ComboBox();
			this.buttonShowCertificate = new System.Windows.Forms.Button();
			this.groupBoxSigners = new System.Windows.Forms.GroupBox();
			this.listViewSignedFileProperties = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.labelSigners = new System.Windows.Forms.Label();
			this.buttonOpenUnsignedFile = new System.Windows.Forms.Button();
			this.buttonSaveUnsignedFile = new System.Windows.Forms.Button();			
			this.buttonAbout = new System.Windows.Forms.Button();
			this.statusStrip.SuspendLayout();			
			this.groupBoxSigners.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonQuit
			// 
		
			this.buttonQuit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonQuit.Location = new System.Drawing.Point(329, 210);
			this.buttonQuit.Name = "buttonQuit";
			this.buttonQuit.Size = new System.Drawing.Size(75, 24);
			this.buttonQuit.TabIndex = 4;
			this.buttonQuit.Text = "&Quit";
			this.buttonQuit.UseVisualStyleBackColor = true;
			this.buttonQuit.Click += new System.EventHandler(this.buttonQuit_Click);
			// 
			// buttonSelectSource
			// 
			this.buttonSelectSource.Location = new System.Drawing.Point(19, 31);
			this.buttonSelectSource.Name = "buttonSelectSource";
			this.buttonSelectSource.Size = new System.Drawing.Size(30, 20);
			this.buttonSelectSource.TabIndex = 0;
			this.buttonSelectSource.Text = "...";
			this.buttonSelectSource.UseVisualStyleBackColor = true;
			this.buttonSelectSource.Click += new System.EventHandler(this.buttonSelectSource_Click);
			// 
			// inputBox
			// 
			this.inputBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.inputBox.Location = new System.Drawing.Point(55, 31);
			this.inputBox.Name = "inputBox";
			this.inputBox.Size = new System.Drawing.Size(349, 20);
			this.inputBox.TabIndex = 9;
			this.inputBox.Text = "<no file selected>";
			this.inputBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelSource
			// 
			this.labelSource.AutoSize = true;

			this.labelSource.Location = new System.Drawing.Point(16, 14);
			this.labelSource.Name = "labelSource";
			this.labelSource.Size = new System.Drawing.Size(60, 13);
			this.labelSource.TabIndex = 30;
			this.labelSource.Text = "Source file:";
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
			this.statusStrip.Location = new System.Drawing.Point(0, 242);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(410, 22);
			this.statusStrip.TabIndex = 6;
			this.statusStrip.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
			this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
			// 
			// comboBoxSigners
			// 
			this.comboBoxSigners.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSigners.FormattingEnabled = true;
			this.comboBoxSigners.Location = new System.Drawing.Point(57, 19);
			this.comboBoxSigners.Name = "comboBoxSigners";
			this.comboBoxSigners.Size = new System.Drawing.Size(227, 21);
			this.comboBoxSigners.TabIndex = 0;
			this.comboBoxSigners.SelectedIndexChanged += new System.EventHandler(this.comboBoxSigners_SelectedIndexChanged);
			// 
			// buttonShowCertificate
			// 
			this.buttonShowCertificate.Location = new System.Drawing.Point(290, 19);
			this.buttonShowCertificate.Name = "buttonShowCertificate";
			this.buttonShowCertificate.Size = new System.Drawing.Size(93, 23);
			this.buttonShowCertificate.TabIndex = 1;
			this.buttonShowCertificate.Text = "Show Certificate";
			this.buttonShowCertificate.UseVisualStyleBackColor = true;
			this.buttonShowCertificate.Click += new System.EventHandler(this.buttonShowCertificate_Click);
			// 
			// groupBoxSigners
			// 
			this.groupBoxSigners.Controls.Add(this.listViewSignedFileProperties);
			this.groupBoxSigners.Controls.Add(this.labelSigners);
			this.groupBoxSigners.Controls.Add(this.comboBoxSigners);
			this.groupBoxSigners.Controls.Add(this.buttonShowCertificate);
			this.groupBoxSigners.Location = new System.Drawing.Point(12, 57);
			this.groupBoxSigners.Name = "groupBoxSigners";
			this.groupBoxSigners.Size = new System.Drawing.Size(392, 147);
			this.groupBoxSigners.TabIndex = 1;
			this.groupBoxSigners.TabStop = false;
			this.groupBoxSigners.Text = "Details about signed file";
			// 
			// listViewSignedFileProperties
			// 
			this.listViewSignedFileProperties.AutoArrange = false;
			this.listViewSignedFileProperties.BackColor = System.Drawing.Color.White;
			this.listViewSignedFileProperties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewSignedFileProperties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader3});
			this.listViewSignedFileProperties.FullRowSelect = true;
			this.listViewSignedFileProperties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewSignedFileProperties.Location = new System.Drawing.Point(9, 48);
			this.listViewSignedFileProperties.MultiSelect = false;
			this.listViewSignedFileProperties.Name = "listViewSignedFileProperties";
			this.listViewSignedFileProperties.ShowItemToolTips = true;
			this.listViewSignedFileProperties.Size = new System.Drawing.Size(374, 91);
			this.listViewSignedFileProperties.SmallImageList = this.imageList;
			this.listViewSignedFileProperties.TabIndex = 2;
			this.listViewSignedFileProperties.UseCompatibleStateImageBehavior = false;
			this.listViewSignedFileProperties.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Atribute";
			this.columnHeader2.Width = 166;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Valoare";
			this.columnHeader3.Width = 200;
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "Icon_32.ico");
			this.imageList.Images.SetKeyName(1, "Icon_33.ico");
			this.imageList.Images.SetKeyName(2, "CLOCK.BMP");
			this.imageList.Images.SetKeyName(3, "smtp.bmp");
			this.imageList.Images.SetKeyName(4, "soc.gif");
			this.imageList.Images.SetKeyName(5, "functia.ico");
			this.imageList.Images.SetKeyName(6, "ro.jpg");
			this.imageList.Images.SetKeyName(7, "certificate.gif");
			this.imageList.Images.SetKeyName(8, "algoritm.ico");
			this.imageList.Images.SetKeyName(9, "fisier.bmp");
			this.imageList.Images.SetKeyName(10, "ALERTS.BMP");
			this.imageList.Images.SetKeyName(11, "_information.bmp");
			this.imageList.Images.SetKeyName(12, "USER.BMP");
			this.imageList.Images.SetKeyName(13, "USERS.BMP");
			this.imageList.Images.SetKeyName(14, "Icon_40.ico");
			this.imageList.Images.SetKeyName(15, "transports.bmp");
			this.imageList.Images.SetKeyName(16, "Icon_96.ico");
			this.imageList.Images.SetKeyName(17, "valid.bmp");
			this.imageList.Images.SetKeyName(18, "warning.bmp");
			this.imageList.Images.SetKeyName(19, "error.bmp");
			this.imageList.Images.SetKeyName(20, "accept.png");
			this.imageList.Images.SetKeyName(21, "error.png");
			this.imageList.Images.SetKeyName(22, "exclamation.png");
			this.imageList.Images.SetKeyName(23, "key.png");
			this.imageList.Images.SetKeyName(24, "chart_organisation.png");
			this.imageList.Images.SetKeyName(25, "clock.png");
			this.imageList.Images.SetKeyName(26, "pencil_add.png");
			this.imageList.Images.SetKeyName(27, "layout.png");
			this.imageList.Images.SetKeyName(28, "comment.png");
			this.imageList.Images.SetKeyName(29, "script_key.png");
			// 
			// labelSigners
			// 
			this.labelSigners.AutoSize = true;
			this.labelSigners.Location = new System.Drawing.Point(6, 24);
			this.labelSigners.Name = "labelSigners";
			this.labelSigners.Size = new System.Drawing.Size(45, 13);
			this.labelSigners.TabIndex = 39;
			this.labelSigners.Text = "Signers:";
			// 
			// buttonOpenUnsignedFile
			// 
			this.buttonOpenUnsignedFile.Enabled = false;
			this.buttonOpenUnsignedFile.Location = new System.Drawing.Point(12, 210);
			this.buttonOpenUnsignedFile.Name = "buttonOpenUnsignedFile";
			this.buttonOpenUnsignedFile.Size = new System.Drawing.Size(139, 24);
			this.buttonOpenUnsignedFile.TabIndex = 2;
			this.buttonOpenUnsignedFile.Text = "Open Unsigned XML File";
			this.buttonOpenUnsignedFile.UseVisualStyleBackColor = true;
			this.buttonOpenUnsignedFile.Click += new System.EventHandler(this.buttonOpenFile_Click);
			// 
			// buttonSaveUnsignedFile
			// 
			this.buttonSaveUnsignedFile.Enabled = false;
			this.buttonSaveUnsignedFile.Location = new System.Drawing.Point(157, 210);
			this.buttonSaveUnsignedFile.Name = "buttonSaveUnsignedFile";
			this.buttonSaveUnsignedFile.Size = new System.Drawing.Size(135, 24);
			this.buttonSaveUnsignedFile.TabIndex = 3;
			this.buttonSaveUnsignedFile.Text = "Save Unsigned XML File";
			this.buttonSaveUnsignedFile.UseVisualStyleBackColor = true;
			this.buttonSaveUnsignedFile.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonAbout
			// 
			this.buttonAbout.Location = new System.Drawing.Point(298, 210);
			this.buttonAbout.Name = "buttonAbout";
			this.buttonAbout.Size = new System.Drawing.Size(25, 24);
			this.buttonAbout.TabIndex = 5;
			this.buttonAbout.Text = "?";
			this.buttonAbout.UseVisualStyleBackColor = true;
			this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
			// 
			// FormXMLViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonQuit;
			this.ClientSize = new System.Drawing.Size(410, 264);
			this.Controls.Add(this.buttonAbout);
			this.Controls.Add(this.buttonSaveUnsignedFile);
			this.Controls.Add(this.buttonOpenUnsignedFile);
			this.Controls.Add(this.groupBoxSigners);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.labelSource);
			this.Controls.Add(this.buttonSelectSource);
			this.Controls.Add(this.inputBox);
			this.Controls.Add(this.buttonQuit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FormXMLViewer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "XML Signer Viewer";
			this.Load += new System.EventHandler(this.FormXMLViewer_Load);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();			
			this.groupBoxSigners.ResumeLayout(false);
			this.groupBoxSigners.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
			
		}

		#endregion // InitializeComponent Method

		#endregion // Windows Form Designer generated code

	}
	/// <summary>
	/// Snapshot of one signer's display texts, built once from the certificate and reference data;
	/// each field falls back to the unknown text on its own, so one failing lookup does not stop
	/// the others.
	/// </summary>
	public class SignerInformations
	{
		private string subjectName;
		private string certificateIssuer;
		private string _signingDate;
		private string _signingReason;
		private string signingAlgorithm;
		private X509Certificate2 certificate;
		private string certificateValid;

		public SignerInformations(X509Certificate2 cert, string signingReason, string signingDate, string algorithm)
		{
			try
			{
				// Passing false reads the subject's simple name; the next block passes true for
				// the issuer's.
				subjectName			= cert.GetNameInfo(X509NameType.SimpleName, false);
			}
			catch 
			{
				subjectName			= SignerStatus.InformationUnknown;
			}
			
			try
			{
				certificateIssuer	= cert.GetNameInfo(X509NameType.SimpleName, true);
			}
			catch
			{
				certificateIssuer	= SignerStatus.InformationUnknown;
			}
			
			try
			{
				_signingDate		= signingDate;
				// A null date makes Length throw, so null and empty both end as the unknown text;
				// the reason below works the same way.
				if(signingDate.Length == 0)
					_signingDate	= SignerStatus.InformationUnknown;
			}
			catch
			{
				_signingDate		= SignerStatus.InformationUnknown;
			}

			try
			{
				_signingReason		= signingReason;
				if(signingReason.Length == 0)
					_signingReason	= SignerStatus.InformationUnknown;
			}
			catch
			{
				_signingReason		= SignerStatus.InformationUnknown;
			}

			try
			{
				signingAlgorithm	= algorithm;				
			}
			catch
			{
				signingAlgorithm	= SignerStatus.InformationUnknown;
			}

			try
			{
				certificate			= cert;
			}
			catch
			{
			}
			
			try
			{
				// A null certificate also ends as not valid, since isValid catches the failure.
				certificateValid	= isValid(certificate);
			}
			catch 
			{
				certificateValid	= SignerStatus.CertificateStatusNotValid;
			}
		}

		/// <summary>
		/// Valid only when the current local time lies between NotBefore and NotAfter, both ends
		/// included; e.g. a NotAfter of yesterday gives the not-valid text. Revocation and chain
		/// trust are not checked.
		/// </summary>
		private string isValid(X509Certificate2 certificate)
		{
			try
			{
				if(DateTime.Now > certificate.NotAfter)
					return SignerStatus.CertificateStatusNotValid;
				if(DateTime.Now < certificate.NotBefore)
					return SignerStatus.CertificateStatusNotValid;
				
				return SignerStatus.CertificateStatusValid;
			}
			catch 
			{
				return SignerStatus.CertificateStatusNotValid;
			}
		}
		#region Signer Public Properties

		public string SubjectName
		{
			get { return subjectName; }
		}
		public string CertificateIssuer
		{
			get { return certificateIssuer; }
		}
		public string SigningDate
		{
			get { return _signingDate; }
		}
		public string SigningReason
		{
			get { return _signingReason; }
		}
		public string SigningAlgorithm
		{
			get { return signingAlgorithm; }
		}
		public X509Certificate2 Certificate
		{
			get { return certificate; }
		}
		public string CertificateValid
		{
			get { return certificateValid; }
		}

		#endregion	
	}
}
