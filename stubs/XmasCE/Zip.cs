// Stand-in for the maker's XmasCE.IO.Zip library: hands the extraction on to SharpZipLib.
using System;
using ICSharpCode.SharpZipLib.Zip;

namespace XmasCE.IO.Zip
{
    public class ZipHelper
    {
        /// <summary>
        /// Extracts a password-protected zip into folder; false when it cannot.
        /// </summary>
        public bool Extract(string zipFile, string password, string folder)
        {
            try
            {
                FastZip fastZip = new FastZip();
                fastZip.Password = password;
                fastZip.ExtractZip(zipFile, folder, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
