using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using BrineTecs;
using BRIRERA.Crypto;


public partial class DocumentDownload : System.Web.UI.Page
{

    
    //********************************************************
    //
    // Public Class & Custom Variables...
    //
    //********************************************************
    protected int _RequestedDocumentID;



    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            CryptoSupport myDecryption;
            myDecryption = new CryptoSupport(true);



            if (HttpContext.Current.Request.Params["documentid"] != null)
            {

                _RequestedDocumentID = int.Parse(HttpContext.Current.Request.Params["documentid"]);

            }
            else
            {
                _RequestedDocumentID = 0;
            }

            DocumentDetails myDoc = new DocumentDetails(_RequestedDocumentID, true);

            if (myDoc != null)
            {

                Response.Clear();
                Response.ClearHeaders();
                Response.ClearContent();

                Response.AddHeader("content-Disposition", "attachment; filename=" + myDoc.FileName);

                if(myDoc.ContentType == null) 
                {
                    // Default the content-type to something and let the user figure out what to do...
                    myDoc.ContentType = "application/msword";
                } 

                Response.ContentType = myDoc.ContentType;

                // Continue output...
                Response.Flush();

 
                // Process decryption when the document is encrypted...
                if (myDoc.Encrypted)
                {

                    if (myDecryption != null)
                    {

                        // First copy the encrypted document byte stream into a memory stream for further processing later on.
                        System.IO.MemoryStream myDocumentMemoryStream = new System.IO.MemoryStream(myDoc.Content);

                        // Pass the encrypted memory stream into the decryption process and get the decrypted results back.
                        System.IO.MemoryStream myDecryptedDocumentMemoryStream = myDecryption.DecryptStream(myDocumentMemoryStream);

                        // Copy the decrypted content into a byte array.
                        byte[] myDecryptedFileByteArray = myDecryptedDocumentMemoryStream.ToArray();

                        // Return decrypted bytes back to the client...
                        Response.BinaryWrite(myDecryptedFileByteArray);


                    }
                    else
                    {

                        // Unable to decrypt content. Return error to the user about decryption...
                        Response.Write("Vault: Unable to decrypt file stream.");
                    }


                }
                else
                {
                    // Content is not encrypted, just return document as collected earlier...
                     Response.BinaryWrite(myDoc.Content);

                }

                // Finished block...
                Response.End();


            }





        }
        catch (System.Threading.ThreadAbortException)
        {
            // Thread abort is what we get to "end" the process of BrineTec downloads.
        }
    }


}
