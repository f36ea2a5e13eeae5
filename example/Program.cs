using System;

namespace Licensing
{
    /// <summary>
    /// A caller of the library: shows the component's licence state, the machine's id and, given a
    /// component GUID and a key, the serial that belongs to them.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Prints the component GUID, whether it is licensed and the machine's id; with two arguments
        /// (component GUID, key) also their serial.
        /// </summary>
        public static void Main(string[] args)
        {
            Console.WriteLine("Component: {0}", typeof(GDLicenseManager).GUID);
            Console.WriteLine("Licensed: {0}", new GDLicenseManager().IsValidLicense);
            Console.WriteLine("Machine: {0}", GDLicenseHelpers.UniqueMachineId());

            if (args.Length == 2)
            {
                Console.WriteLine("Serial: {0}", GDLicense.GenerateSerial(args[0], args[1]));
            }
        }
    }
}
