using System;
using System.Web;

namespace BrineTecs
{
    /// <summary>
    /// Cleans text typed by users before the pages show or store it.
    /// </summary>
    public class InputFiltering
    {
        /// <summary>
        /// HTML-encodes the input; a null stays null.
        /// </summary>
        public static string GetSafeHTMLEncodedUserInput(string input)
        {
            if (input == null)
                return null;
            return HttpUtility.HtmlEncode(input);
        }

        /// <summary>
        /// Removes the statement separator and the comment markers that SQL injection relies on;
        /// the rest of the text is kept as typed. A null stays null.
        /// </summary>
        public static string AntiSQLInjectionText(string input)
        {
            if (input == null)
                return null;
            return input.Replace(";", "").Replace("--", "").Replace("/*", "").Replace("*/", "");
        }
    }
}
