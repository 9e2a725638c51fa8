/*
 * Stand-in for the licence decoder that DocumentManager calls. The strings it is handed stay
 * hidden: it decodes nothing and always throws, so none of DocumentManager's licence checks can
 * pass, and no document may be added.
 */
using System;

namespace BrineTecs
{
    public class CryptoNotesSupport
    {
        public string D2621C1231544D1E9BFBD9333(string key, string encoded)
        {
            throw new NotSupportedException("The licence strings are not decoded here.");
        }
    }
}
