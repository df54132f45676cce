/*
 * Progress callback giving subdevice names, the total and received counts, and the current
 * DaliSequence.
 */
using System;
using System.Collections.Generic;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public delegate void ProgressHandler(List<String> subdevices, int totalSequence, int received, DaliSequence sequence);
}
