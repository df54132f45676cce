using System;

namespace Syrovio.Tools.Text
{
    /// <summary>
    /// Textkonstanten.
    /// <br><i><b>Version:</b> 21.04.2011</i></br>
    /// </summary>
    public class TextConst
    {
        /// <summary>
        /// Fortschrittzeile (englisch) im STeppASsistent Eingabemaske
        /// <br><i><b>Version:</b> 21.04.2010</i></br>
        /// </summary>
        public const string IDSDiagnoseStepCreateZip = "Create zip file";
        /// <summary>
        /// Fortschrittzeile (englisch) im StepAssistent Eingabemaske
        /// <br><i><b>Version:</b> 21.04.2010</i></br>
        /// </summary>
        public const string IDSDiagnoseStepCollectSystemInfo = "Add {0} files";
        /// <summary>
        /// Fortschrittzeile (englisch) im StepAssistent Eingabemaske
        /// <br><i><b>Version:</b> 21.04.2010</i></br>
        /// </summary>
        public const string IDSDiagnoseStepAddFiles = "NameBinary";
        /// <summary>
        /// Fortschrittzeile (englisch) im StepAssistent Eingabemaske
        /// <br><i><b>Version:</b> 21.04.2010</i></br>
        /// </summary>
        public const string IDSDiagnoseStepCloseZip = "Close zip file";
        /// <summary>
        /// Fortschrittzeile (englisch) im StepAssistent Eingabemaske
        /// <br><i><b>Version:</b> 21.04.2010</i></br>
        /// </summary>
        public const string IDSDiagnoseStepCleanUp = "Clean up";
    }
}
