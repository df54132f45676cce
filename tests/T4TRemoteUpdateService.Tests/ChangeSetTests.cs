/*
 * Checks the T4THelper functions that read the change set XML files of an update: whether the
 * update fits the installed edition, which application files it changes, its severity and message,
 * the saved list of file names and the offline update format. The constructor writes three change
 * sets, 1.0 to 1.2, into a fresh temporary folder that Dispose deletes; each call also gets a
 * current version, and the change set of that version is left out.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace T4TRemoteUpdateService.Tests
{
    /// <summary>
    /// Runs where no edition is registered (installed edition None), so only T4T-DP modes match.
    /// </summary>
    public class ChangeSetTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ChangeSetTests()
        {
            Directory.CreateDirectory(dir);
            Write("1.0.xml", "Critical", null, ("T4T-DP", "installed.dll"));
            Write("1.1.xml", null, null, ("T4T-D", "dev.dll"), ("T4T-DP", "a.dll"));
            Write("1.2.xml", "Normal", "Fixes the scan", ("T4T-P", "prod.dll"), ("T4T-DP", "b.dll"), ("T4T-DP", "a.dll"));
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Builds a change set from its version, taken from the file name, an optional severity and
        /// message, and one AppMode element per app name and modified file.
        /// </summary>
        private void Write(string name, string severity, string message, params (string app, string file)[] modes)
        {
            string xml = "<ChangeSet Version=\"" + Path.GetFileNameWithoutExtension(name) + "\""
                + (severity != null ? " Severity=\"" + severity + "\"" : "")
                + (message != null ? " SeverityMessage=\"" + message + "\"" : "") + ">";
            foreach (var mode in modes)
            {
                xml += "<AppMode AppName=\"" + mode.app + "\"><ModifiedFileName>" + mode.file + "</ModifiedFileName></AppMode>";
            }
            File.WriteAllText(Path.Combine(dir, name), xml + "</ChangeSet>");
        }

        private static List<string> Names(params string[] names)
        {
            return new List<string>(names);
        }

        [Fact]
        public void UpdateIsValidOnlyWithAModeForBothEditions()
        {
            Assert.True(T4THelper.CheckForValidUpdate(dir, Names("1.1.xml"), "1.0"));
            Write("1.3.xml", null, null, ("T4T-D", "dev.dll"));
            // 1.3 has only a T4T-D mode and 1.0 is the current version, so nothing fits and the
            // update is invalid; an unknown app name such as T4T-X throws instead.
            Assert.False(T4THelper.CheckForValidUpdate(dir, Names("1.3.xml", "1.0.xml"), "1.0"));
            Write("1.4.xml", null, null, ("T4T-X", "x.dll"));
            Assert.Throws<ArgumentException>(() => T4THelper.CheckForValidUpdate(dir, Names("1.4.xml"), "1.0"));
        }

        [Fact]
        public void ApplicationFilesAreCollectedOnceNewestFirstWithoutInstalledChangeSet()
        {
            // 1.0 is skipped as current; 1.2 comes first and gives b.dll and a.dll, its T4T-P file
            // not matching, then 1.1 adds nothing, since its a.dll is already listed and dev.dll
            // is under T4T-D only.
            List<string> files = T4THelper.GetApplicationFilesFromPatch(dir, Names("1.0.xml", "1.1.xml", "1.2.xml"), "1.0");
            Assert.Equal(new[] { "b.dll", "a.dll" }, files);
        }

        [Fact]
        public void SeverityAndMessageComeFromTheNewestChangeSetThatHasThem()
        {
            Assert.Equal("Normal", T4THelper.GetUpdateSeverityFromPatch(dir, Names("1.0.xml", "1.1.xml", "1.2.xml"), "1.0"));
            // 1.1 has no severity, so 1.0's Critical is taken; for the message, a change set with
            // a severity but no message gives that severity's default tooltip, and with no
            // severity anywhere the normal default is given.
            Assert.Equal("Critical", T4THelper.GetUpdateSeverityFromPatch(dir, Names("1.0.xml", "1.1.xml"), "0.9"));
            Assert.Equal("Fixes the scan", T4THelper.GetUpdateSeverityMessageFromPatch(dir, Names("1.0.xml", "1.2.xml"), "0.9"));
            Assert.Equal(T4THelperConstants.DefaultCriticalUpdateToolTip, T4THelper.GetUpdateSeverityMessageFromPatch(dir, Names("1.0.xml", "1.1.xml"), "0.9"));
            Assert.Equal(T4THelperConstants.DefaultNormalUpdateToolTip, T4THelper.GetUpdateSeverityMessageFromPatch(dir, Names("1.1.xml"), "0.9"));
        }

        [Fact]
        public void SavingNoFileNamesLeavesNothingToRead()
        {
            // the remote update folder is made below this test's folder
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            T4THelper.SaveApplicationFileNamesFromPatch(Names());
            Assert.Empty(T4THelper.GetApplicationFileNamesFromSavedList());
        }

        [Fact]
        public void OfflineUpdateChangeSetListsItsFiles()
        {
            string file = Path.Combine(dir, "offline.xml");
            File.WriteAllText(file, "<ChangeSet><OffLineUpdate Version=\"2.0\"><File>setup.msi</File><File>db.mdb</File></OffLineUpdate></ChangeSet>");
            T4TOfflineUpdate update = T4THelper.DeserializeOfflineUpdateChangesetXMLFile(file).T4TOfflineUpdates[0];
            Assert.Equal("2.0", update.T4TVersion);
            Assert.Equal(new[] { "setup.msi", "db.mdb" }, update.T4TOfflineUpdateFileName);
        }
    }
}
