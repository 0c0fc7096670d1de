/*
 * Starts the viewer: with no arguments it opens an empty form, and with an existing path ending in
 * .xml in any letter case it opens the form already loaded with that file. An existing file with
 * another extension starts nothing; a missing file raises FileNotFoundException, shown as an error
 * box.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace XMLViewer
{
	static class Program
	{
		/// <summary>
		/// Main Application.
		/// </summary>		
		[STAThread]
		private static void Main(string[] args)
		{
			// The outer catch handles a failure raised while showing the inner error box.
			try
			{
				try
				{
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);

					if(args.Length == 0)
					{
						Application.Run(new FormXMLViewer());
					}
					else
					{
						if(File.Exists(args[0])) 
						{							
							if (Path.GetExtension(args[0]).ToLowerInvariant() == ".xml" )
								Application.Run(new FormXMLViewer(args[0]));
						}
						else
							throw new FileNotFoundException(StringEN.MessageBoxFileNotFound + args[0], args[0]);
					
					}
				}
				catch(Exception exc)
				{					
					MessageBox.Show(exc.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);						
				}
			}
			catch(Exception exc)
			{
				MessageBox.Show(exc.Message, StringEN.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
           
		}
	}
}
