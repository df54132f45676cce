/*
 * Console tool that prints its assembly version and lists the NFC readers a scan finds. It then
 * connects an identificator, tries to read a driver tag and prints the result or "No tag found".
 * It disconnects and waits for a key before exiting.
 */
using System;
using System.Reflection;
using NFCBaseLib.NfcReader;
using NfcDriverIdentification;

namespace NfcDriverId
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("NfcDriverId Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString());

            // show available readers
            Console.WriteLine("Show available NFC Readers:");
            ReaderManager rm = new NFCBaseLib.NfcReader.ReaderManager();
            // Scan must run before ReaderList is read, or the loop has nothing to list.
            rm.Scan();
            foreach (ReaderManager.FeigReaderInfo rdr in rm.ReaderList)
            {
                Console.WriteLine(string.Format("{0} - {1}", rdr.Name, rdr.DeviceId));
            }
            Console.WriteLine();

            Console.WriteLine("Try to detect a driver (gtin-fw-hw):");
            Identificator id = new NfcDriverIdentification.Identificator();
            id.Connect(0);
            DriverInfo driverInfo = id.ReadDriver(60);
            // A null result is reported as no tag found.
            if (driverInfo == null)
            {
                Console.WriteLine("No tag found");
            }
            else 
            {
                Console.WriteLine(driverInfo);
            }

            // Disconnect runs after both outcomes, before the wait for a key.
            id.Disconnect();

            Console.WriteLine("Press any key to quit ...");
            Console.ReadKey(true);
        }
    }
}
