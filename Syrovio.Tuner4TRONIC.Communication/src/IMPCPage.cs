/*
 * MPC page contract: IsSupported tells whether it applies, and ProcessCompleted carries its
 * PageProcessArgs result.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public interface IMPCPage
    {
        event EventHandler<PageProcessArgs> ProcessCompleted;

        bool IsSupported { get; }
    }
}
