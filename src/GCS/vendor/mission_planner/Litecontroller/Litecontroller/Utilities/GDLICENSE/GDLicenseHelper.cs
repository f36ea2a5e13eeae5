using Microsoft.Win32;
using System;
using System.Linq;
using System.Text;
using System.Management;
using System.Security.Cryptography;

namespace Licensing
{
    public class GDLicenseHelpers
    {
        /// <summary>
        /// Gets the unique hardware string of the current machine
        /// </summary>
        public static string UniqueMachineId()
        {
            StringBuilder id = new StringBuilder();
            // Serial numbers of all BIOS entries are concatenated in enumeration order; no entries
            // gives an empty string.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_BIOS");

            foreach (ManagementObject queryObject in searcher.Get())
            {
                id.Append(Convert.ToString(queryObject["SerialNumber"]));
            }
            return id.ToString();
        }

        /// <summary>
        /// Gets the md5 hash for the specified unique id (such as CPU Id)
        /// </summary>
        /// <param name="productIdentifier">The product identifier.</param>
        public static string GetMd5Sum(string productIdentifier)
        {
            // calculate the normal serial
            Encoder enc = Encoding.Unicode.GetEncoder();

            // UTF-16 takes two bytes per char, so this array holds exactly the encoded text.
            byte[] unicodeText = new byte[productIdentifier.Length * 2];
            enc.GetBytes(productIdentifier.ToCharArray(), 0, productIdentifier.Length, unicodeText, 0, true);

            MD5 md5 = new MD5CryptoServiceProvider();

            byte[] result = md5.ComputeHash(unicodeText);

            StringBuilder serial = new StringBuilder();

            // MD5 yields 16 bytes, giving 32 upper-case hex characters.
            for (int i = 0; i < result.Length; i++)
            {
                serial.Append(result[i].ToString("X2"));
            }

            return serial.ToString();
        }

        /// <summary>
        /// Formats te license key for display; the license key will be truncated to 28 (34 with dividing dashes) chars long 
        /// </summary>
        /// <param name="productIdentifier">The product identifier.</param>
        public static string FormatLicenseKey(string productIdentifier)
        {
            // Input shorter than 28 chars makes Substring throw; an MD5 hex string always has 32.
            productIdentifier = productIdentifier.Substring(0, 28).ToUpper();
            char[] chars = productIdentifier.ToCharArray();
            StringBuilder formattedString = new StringBuilder();
            int tmp = 0;

            for (int i = 0; i < 28; i++)
            {
                tmp = i;

                for (; tmp < (4 + i); tmp++)
                {
                    formattedString.Append(chars[tmp]);
                }

                // After the last group (chars 24-27) tmp is 28, so no trailing dash is added; the
                // result is seven groups, 34 chars.
                if (tmp == 28)
                {
                    break;
                }

                // Moves i to the end of the group so the loop increment starts the next one, e.g.
                // 0 becomes 3, then 4.
                i = tmp - 1;
                formattedString.Append("-");
            }

            return formattedString.ToString();
        }
    }
}
