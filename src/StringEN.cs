/*
 * Holds the English text used by the viewer's form, dialogs, message boxes and status bar as
 * static strings, so captions and labels are read from one class.
 */
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;

namespace XMLViewer
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to the assembly; its fields
    /// are static but not readonly, so any code in the assembly can replace a string at run time.
    /// </summary>
    class StringEN
    {
        internal static string formXMLSigner = "XML Signer Viewer";
        internal static string labelDigitallySign = "Digitally sign:";
        internal static string labelSource = "Source XML file:";
        internal static string labelNoFileSelected = "<no file selected>";
        internal static string groupBoxSigners = "Details about signed XML file";
        internal static string labelSigners = "Signers:";
        internal static string buttonShowCertificate = "Show certificate";
        internal static string buttonOpenUnsignedFile = "Open unsigned XML file";
        internal static string buttonSaveUnsignedFile = "Save unsigned XML file";
        internal static string buttonQuit = "Quit";
        internal static string aboutBoxVersion = "Version ";
        internal static string toolStripStatusLabel = "XML Signer Viewer";
        /// <summary>
        /// Ends in a space, so appending a file path gives "Selected file: " followed by the path
        /// with one space between them.
        /// </summary>
        internal static string toolStripSelectedFile = "Selected file: ";
        internal static string textBoxCryptoErrorsWait = "Please wait...";
        internal static string textBoxCryptoErrorsFileInformation = "File information: ";
        internal static string textBoxCryptoErrorsNumberOfSigners = "Number of signers: ";
        internal static string textBoxCryptoErrorsCertificateInformation = "Certificate information: ";
        internal static string signedFileInfoNotValid = "Not valid signed file. ";
        internal static string listViewSignedFilePropertiesIssuer = "Issuer name";
        internal static string listViewSignedFilePropertiesSubjectName = "Subject name";
        internal static string listViewSignedFilePropertiesSigningDate = "Signing date";
        internal static string listViewSignedFilePropertiesSigningAlgorithm = "Signature algorithm";
        internal static string listViewSignedFilePropertiesSignedDocumentName = "Signed document name";
        internal static string listViewSignedFilePropertiesSigningReason = "Signing reason";
        internal static string listViewSignedFilePropertiesCertificateStatus = "Certificate status";
        internal static string MessageBoxError = "Error";
        internal static string MessageBoxWarning = "Warning";
        internal static string MessageBoxInformation = "Information";
        internal static string MessageBoxSaveXMLUnsignedFile = "File was saved successfully";
        internal static string MessageBoxFileNotFound = "File not found: ";
        /// <summary>
        /// These three pieces carry their own spaces: joining this, a subject name,
        /// certificateStatusInformationIssuedBy, an issuer name and
        /// certificateStatusInformationIsNotValid gives "Certificate A issued by B is not valid. "
        /// with single spaces.
        /// </summary>
        internal static string certificateStatusInformationCertificate = "Certificate ";
        internal static string certificateStatusInformationIssuedBy = " issued by ";
        internal static string certificateStatusInformationIsNotValid = " is not valid. ";
        internal static string certificateStatusInformationAdditionalInformation = "Additional information: ";
        internal static string SignerStatusFileIsSignedOK = "The XML signature is valid";
        internal static string SignerStatusFileIsNotSignedOK = "The XML signature is not valid";
        internal static string SignerStatusCertificateStatusValid = "Certificate is valid";
        internal static string SignerStatusCertificateStatusNotValid = "Certificate is not valid";
        internal static string SignerStatusInformationUnknown = "Information unknown";
        internal static string LinkGalnoLixDotCom = "http://www.vendor-site.example";
        internal static string openXMLUnsignedFileTitle = "Select XML signed file";
        internal static string saveXMLUnsignedFileTitle = "Save unsigned file";
        /// <summary>
        /// A file dialog Filter splits at the bar: the part before it is the text shown and the
        /// part after it is the wildcard pattern, so this string names one entry for .xml files.
        /// </summary>
        internal static string saveXMLUnsignedFileFilterAll = "XML files | *.xml";
        internal static string saveXMLUnsignedFileFilterFileType = "File type ";
        /// <summary>
        /// Same Filter format; the description repeats the pattern in parentheses so the user sees
        /// it in the file type list.
        /// </summary>
        internal static string openXMLSignedFileFilter = "XML files (*.xml)|*.xml";
    }
}
