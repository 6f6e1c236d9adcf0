using System;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using System.Windows.Forms;


namespace DRAVEVIO.PCM.ObjectTypes.FI.REF
{
    public class Helper
    {

       /// <summary>
       /// Joins the non-empty messages of the exception and its InnerException chain, outermost
       /// first; empty messages are skipped and null input gives "". Messages "A", "B", "C" give
       /// "A\n\nB\nC", because the first message ends in "\n" and later ones are each prefixed with
       /// "\n".
       /// </summary>
       public static string GetInnerErrors(System.Exception exception)
        {
            // Staying "" marks that no message has been added yet.
            String innerMessage = "";
            // Start at the top of the exception and walk out the InnerException chain
            for (; exception != null; exception = exception.InnerException)
            {
               
                // Build a string with all InnerExceptions contained within
                if (innerMessage.Equals("") && !exception.Message.Equals(""))
                    innerMessage = exception.Message + "\n";
                else if (!exception.Message.Equals(""))
                    innerMessage = innerMessage + "\n" + exception.Message;
            }
            return innerMessage;
        }

      

    }




}
