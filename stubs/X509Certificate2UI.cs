// Stand-in for the Windows certificate dialog of System.Security, which Mono leaves unimplemented:
// it shows the certificate's details in a message box titled with its subject.
using System.Windows.Forms;

namespace System.Security.Cryptography.X509Certificates
{
	public static class X509Certificate2UI
	{
		/// <summary>
		/// Shows the details of the certificate.
		/// </summary>
		public static void DisplayCertificate(X509Certificate2 certificate)
		{
			MessageBox.Show(certificate.ToString(true), certificate.Subject);
		}
	}
}
