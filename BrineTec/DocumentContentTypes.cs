/*
 * Maps a MIME content type to the relative path of the icon image shown for it.
 */
using System;

namespace BrineTecs
{
    /// <summary>
    /// The icon the document lists show for a document's content type.
    /// </summary>
    public class DocumentContentTypes
    {
        public static string GetImage(string contentType)
        {
            // Null becomes empty, and the value is lower-cased and trimmed, so " Application/PDF "
            // matches the PDF case; an empty or unlisted type gets the generic icon.
            switch ((contentType ?? "").ToLower().Trim())
            {
                case "application/pdf": return "../Images/document_pdf.png";
                case "application/msword": return "../Images/document_word.png";
                case "application/vnd.ms-excel": return "../Images/document_excel.png";
                case "text/plain": return "../Images/document_text.png";
                case "image/gif":
                case "image/jpeg":
                case "image/png": return "../Images/document_image.png";
                default: return "../Images/document.png";
            }
        }
    }
}
