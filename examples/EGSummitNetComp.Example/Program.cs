using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using CertificationService;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace EGSummitNetComp.Example
{
    /// <summary>
    /// Starts the certification service stand-in, creates ComClassSummit as a COM client does and
    /// calls submitLeedData on the XML file and ExportXMLData on the PDF named on the command line.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: EGSummitNetComp.Example.exe template.xml form.pdf [response.pdf] [form-data.xml]");
                return 2;
            }
            string responsePdf = Path.GetFullPath(args.Length > 2 ? args[2] : "response.pdf");
            string formData = Path.GetFullPath(args.Length > 3 ? args[3] : "form-data.xml");

            // The receiver's address is the one this program's App.config gives the COM class.
            ClientSettingsSection settings = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/EGSummitNetComp.My.MySettings");
            string receiverUrl = settings.Settings.Get("TemplateReceiverURL").Value.ValueXml.InnerText;

            using (CertificationServer server = new CertificationServer(receiverUrl))
            {
                server.Start();

                // Loading the assembly stands in for the COM registration; Mono's CreateObject
                // then makes the loaded class whose name fits.
                Assembly.Load("EGSummitNetComp");
                object summit = Interaction.CreateObject("EGSummitNetComp.ComClassSummit", "");

                object result = NewLateBinding.LateGet(summit, null, "submitLeedData", new object[] { Path.GetFullPath(args[0]), responsePdf }, null, null, null);
                Console.WriteLine("submitLeedData returned " + result);
                if (File.Exists(responsePdf))
                    Console.WriteLine("response saved to " + responsePdf + " (" + new FileInfo(responsePdf).Length + " bytes)");

                NewLateBinding.LateCall(summit, null, "ExportXMLData", new object[] { Path.GetFullPath(args[1]), formData }, null, null, null, true);
                Console.WriteLine("ExportXMLData wrote " + formData + ":");
                Console.WriteLine(File.ReadAllText(formData));
            }
            return 0;
        }
    }
}
