/*
 * Gives named access to StringEN status texts; the form and SignerInformations store and compare
 * these strings directly, so equal texts mean equal states.
 */
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace XMLViewer
{
	public struct SignerStatus
	{
		static public string FileIsSignedOK
		{
			get { return StringEN.SignerStatusFileIsSignedOK; }
		}

		static public string FileIsNotSignedOK
		{
			get { return StringEN.SignerStatusFileIsNotSignedOK; }
		}

		static public string CertificateStatusValid
		{
			get { return StringEN.SignerStatusCertificateStatusValid; }
		}

		static public string CertificateStatusNotValid
		{
			get { return StringEN.SignerStatusCertificateStatusNotValid; }
		}

		static public string InformationUnknown
		{
			get { return StringEN.SignerStatusInformationUnknown; }
		}
	}


	
}
