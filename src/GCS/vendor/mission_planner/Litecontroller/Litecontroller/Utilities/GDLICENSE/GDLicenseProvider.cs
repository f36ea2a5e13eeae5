using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace Licensing
{
    public class GDLicenseProvider : global::System.ComponentModel.LicenseProvider
    {
        public static string REGISTRY_ENTRY_PATH = @"SOFTWARE\DraneRel\DranerelGCS";

        /// <summary>
        /// Gets the license key of the current user / machine; will be specified at the windows registry
        /// </summary>
        /// <param name="type">Type of the component.</param>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            try
            {
                string verifiedLicense = GetLicenseKey(type);
                return GDLicense.CreateLicense(verifiedLicense, type.GUID);
            }
            catch (LicenseException ex)
            {
                if (allowExceptions)
                {
                    throw ex;
                }
                // With exceptions disallowed, failure yields the demo license, which is never
                // valid.
                return GDLicense.CreateDemoLicense();
            }
        }

        private string GetLicenseKey(Type type)
        {
            string license = string.Empty;

            RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRY_ENTRY_PATH);

            if (key != null)
            {
                object regKey = key.GetValue(type.GUID.ToString());
                if (regKey != null)
                {
                    // A non-string value becomes null here, which GDLicense rejects.
                    license = regKey as string;
                }
                key.Close();
            }
            else
            {
                // When the path is missing it is created with an empty value for this GUID, so
                // later reads find the key but an empty, invalid license.
                RegistryKey key2 = Registry.CurrentUser.CreateSubKey(REGISTRY_ENTRY_PATH);
                key2.SetValue(type.GUID.ToString(), "");
                key2.Close();
            }


            return license;
        }
    }
}
