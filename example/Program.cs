using System;

namespace Licensing
{
    /// <summary>
    /// A caller of the library: shows the component's licence state and, given a
    /// component GUID and a key, the serial that belongs to them.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Prints the component GUID and whether it is licensed; with two arguments
        /// (component GUID, key) also their serial.
        /// </summary>
        public static void Main(string[] args)
        {
            Console.WriteLine("Component: {0}", typeof(GDLicenseManager).GUID);
            Console.WriteLine("Licensed: {0}", new GDLicenseManager().IsValidLicense);

            if (args.Length == 2)
            {
                Console.WriteLine("Serial: {0}", GDLicense.GenerateSerial(args[0], args[1]));
            }
        }
    }
}
