using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Syrovio.Tools.OS.Windows
{
    /// <summary>
    /// Liefert Angaben zum Windows-System und speichert Ereignisprotokoll und Systeminfo als Dateien im Temp-Ordner.
    /// </summary>
    public static class SystemInfo
    {
        /// <summary>
        /// Die Ereignisprotokolle, die gespeichert werden können.
        /// </summary>
        public enum EventLogType
        {
            Application,
            System
        }

        /// <summary>
        /// Name und Version des Betriebssystems.
        /// </summary>
        public static string GetWindowsVersion()
        {
            return Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// Alle installierten .NET-Framework-Versionen laut Registry, durch Komma getrennt.
        /// </summary>
        public static string GetAllInstalledDotNetVersions()
        {
            List<string> versions = new List<string>();
            using ( RegistryKey ndp = Registry.LocalMachine.OpenSubKey( @"SOFTWARE\Microsoft\NET Framework Setup\NDP" ) )
            {
                if ( ndp != null )
                {
                    foreach ( string name in ndp.GetSubKeyNames() )
                    {
                        using ( RegistryKey key = ndp.OpenSubKey( name ) )
                        using ( RegistryKey full = key.OpenSubKey( "Full" ) )
                        {
                            // from 4.0 on the version stands in the subkey "Full"
                            object version = key.GetValue( "Version" ) ?? ( full != null ? full.GetValue( "Version" ) : null );
                            if ( version != null )
                            {
                                versions.Add( string.Format( "{0} ({1})", name, version ) );
                            }
                        }
                    }
                }
            }
            return string.Join( ", ", versions );
        }

        /// <summary>
        /// Exportiert das Ereignisprotokoll mit wevtutil; liefert den Dateinamen oder einen Leerstring.
        /// </summary>
        public static string SaveWindowsEventLog( EventLogType logType )
        {
            string filename = System.IO.Path.Combine( System.IO.Path.GetTempPath(), logType.ToString() + ".evtx" );
            return RunToFile( "wevtutil.exe", string.Format( "epl {0} \"{1}\" /ow:true", logType, filename ), filename, false );
        }

        /// <summary>
        /// Schreibt die Ausgabe von systeminfo in eine Datei; liefert den Dateinamen oder einen Leerstring.
        /// </summary>
        public static string SaveWindowsSystemInfo()
        {
            string filename = System.IO.Path.Combine( System.IO.Path.GetTempPath(), "WindowsSystemInfo.txt" );
            return RunToFile( "systeminfo.exe", string.Empty, filename, true );
        }

        private static string RunToFile( string program, string arguments, string filename, bool saveOutput )
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo( program, arguments );
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                info.RedirectStandardOutput = saveOutput;
                using ( Process process = Process.Start( info ) )
                {
                    if ( saveOutput )
                    {
                        File.WriteAllText( filename, process.StandardOutput.ReadToEnd() );
                    }
                    process.WaitForExit();
                }
                return File.Exists( filename ) ? filename : string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
