/*
 * Runs UI tests on FormXMLViewer by reading its private controls through reflection and clicking
 * them. Modal dialogs block the calling code, so a WinForms timer checks Application.OpenForms
 * every 200 ms, records each dialog's texts, and answers or closes it. Program.Main runs on its
 * own STA thread and is quit through the viewer's Quit button. Application.OpenForms and the temp
 * files are shared by all tests, so the assembly disables parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XMLViewer.Tests
{
	public class FormXMLViewerTests
	{
		/// <summary>
		/// The data folder sits beside the test binaries and holds valid.xml and expired.xml.
		/// </summary>
		static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

		#region Helpers

		/// <summary>
		/// Reads a private field of a form.
		/// </summary>
		static T Field<T>(object form, string name)
		{
			// GetField searches only the form's own type, and a wrong name gives null, so GetValue
			// throws.
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Returns controls depth-first, each one before its descendants, so nested buttons and
		/// combo boxes inside dialogs are found too.
		/// </summary>
		static IEnumerable<Control> All(Control parent)
		{
			foreach (Control control in parent.Controls)
				foreach (Control item in new[] { control }.Concat(All(control)))
					yield return item;
		}

		/// <summary>
		/// A form's title, message box text and the texts of its controls.
		/// </summary>
		static string Describe(Form form)
		{
			// Message box forms keep their text in a private msgbox_text field, and other forms
			// add an empty segment, so a missing file reads like "Error|File not found: <path>|…".
			FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return form.Text + "|" + (message == null ? "" : message.GetValue(form)) + "|" + string.Join("|", All(form).Select(c => c.Text));
		}

		/// <summary>
		/// Runs the action while a timer hands each modal dialog to answer, or closes it;
		/// returns each dialog as Describe gives it.
		/// </summary>
		static List<string> WithDialogs(Action action, Action<Form> answer = null)
		{
			List<string> seen = new List<string>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			// This timer ticks only while the UI thread pumps messages, which a modal dialog's own
			// loop does while action is blocked inside it.
			timer.Interval = 200;
			timer.Tick += delegate
			{
				// ToList takes a copy because closing a form changes OpenForms. Only modal forms
				// are handled, so the viewer under test stays open.
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
				{
					seen.Add(Describe(form));
					if (answer != null)
						answer(form);
					else
						form.Close();
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				// Disposing the timer stops it, so its ticks can't close dialogs in later tests.
				timer.Dispose();
			}
			return seen;
		}

		/// <summary>
		/// Answers a file dialog with the path and its button; closes any other dialog.
		/// </summary>
		static Action<Form> Choose(string button, string path)
		{
			return dialog =>
			{
				// A dialog with no button of that text, such as a message box, is closed instead
				// of answered.
				Button choose = All(dialog).OfType<Button>().FirstOrDefault(b => b.Text == button);
				if (choose == null)
				{
					dialog.Close();
					return;
				}
				// The path goes into the first editable combo box whose type is exactly ComboBox,
				// which leaves out derived combo box types.
				All(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				choose.PerformClick();
			};
		}

		/// <summary>
		/// Opens the file as Program.Main does; fails on any dialog, unless the caller takes them.
		/// </summary>
		static FormXMLViewer Open(string path, List<string> seen = null)
		{
			FormXMLViewer form = null;
			// The constructor itself may show message boxes, so it has to run while the timer is
			// watching.
			List<string> dialogs = WithDialogs(() => form = new FormXMLViewer(path));
			if (seen == null)
				Assert.Empty(dialogs);
			else
				seen.AddRange(dialogs);
			return form;
		}

		/// <summary>
		/// Runs Program.Main with the arguments on a thread of its own: closes each dialog and quits the
		/// viewer; returns each form as Describe gives it.
		/// </summary>
		static List<string> RunMain(params string[] args)
		{
			List<string> seen = new List<string>();
			// Main starts its own message loop and blocks until it ends, so it gets a separate
			// thread, which WinForms requires to be STA.
			Thread thread = new Thread(() =>
			{
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 200;
				timer.Tick += delegate
				{
					// Every form is handled here, including the viewer; clicking its Quit button
					// ends Main's loop, so the thread can finish.
					foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
					{
						seen.Add(Describe(form));
						if (form is FormXMLViewer)
							Field<Button>(form, "buttonQuit").PerformClick();
						else
							form.Close();
					}
				};
				timer.Start();
				// Main is a non-public static method, so it is found by reflection. The args array
				// is wrapped in an object[] so that it reaches Main as its single parameter.
				typeof(FormXMLViewer).Assembly.GetType("XMLViewer.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
				timer.Dispose();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// Join returns false, and the test fails, if Main hasn't returned within 30 seconds.
			Assert.True(thread.Join(30000));
			return seen;
		}

		static string[] Rows(FormXMLViewer form)
		{
			// Returns the second column of each row. The tests read index 3 as the certificate
			// status and index 4 as the signature status.
			return Field<ListView>(form, "listViewSignedFileProperties").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
		}

		static bool UnsignedButtonsEnabled(FormXMLViewer form)
		{
			return Field<Button>(form, "buttonOpenUnsignedFile").Enabled && Field<Button>(form, "buttonSaveUnsignedFile").Enabled;
		}

		static string NewFolder()
		{
			// Each call creates a new GUID-named folder, so files written by different tests never
			// share a path.
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		}

		/// <summary>
		/// Writes valid.xml, changed by edit, into a folder of its own.
		/// </summary>
		static string Changed(Func<string, string> edit)
		{
			string path = Path.Combine(NewFolder(), "changed.xml");
			File.WriteAllText(path, edit(File.ReadAllText(Path.Combine(Data, "valid.xml"))));
			return path;
		}

		static void AssertUnsigned(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			// The unsigned output must contain no Signature element and exactly the original
			// invoice root.
			Assert.Equal(0, doc.GetElementsByTagName("Signature").Count);
			Assert.Equal("<invoice><number>42</number><total>100.00</total></invoice>", doc.DocumentElement.OuterXml);
		}

		#endregion

		[Fact]
		public void StartShowsNoFileAndDisablesUnsignedButtons()
		{
			using (FormXMLViewer form = new FormXMLViewer())
			{
				form.Show();
				Assert.Equal("<no file selected>", Field<Label>(form, "inputBox").Text);
				Assert.False(Field<Button>(form, "buttonOpenUnsignedFile").Enabled);
				Assert.False(Field<Button>(form, "buttonSaveUnsignedFile").Enabled);
			}
		}

		[Fact]
		public void QuitEndsTheProgram()
		{
			// A viewer titled with an empty message segment shows that Main opened its window
			// before Quit ended it.
			Assert.Contains(RunMain(), s => s.StartsWith("XML Signer Viewer||"));
		}

		[Theory]
		[InlineData("SIGNED.XML", "XML Signer Viewer||")]
		[InlineData("missing.xml", "Error|File not found: ")]
		public void StartWithAFileOpensItOrSaysItIsMissing(string name, string shown)
		{
			string path = Path.Combine(NewFolder(), name);
			// missing.xml is never created, so Main has to report the absent path.
			if (name != "missing.xml")
				File.Copy(Path.Combine(Data, "valid.xml"), path);
			Assert.Contains(RunMain(path), s => s.StartsWith(shown) && s.Contains(path));
		}

		[Theory]
		[InlineData("http://www.w3.org/2001/04/xmldsig-more#rsa-sha256", typeof(RSAPKCS1SHA256SignatureDescription), "SHA256")]
		[InlineData("http://www.w3.org/2001/04/xmldsig-more#rsa-sha512", typeof(RSAPKCS1SHA512SignatureDescription), "SHA512")]
		public void RegisteredDescriptionsSignAndVerify(string method, Type type, string hash)
		{
			// The form is built and disposed first so that its description registrations are in
			// CryptoConfig before the lookup.
			new FormXMLViewer().Dispose();
			SignatureDescription description = (SignatureDescription)CryptoConfig.CreateFromName(method);
			Assert.IsType(type, description);

			// as SignedXml uses a description: its digest, then its formatter or deformatter
			RSACryptoServiceProvider key = new RSACryptoServiceProvider(1024);
			byte[] digest = description.CreateDigest().ComputeHash(Encoding.UTF8.GetBytes("<invoice><total>100.00</total></invoice>"));
			byte[] changed = description.CreateDigest().ComputeHash(Encoding.UTF8.GetBytes("<invoice><total>999.00</total></invoice>"));
			byte[] signature = description.CreateFormatter(key).CreateSignature(digest);

			// The formatter's output is plain PKCS#1 over the hash, so RSA's own VerifyHash
			// accepts it with the matching hash OID.
			Assert.True(key.VerifyHash(digest, CryptoConfig.MapNameToOID(hash), signature));
			Assert.True(description.CreateDeformatter(key).VerifySignature(digest, signature));
			// A digest of the altered text must not verify against the original signature.
			Assert.False(description.CreateDeformatter(key).VerifySignature(changed, signature));
		}

		/// <summary>
		/// Opens valid.xml as Program.Main does in the domain it runs in and keeps there the type that
		/// CryptoConfig gives for rsa-sha256.
		/// </summary>
		static void OpenAndReadDescription()
		{
			new FormXMLViewer(Path.Combine(Data, "valid.xml")).Dispose();
			// The Type is handed back to the test's domain through domain data.
			AppDomain.CurrentDomain.SetData("description", CryptoConfig.CreateFromName("http://www.w3.org/2001/04/xmldsig-more#rsa-sha256").GetType());
		}

		[Fact]
		public void OpeningAFileRegistersTheDescriptions()
		{
			// A fresh domain starts without the registrations that earlier tests made in this
			// domain, so only opening the file can produce the checked type.
			AppDomain domain = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				domain.DoCallBack(OpenAndReadDescription);
				Assert.Equal(typeof(RSAPKCS1SHA256SignatureDescription), domain.GetData("description"));
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}

		[Fact]
		public void SignedFileShowsSignerAndEnablesUnsignedButtons()
		{
			using (FormXMLViewer form = Open(Path.Combine(Data, "valid.xml")))
			{
				Assert.Equal(new object[] { "Test Signer" }, Field<ComboBox>(form, "comboBoxSigners").Items.Cast<object>());
				// The rows are issuer, signer, algorithm, certificate status and signature status.
				Assert.Equal(new[] { "Test CA", "Test Signer", "RSA-SHA256", "Certificate is valid", "The XML signature is valid" }, Rows(form));
				Assert.True(UnsignedButtonsEnabled(form));
			}
		}

		[Fact]
		public void SelectedFileWithExpiredCertificateIsNotValid()
		{
			using (FormXMLViewer form = new FormXMLViewer())
			{
				form.Show();
				// The Select button opens a file dialog, and Choose fills in expired.xml and
				// clicks Open.
				List<string> seen = WithDialogs(() => Field<Button>(form, "buttonSelectSource").PerformClick(), Choose("Open", Path.Combine(Data, "expired.xml")));
				Assert.DoesNotContain(seen, s => s.StartsWith("Error|"));
				Assert.Equal("Selected file: expired.xml", Field<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text);
				Assert.Equal("Certificate is not valid", Rows(form)[3]);
			}
		}

		[Fact]
		public void ChangedDocumentIsNotValidAndDisablesUnsignedButtons()
		{
			// Replacing 42 with 43 changes signed content, which breaks the signature.
			using (FormXMLViewer form = Open(Changed(xml => xml.Replace(">42<", ">43<"))))
			{
				Assert.Equal("The XML signature is not valid", Rows(form)[4]);
				Assert.False(UnsignedButtonsEnabled(form));
			}
		}

		[Theory]
		[InlineData(false, "No digital signature")]
		[InlineData(true, "More that one digital signature")]
		public void NoSignatureOrTwoShowTheReason(bool twice, string reason)
		{
			string path = Changed(xml =>
			{
				// end is the index just past the closing tag. For "A<Signature>S</Signature>B",
				// false joins "A" and "B" to drop the signature, and true keeps everything through
				// the closing tag and then repeats from the opening tag, which doubles the
				// signature.
				int start = xml.IndexOf("<Signature"), end = xml.IndexOf("</Signature>") + "</Signature>".Length;
				return xml.Substring(0, twice ? end : start) + xml.Substring(twice ? start : end);
			});
			List<string> seen = new List<string>();
			using (FormXMLViewer form = Open(path, seen))
			{
				Assert.Contains(seen, s => s.StartsWith("Error|Verification failed: " + reason));
				Assert.Empty(Field<ComboBox>(form, "comboBoxSigners").Items);
				Assert.False(UnsignedButtonsEnabled(form));
			}
		}

		[Fact]
		public void ShowCertificateNamesTheSigner()
		{
			using (FormXMLViewer form = Open(Path.Combine(Data, "valid.xml")))
			{
				List<string> seen = WithDialogs(() => Field<Button>(form, "buttonShowCertificate").PerformClick());
				Assert.Contains(seen, s => s.StartsWith("CN=Test Signer|"));
			}
		}

		[Fact]
		public void OpenUnsignedWritesTheTempFile()
		{
			// The unsigned copy is written to the temp folder under the source's name. Deleting it
			// first means a stale copy can't make the test pass.
			string unsigned = Path.Combine(Path.GetTempPath(), "valid.xml");
			File.Delete(unsigned);
			using (FormXMLViewer form = Open(Path.Combine(Data, "valid.xml")))
			{
				// Opening the unsigned file must show no dialog at all.
				Assert.Empty(WithDialogs(() => Field<Button>(form, "buttonOpenUnsignedFile").PerformClick()));
				AssertUnsigned(unsigned);
			}
		}

		[Fact]
		public void SaveUnsignedWritesTheDocument()
		{
			string saved = Path.Combine(NewFolder(), "saved.xml");
			using (FormXMLViewer form = Open(Path.Combine(Data, "valid.xml")))
			{
				List<string> seen = WithDialogs(() => Field<Button>(form, "buttonSaveUnsignedFile").PerformClick(), Choose("Save", saved));
				AssertUnsigned(saved);
				// The information box is expected only after the chosen path has been written.
				Assert.Contains(seen, s => s.StartsWith("Information|File was saved successfully|"));
			}
		}

		[Fact]
		public void AboutShowsTheVersion()
		{
			using (FormXMLViewer form = new FormXMLViewer())
			{
				form.Show();
				List<string> seen = WithDialogs(() => Field<Button>(form, "buttonAbout").PerformClick());
				// Only the shape of the version is checked, since its number comes from the built
				// assembly.
				Assert.Contains(seen, s => Regex.IsMatch(s, @"\|Version \d+\.\d+"));
			}
		}
	}
}
