using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication.Tests
{
    public class StateTransitionTests
    {
        [Fact]
        public void DaliSettingsAreVerifiedBeforeThePostProcessingCommandsRun()
        {
            ECGDescription ecg = Descriptions.Ecg("Mode-0", Descriptions.Property("Mode-0:LockByte", ApplicationConstants.ProgInterfaceType.DALI, 1, 2, 1, "0"));
            ecg.DaliProperties = new DaliProperties { PgmName = "DALI", Programming = true, Readable = true, PropertyList = new List<MPCProperty> { Descriptions.Property("MaxLevel", ApplicationConstants.ProgInterfaceType.DALI, 0, 0, 1, "200") } };
            ecg.DaliCommands = new List<DaliCommandSet> { new DaliCommandSet { Order = "post", DaliCommandSequence = new List<DaliCommandItem> { new DaliCommandItem { CommandNumber = 1, DaliCommand = "FF90", ExpectedResult = "None", Bit_And = "FF", Bit_Or = "00", MaxCommandsToBeSent = 1 } } } };
            var simulator = new DaliUnitSimulator();

            simulator.ECGDevice.ProgramConfiguration(true, true, "0", false, ecg, false, false, ApplicationConstants.ProgrammingModes.OEM, false);

            // FFA1 is sent by the DALI settings step, FFC5 reads memory back for the verification, FF90 is the post-processing command.
            List<string> frames = simulator.ECGDevice.DaliSequenceQueue.SelectMany(s => s.Sequence).Select(x => x.SequenceStep.HighByte.ToString("X2") + x.SequenceStep.LowByte.ToString("X2")).ToList();
            Assert.Equal(new[] { "FFA1", "FFC5", "FF90" }, frames.Where(x => x == "FFA1" || x == "FFC5" || x == "FF90").Distinct());
        }
    }
}
