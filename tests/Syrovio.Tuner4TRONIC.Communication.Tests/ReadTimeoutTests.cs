using System;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication.Tests
{
    public class ReadTimeoutTests
    {
        [Fact]
        public void ProgrammingEndsWhenTheDeviceDoesNotAnswerAPasswordRead()
        {
            ECGDescription ecg = Descriptions.Ecg("Pwd1-1", Descriptions.Property("Pwd1-1:PwdStatusInfo", ApplicationConstants.ProgInterfaceType.DALI, 2, 3, 1, "0"));
            var unit = new DaliUnit();
            // ECGDevice is internal; the luminaire builds it the same way on its DALI unit.
            var device = (IECGDevice)Activator.CreateInstance(typeof(DaliUnit).Assembly.GetType("Syrovio.Tuner4TRONIC.Communication.ECGDevice"), unit, (byte)0xFF);

            // Programming in OEM mode starts by reading the status of password 1.
            device.ProgramConfiguration(true, false, "0", false, ecg, false, false, ApplicationConstants.ProgrammingModes.OEM, false);
            // The unit's answer block for that sequence: every step (type 3) timed out.
            var frame = new byte[64];
            frame[1] = 5;
            frame[3] = (byte)TypeDaliSequenceStepType.AnswerBlock;
            frame[5] = 13;
            for (int i = 0; i < 13; i++)
            {
                frame[9 + 2 * i] = (byte)TypeReply.Timeout;
            }

            DaliTests.Receive(unit, frame);

            Assert.Equal(ECGStates.DaliResponseTimeout, device.State);
        }
    }
}
