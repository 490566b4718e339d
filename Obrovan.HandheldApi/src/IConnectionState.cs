/*
 * Tracks whether the handheld link is alive, reporting changes through DeviceConnected,
 * DeviceDisconnected and PropertyChanged, tuned by CheckInterval and MaxWithNoAnswer.
 */
namespace Obrovan.HandheldApi
{
    using System;
    using System.ComponentModel;

    internal interface IConnectionState : IDisposable
    {
        event PropertyChangedEventHandler PropertyChanged;

        event EventHandler<EventArgs> DeviceConnected;

        event EventHandler<EventArgs> DeviceDisconnected;

        int CheckInterval { get; set; }

        int MaxWithNoAnswer { get; set; }

        bool CheckConnection();
    }
}
