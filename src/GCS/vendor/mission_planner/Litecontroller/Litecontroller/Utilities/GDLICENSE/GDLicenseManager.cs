using System.ComponentModel;
using Microsoft.Win32;

namespace Licensing
{
    [global::System.ComponentModel.LicenseProvider(typeof(GDLicenseProvider))]
    public class GDLicenseManager
    {
        private bool isValidLicense = false;
        public bool IsValidLicense
        {
            get
            {
                return isValidLicense;
            }
        }

        public GDLicenseManager()
        {
            // Validate goes through the GDLicenseProvider in the attribute; a non-GDLicense result
            // leaves the flag false.
            var lic = LicenseManager.Validate(this.GetType(), this) as GDLicense;
            if (lic != null)
            {
                this.isValidLicense = lic.IsValid;
            }
        }
    }
}
