using System;
using Microsoft.Win32;
using Xunit;

namespace Licensing
{
    /// <summary>
    /// Generating a licence serial (job 1) and reading the machine's id (job 3).
    /// </summary>
    public class GDLicenseTests
    {
        /// <summary>
        /// The serial is the formatted MD5 of the component GUID and the key.
        /// </summary>
        [Fact]
        public void GenerateSerialOfGuidAndKey()
        {
            Assert.Equal("ECE2-615D-1BAA-CFB3-A2B4-32E8-41AC", GDLicense.GenerateSerial("6f1c2a9e-0b7d-4c3e-9a51-2d8e4f7b1c60", "AB12-CD34-EF56-GH78"));
        }

        /// <summary>
        /// Only the first 28 characters are kept, upper-cased, in 7 groups of 4.
        /// </summary>
        [Fact]
        public void FormatLicenseKeyTruncatesAndGroups()
        {
            Assert.Equal("0123-4567-89AB-CDEF-0123-4567-89AB", GDLicenseHelpers.FormatLicenseKey("0123456789abcdef0123456789abcdef"));
        }

        /// <summary>
        /// The machine's hardware id is read (job 3).
        /// </summary>
        [Fact]
        public void UniqueMachineIdIsRead()
        {
            Assert.NotEmpty(GDLicenseHelpers.UniqueMachineId());
        }
    }

    /// <summary>
    /// Checking the component's licence in the current user's registry (job 2).
    /// </summary>
    public class GDLicenseManagerTests : IDisposable
    {
        private readonly string componentGuid = typeof(GDLicenseManager).GUID.ToString();

        /// <summary>
        /// Starts every test on a registry without the licence key.
        /// </summary>
        public GDLicenseManagerTests()
        {
            Registry.CurrentUser.DeleteSubKeyTree(GDLicenseProvider.REGISTRY_ENTRY_PATH, false);
        }

        /// <summary>
        /// Removes the licence key that the test touched.
        /// </summary>
        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(GDLicenseProvider.REGISTRY_ENTRY_PATH, false);
        }

        /// <summary>
        /// Without a stored key the component is not licensed and an empty key is created.
        /// </summary>
        [Fact]
        public void FreshRegistryIsNotLicensedAndGetsAnEmptyKey()
        {
            Assert.False(new GDLicenseManager().IsValidLicense);

            RegistryKey key = Registry.CurrentUser.OpenSubKey(GDLicenseProvider.REGISTRY_ENTRY_PATH);
            Assert.NotNull(key);
            Assert.Equal(string.Empty, key.GetValue(this.componentGuid));
            key.Close();
        }

        /// <summary>
        /// A key without dashes, a key not of 4 groups, and a serial that does not match are refused.
        /// </summary>
        [Theory]
        [InlineData("AB12CD34EF56GH78", null)]
        [InlineData("AB12-CD34-EF56", null)]
        [InlineData("AB12-CD34-EF56-GH78", "0000-0000-0000-0000-0000-0000-0000")]
        public void StoredKeyIsRefused(string licenseKey, string serial)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(GDLicenseProvider.REGISTRY_ENTRY_PATH);
            key.SetValue(this.componentGuid, licenseKey);
            if (serial != null)
            {
                key.SetValue(this.componentGuid + "_LIC", serial);
            }
            key.Close();

            Assert.False(new GDLicenseManager().IsValidLicense);
        }
    }
}
