/*
 * Step codes with byte values: 1 to 5 have the top bit clear, while 129 to 136 set it (0x80), and
 * 0 has no name.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum TypeDaliSequenceStepType : byte
    {
        Start = 1,
        Data = 2,
        Send = 3,
        Abort = 4,
        StartDataBlock = 5,
        Start_Ok = 129,
        Start_Cancel = 130,
        Data_Ack = 131,
        Finish = 132,
        Cancel = 133,
        Answer = 134,
        AbortOk = 135,
        AnswerBlock = 136,
    }
}
