/*
 * Collects file entries and writes them into a zip archive through System.IO.Packaging. AddFile
 * records a directory, a file name or wildcard pattern, a folder inside the archive, an entry
 * type, and whether to delete the sources afterwards; the fileTypesToAdd flags decide which
 * entries are actually written. WriteZipFile removes any old archive and opens a new package, and
 * the info helpers generate text files and append them as further entries. It then copies each
 * matching file into a compressed part, closes the package and deletes the sources flagged for
 * deletion. Progress is reported through the optional WriteZipFileStep callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Management;
using System.Threading;
using System.Windows;
using Syrovio.Tools.OS.Windows;
using System.Linq;

namespace Syrovio.Tools.Zip
{
    #region class ZipFiles
    public class ZipFiles
    {
        /// <summary>
        /// Progress callback receiving a label (null for per-file steps), a 1-based step index and
        /// the current total step count.
        /// </summary>
        public delegate void WriteZipFileStep( string name, int index, int number );

        private string zipFileName = null;
        private List<ZipFileEntry> files2Zip = new List<ZipFileEntry>();
        private string zipDirectory = string.Empty;
        /// <summary>
        /// Entry types that are written. The default is Normal, ProjectFile and SystemInfo, so
        /// event logs and Windows system info have to be switched on.
        /// </summary>
        private ZipFileEntry.EntryType fileTypesToAdd = ZipFileEntry.EntryType.Normal | ZipFileEntry.EntryType.ProjectFile | ZipFileEntry.EntryType.SystemInfo;

        #region constructors / destructors
        /// <summary>
        /// Defaults to the temp directory and a random name plus a timestamp with a .zip extension.
        /// </summary>
        public ZipFiles()
        {
            this.zipDirectory = Path.GetTempPath();
            this.zipFileName = string.Format( "{0}_{1}.zip", Path.GetRandomFileName(), DateTime.Now.ToString( "yyyy_MM_dd-HH_mm_ss" ) );
        }
        #endregion

        #region public properties
        /// <summary>
        /// Sets or clears only the SystemInfo bit, keeping all other flags as they are.
        /// </summary>
        public bool AddSystemInfo
        {
            set
            {
                if ( value )
                    this.fileTypesToAdd |= ZipFileEntry.EntryType.SystemInfo;
                else
                    this.fileTypesToAdd = this.fileTypesToAdd & ~ZipFileEntry.EntryType.SystemInfo;
            }
        }
        public ZipFileEntry.EntryType FileTypesToAdd
        {
            get { return this.fileTypesToAdd; }
            set { this.fileTypesToAdd = value; }
        }
        public string ZipDirectory
        {
            get { return this.zipDirectory; }
            set { this.zipDirectory = value; }
        }
        public string ZipFileName
        {
            get { return this.zipFileName; }
            set { this.zipFileName = value; }
        }
        /// <summary>
        /// Joins directory and name, returning null if either part is null. The setter splits a
        /// full path back into the two fields, e.g. C:\out\report.zip into C:\out and report.zip.
        /// </summary>
        public string ZipFullName
        {
            get
            {
                if ( zipFileName != null && zipDirectory != null )
                    return Path.Combine( zipDirectory, zipFileName );
                else
                    return null;
            }
            set
            {
                if ( value != null )
                {
                    zipDirectory = Path.GetDirectoryName( value );
                    zipFileName = Path.GetFileName( value );
                }
                else
                {
                    zipDirectory = null;
                    zipFileName = null;
                }
            }
        }
        #endregion

        #region public functions

        public void AddFile( string parFileName, string parPathInZip, bool parDeleteAfterZip, bool parIncludeSubDirectories )
        {
            this.AddFile( parFileName, parPathInZip, parDeleteAfterZip, parIncludeSubDirectories, ZipFileEntry.EntryType.Normal );
        }
        /// <summary>
        /// parFileName may end in a wildcard, because Add2Zip and CleanUp pass FileName to
        /// Directory.GetFiles as a search pattern: C:\logs\*.log becomes FilePath C:\logs and
        /// FileName *.log. The entry is skipped when files2Zip.Contains reports an equal one.
        /// </summary>
        public void AddFile( string parFileName, string parPathInZip, bool parDeleteAfterZip, bool parIncludeSubDirectories, ZipFileEntry.EntryType parFileEntryType )
        {
            ZipFileEntry entry = new ZipFileEntry();
            entry.FilePath = Path.GetDirectoryName( parFileName );
            entry.FileName = Path.GetFileName( parFileName );
            entry.PathInZip = parPathInZip;
            entry.DeleteAfterZip = parDeleteAfterZip;
            entry.IncludeSubDirectories = parIncludeSubDirectories;
            entry.FileEntryType = parFileEntryType;

            if ( !this.files2Zip.Contains( entry ) )
                this.files2Zip.Add( entry );
        }
        /// <summary>
        /// True only when every bit of parEntryType is set. With Normal|SystemInfo enabled, asking
        /// for SystemInfo is true but asking for SystemInfo|WindowsEventLog is false. A zero
        /// argument always yields true.
        /// </summary>
        public bool FileTypesToAddIsSet( ZipFileEntry.EntryType parEntryType )
        {
            bool ret = false;

            ret = ( fileTypesToAdd & parEntryType ) == parEntryType;

            return ret;
        }
        public void WriteZipFile()
        {
            this.WriteZipFile( null );
        }
        /// <summary>
        /// The reported total is files2Zip.Count + 7, read afresh at every call, so it grows once
        /// the info helpers have appended their entries; the index starts at 1 and rises by one per
        /// call.
        /// </summary>
        public void WriteZipFile( WriteZipFileStep zipStep )
        {
            this.Init();
            int i = 1;
            if ( zipStep != null )
            {
                zipStep( "Create zip file", i++, this.files2Zip.Count + 7 );
            }
            // FileMode.Create replaces any existing archive at ZipFullName.
            using ( Package zip = Package.Open( this.ZipFullName, FileMode.Create ) )
            {
                if ( zip != null )
                {
                    if ( zipStep != null )
                    {
                        zipStep( "· " + string.Format( "Add {0} files", this.files2Zip.Count ), i++, this.files2Zip.Count + 7 );
                    }

                    // add systeminfo to zip file
                    this.CreateSystemInfo();

                    // add windows eventlog to zip file
                    this.StoreWindowsEventLog();

                    // add windows system info to zip file
                    this.StoreWindowsSystemInfo();

                    // By this point the info helpers have appended their generated files to
                    // files2Zip, so the loop below copies them together with the caller's entries.
                    if ( zipStep != null )
                    {
                        zipStep( string.Format( "· NameBinary", this.files2Zip.Count ), i++, this.files2Zip.Count + 7 );
                    }

                    foreach ( ZipFileEntry file in this.files2Zip )
                    {
                        if ( zipStep != null )
                        {
                            zipStep( null, i++, this.files2Zip.Count + 7 );
                        }
                        this.Add2Zip( zip, file );
                    }

                    if ( zipStep != null )
                    {
                        zipStep( "Close zip file", i++, this.files2Zip.Count + 7 );
                    }
                    // Closing the package before CleanUp means every part has been written before
                    // the source files flagged DeleteAfterZip are removed.
                    zip.Close();

                    if ( zipStep != null )
                    {
                        zipStep( "Clean up", i++, this.files2Zip.Count + 7 );
                    }
                    this.CleanUp();
                }
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Only empties the entry list; files on disk and any written archive are left as they are.
        /// </summary>
        public void Dispose()
        {
            this.files2Zip.Clear();
        }
        /// <summary>
        /// True when SystemInfo output is enabled, since that file is generated even without
        /// entries, or when at least one entry is registered.
        /// </summary>
        public bool Anything2Zip()
        {
            bool ret = false;

            ret |= FileTypesToAddIsSet( ZipFileEntry.EntryType.SystemInfo );
            ret |= this.files2Zip.Count > 0;

            return ret;
        }
        #endregion
        #region helper functions
        /// <summary>
        /// Writes the files matching one entry, provided the entry's type shares at least one bit
        /// with fileTypesToAdd; FileTypesToAddIsSet, by contrast, needs all bits. A failing
        /// directory search or an unreadable file is skipped silently.
        /// </summary>
        private void Add2Zip( Package parPackage, ZipFileEntry parEntry )
        {
            SearchOption option = SearchOption.AllDirectories;
            if ( ( this.fileTypesToAdd & parEntry.FileEntryType ) != 0 )
            {
                string tmpDir = string.Empty;
                string trimChar = "\\//";
                string fullRootDir = string.Empty;
                string rootDir = string.Empty;
                string relDir = string.Empty;

                // find directory
                tmpDir = Path.Combine( parEntry.FilePath, "t.txt" );
                // Appending a dummy file name and taking the directory after GetFullPath yields
                // FilePath as an absolute, normalised directory, which is the base for the
                // relative paths below.
                fullRootDir = Path.GetFullPath( tmpDir );
                rootDir = Path.GetDirectoryName( fullRootDir );
                // search 
                option = parEntry.IncludeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                string[] files = null;
                try
                {
                    files = Directory.GetFiles( parEntry.FilePath, parEntry.FileName, option );
                }
                catch
                {
                }
                if ( files != null )
                {
                    foreach ( string file in files )
                    {
                        relDir = string.Empty;
                        // do relative directory
                        tmpDir = Path.GetDirectoryName( file );
                        // Example: rootDir C:\logs and file C:\logs\sub\a.log give relDir sub, so
                        // with PathInZip info the part becomes /info/sub/a.log. When the file's
                        // directory does not start with rootDir, as with a relative FilePath for
                        // which GetFiles returns relative paths, relDir stays empty and the file
                        // lands directly under PathInZip.
                        int i = tmpDir.IndexOf( rootDir );
                        if ( i == 0 )
                        {
                            relDir = tmpDir.Substring( rootDir.Length );
                            // trim off leading '\' or '/' characters
                            relDir = relDir.Trim( trimChar.ToCharArray() );
                        }
                        // combine remaining dirs
                        tmpDir = Path.Combine( parEntry.PathInZip, relDir );
                        // create final path with file name
                        tmpDir = Path.Combine( tmpDir, Path.GetFileName( file ) );
                        // zip file packages use forward slashes instead of back slashes
                        //CreatePartUri() uses the URI to set the part URI
                        //which is what the zip file uses as an entry filename
                        Uri uri = PackUriHelper.CreatePartUri( new Uri( tmpDir, UriKind.RelativeOrAbsolute ) );

                        //create a compressed zip file part
                        PackagePart part_uncompress = parPackage.CreatePart( uri, "text/plain", CompressionOption.Normal );
                        //create a filestream to write into the part Stream
                        try
                        {
                            // The part is created before the file is opened, so a file that cannot
                            // be opened leaves an empty part in the archive. FileShare.ReadWrite
                            // allows reading files that other processes still hold open for
                            // writing.
                            using ( FileStream fileStream = new FileStream( file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
                            {
                                this.CopyStream( fileStream, part_uncompress.GetStream() );
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes SystemInfo.txt into zipDirectory when the SystemInfo flag is set, and registers
        /// it under the archive folder info with DeleteAfterZip, so CleanUp removes it afterwards.
        /// The entry is registered and CreateText runs before the values are gathered. An exception
        /// while gathering them therefore leaves an empty file that is still archived, and the
        /// catch hides the error.
        /// </summary>
        private void CreateSystemInfo()
        {
            try
            {
                if ( FileTypesToAddIsSet( ZipFileEntry.EntryType.SystemInfo ) )
                {
                    string filename = Path.Combine( this.zipDirectory, "SystemInfo.txt" );

                    try
                    {
                        if ( File.Exists( filename ) )
                        {
                            // Clearing the attributes first lets a read-only leftover be deleted.
                            File.SetAttributes( filename, FileAttributes.Normal );
                            File.Delete( filename );
                        }
                    }
                    catch
                    {
                    }
                    this.AddFile( filename, "info", true, false, ZipFileEntry.EntryType.SystemInfo );

                    using ( TextWriter tw = File.CreateText( filename ) )
                    {
                        List<KeyValuePair<string, string>> wText = new List<KeyValuePair<string, string>>();
                        wText.Add( new KeyValuePair<string, string>( "User name", Environment.UserName ) );
                        wText.Add( new KeyValuePair<string, string>( "Machine name", Environment.MachineName ) );
                        wText.Add( new KeyValuePair<string, string>( "Domain name", Environment.UserDomainName ) );
                        wText.Add( new KeyValuePair<string, string>( "CommandLine", Environment.CommandLine ) );
                        wText.Add( new KeyValuePair<string, string>( "Current Directory", Environment.CurrentDirectory ) );
                        wText.Add( new KeyValuePair<string, string>( "System directory", Environment.SystemDirectory ) );
                        wText.Add( new KeyValuePair<string, string>( "Temporary directory", Path.GetTempPath() ) );
                        wText.Add( new KeyValuePair<string, string>( "Used memory", Environment.WorkingSet.ToString() + " (Bytes)" ) );
                        wText.Add( new KeyValuePair<string, string>( "Processor count", Environment.ProcessorCount.ToString() ) );
                        wText.Add( new KeyValuePair<string, string>( "OS version", Tools.OS.Windows.SystemInfo.GetWindowsVersion() ) );
                        wText.Add( new KeyValuePair<string, string>( "CLR version", Environment.Version.ToString() ) );
                        wText.Add( new KeyValuePair<string, string>( "All .Net versions", Tools.OS.Windows.SystemInfo.GetAllInstalledDotNetVersions() ) );
                        wText.Add( new KeyValuePair<string, string>( "Current culture", System.Threading.Thread.CurrentThread.CurrentCulture.ToString() ) );
                        wText.Add( new KeyValuePair<string, string>( "Current UI culture", System.Threading.Thread.CurrentThread.CurrentUICulture.ToString() ) );

                        wText.Add( new KeyValuePair<string, string>( "Screen width", SystemParameters.VirtualScreenWidth.ToString() ) );
                        wText.Add( new KeyValuePair<string, string>( "Screen height", SystemParameters.VirtualScreenHeight.ToString() ) );
                        // Adds one block of lines per monitor reported by the WMI
                        // Win32_DesktopMonitor class, keyed by the monitor's Name.
                        using ( ManagementObjectSearcher searcher = new ManagementObjectSearcher( "SELECT * FROM Win32_DesktopMonitor" ) )
                        {
                            foreach ( ManagementObject mo in searcher.Get() )
                            {
                                wText.Add( new KeyValuePair<string, string>( string.Format( "{0} width", mo["Name"] ), Convert.ToString( mo["ScreenWidth"] ) ) );
                                wText.Add( new KeyValuePair<string, string>( string.Format( "{0} height", mo["Name"] ), Convert.ToString( mo["ScreenHeight"] ) ) );
                                wText.Add( new KeyValuePair<string, string>( string.Format( "{0} DPI X", mo["Name"] ), Convert.ToString( mo["PixelsPerXLogicalInch"] ) ) );
                                wText.Add( new KeyValuePair<string, string>( string.Format( "{0} DPI Y", mo["Name"] ), Convert.ToString( mo["PixelsPerYLogicalInch"] ) ) );
                                // Scaling is logical DPI relative to 96: 96 / 0.96 gives about
                                // 100%, and 144 / 0.96 gives about 150%.
                                wText.Add( new KeyValuePair<string, string>( string.Format( "{0} scaling", mo["Name"] ), string.Format( "{0}%", Convert.ToDouble( mo["PixelsPerXLogicalInch"] ) / 0.96 ) ) );
                            }
                        }
                        // find max length
                        int maxLength = wText.Aggregate( string.Empty, ( max, cur ) => max.Length > cur.Key.Length ? max : cur.Key ).Length;
                        // Every key is padded to the length of the longest key, found by the
                        // Aggregate above, so the colons line up in one column.
                        foreach ( KeyValuePair<string, string> keyValue in wText )
                        {
                            tw.WriteLine( string.Format( "{0}:{1}", keyValue.Key.PadRight( maxLength, ' ' ), keyValue.Value ) );
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Saves the Application and System event logs through SystemInfo and registers each
        /// non-empty file under eventlog for deletion after zipping. The Application log goes
        /// through the four-argument overload and is typed Normal, while the System log is typed
        /// WindowsEventLog, so Add2Zip filters them by different flags.
        /// </summary>
        private void StoreWindowsEventLog()
        {
            try
            {
                if ( FileTypesToAddIsSet( ZipFileEntry.EntryType.WindowsEventLog ) )
                {
                    string filename = string.Empty;
                    filename = Tools.OS.Windows.SystemInfo.SaveWindowsEventLog( Tools.OS.Windows.SystemInfo.EventLogType.Application );
                    if ( filename.Length != 0 )
                    {
                        AddFile( filename, "eventlog", true, false );
                    }
                    filename = Tools.OS.Windows.SystemInfo.SaveWindowsEventLog( Tools.OS.Windows.SystemInfo.EventLogType.System );
                    if ( filename.Length != 0 )
                    {
                        AddFile( filename, "eventlog", true, false, ZipFileEntry.EntryType.WindowsEventLog );
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// After the archive is closed, deletes every file matching an entry flagged
        /// DeleteAfterZip, using the same pattern and depth as Add2Zip. A failing file is skipped,
        /// but a failing directory search ends the whole cleanup through the outer catch.
        /// </summary>
        private void CleanUp()
        {
            try
            {
                SearchOption option = SearchOption.AllDirectories;
                foreach ( ZipFileEntry entry in this.files2Zip )
                {
                    if ( entry.DeleteAfterZip )
                    {
                        option = entry.IncludeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                        string[] files = Directory.GetFiles( entry.FilePath, entry.FileName, option );
                        foreach ( string file in files )
                        {
                            try
                            {
                                if ( File.Exists( file ) )
                                {
                                    File.SetAttributes( file, FileAttributes.Normal );
                                    File.Delete( file );
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Registers the file produced by SaveWindowsSystemInfo under info, typed WindowsSystemInfo
        /// and deleted after zipping; an empty name adds nothing.
        /// </summary>
        private void StoreWindowsSystemInfo()
        {
            try
            {
                if ( FileTypesToAddIsSet( ZipFileEntry.EntryType.WindowsSystemInfo ) )
                {
                    string filename = string.Empty;
                    filename = Tools.OS.Windows.SystemInfo.SaveWindowsSystemInfo();
                    if ( filename.Length != 0 )
                    {
                        AddFile( filename, "info", true, false, ZipFileEntry.EntryType.WindowsSystemInfo );
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Creates zipDirectory if needed and removes an old archive before the package is opened;
        /// any error here is ignored.
        /// </summary>
        private void Init()
        {
            string tmpZip = ZipFullName;
            try
            {
                if ( !Directory.Exists( zipDirectory ) )
                {
                    Directory.CreateDirectory( zipDirectory );
                }
                if ( File.Exists( tmpZip ) )
                {
                    File.Delete( tmpZip );
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Copies the stream in 4096-byte chunks until Read returns 0; the target stream is not
        /// closed here.
        /// </summary>
        private void CopyStream( Stream source, Stream target )
        {
            byte[] buf = new byte[ 4096 ];
            int bytesRead = 0;
            while ( ( bytesRead = source.Read( buf, 0, 4096 ) ) > 0 )
            {
                target.Write( buf, 0, bytesRead );
            }
        }
        #endregion
    }
    #endregion
}
