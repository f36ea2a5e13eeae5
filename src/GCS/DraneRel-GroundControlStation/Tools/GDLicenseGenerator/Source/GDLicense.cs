using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Management;
using Microsoft.Win32;

namespace Licensing
{
    /// <summary>
    /// This class is used to describe the license. It will be created by the 
    /// LicenseManager class and the LicenseProvider; in other words: Don't 
    /// touch, just use.
    /// </summary>
    public class GDLicense : global::System.ComponentModel.License
    {
        public override string LicenseKey
        {
            get
            {
                return this.licenseKey;
            }
        }

        public bool IsValid
        {
            get
            {
                return this.isValid;
            }
        }

        private string licenseKey = string.Empty;
        private Guid componentGuid = Guid.Empty;
        private bool isValid = false;
        private bool isDisposed = false;

        public GDLicense(string licenseKey, Guid componentGuid)
        {
            this.licenseKey = licenseKey;
            this.componentGuid = componentGuid;
            // Validity is decided once, here, from the registry contents at construction; later
            // registry changes do not alter IsValid.
            this.isValid = this.VerifyKey();
        }

        /// <summary>
        /// Generates the serial.
        /// </summary>
        /// <param name="componentGuid">The component unique identifier.</param>
        /// <param name="gdKey">The gd key.</param>
        public static string GenerateSerial(string componentGuid, string gdKey)
        {
            // calculate the normal serial
            return GDLicenseHelpers.FormatLicenseKey(GDLicenseHelpers.GetMd5Sum(componentGuid + gdKey));
        }

        /// <summary>
        /// A key counts as valid only if it has exactly four dash-separated parts and the serial
        /// derived from the GUID and key equals the "{guid}_LIC" value under HKCU.
        /// </summary>
        private bool VerifyKey()
        {
            // verify null values
            if (string.IsNullOrEmpty(this.licenseKey) || string.IsNullOrEmpty(this.componentGuid.ToString()))
            {
                return false;
            }

            // generation valid key
            if (licenseKey.Contains('-') == false)
            {
                return false;
            }

            // Four parts means exactly three dashes; keys with more or fewer groups are rejected
            // before any registry access.
            if (licenseKey.Split('-').Length != 4)
            {
                return false;
            }


            // generate a serial key with this data
            string serial = GDLicense.GenerateSerial(this.componentGuid.ToString(), this.licenseKey);
            RegistryKey key = Registry.CurrentUser.OpenSubKey(GDLicenseProvider.REGISTRY_ENTRY_PATH);
            if (key != null)
            {
                object regKey = key.GetValue(string.Format("{0}_LIC", this.componentGuid));

                if (regKey != null)
                {
                    string regLicense = regKey as string;
                    if (!string.IsNullOrEmpty(regLicense))
                    {
                        // Ordinal, case-sensitive match; FormatLicenseKey produces upper-case
                        // output.
                        if (regLicense.Equals(serial))
                        {
                            isValid = true;
                        }
                    }
                }
                // Closed only when it was opened; a missing key leaves isValid false.
                key.Close();
            }
            return this.isValid;
        }

        internal static GDLicense CreateDemoLicense()
        {
            // The empty key fails the first check, so a demo license is never valid.
            return new GDLicense(string.Empty, Guid.Empty);
        }

        internal static GDLicense CreateLicense(string developerKey, Guid componentGuid)
        {
            return new GDLicense(developerKey, componentGuid);
        }

        /// <summary>
        /// Dereferences the current License.
        /// </summary>
        public override void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // not used right now
            if (!disposing)
                return;
            // catch multiple calls here
            if (this.isDisposed)
                return;
            // currently we don't have any objects to dispose...
            this.isDisposed = true;
        }
    }
}
