/*
 * Declares switching the camera sequencer on or off, loading steps as int/double/double tuples,
 * and querying its state.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Collections.Generic;

    public interface ICameraSequencer
    {
        bool SequencerMode(bool ON);

        bool SetSequencer(List<Tuple<int, double, double>> tuples);

        bool GetSequencerModeState();
    }
}
