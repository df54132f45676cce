namespace Syrovio.Dalieco.Backend.Settings
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Settings stored in the user's application data to restore the last state of the program.
    /// </summary>
    [Serializable]
    public class ProgramSettingsV1
    {
        public string CultureInfo { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double Top { get; set; }

        public double Left { get; set; }

        public bool IsMaximized { get; set; }

        public string ProjectDirectory { get; set; }

        /// <summary>
        /// Gets or sets the most recently used project files, the newest first.
        /// </summary>
        public List<string> MruFilesList { get; set; }
    }
}
