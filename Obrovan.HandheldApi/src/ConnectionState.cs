/*
 * Decides whether a handheld device is still reachable by watching responses on a communication
 * queue and probing the device on a timer. Each response received before disposal marks the device
 * connected, records the time and clears the pending-probe flag. The timer fires 2000 ms after
 * construction and then every CheckInterval ms. On each tick it marks the device disconnected if
 * the previous probe is still unanswered. It sends a new battery-percentage probe once no answer
 * has come within MaxWithNoAnswer ms. Changes to IsConnected raise PropertyChanged first and then
 * DeviceConnected or DeviceDisconnected.
 */
using System;
using System.Threading;
using Obrovan.HandheldApi.CommunicationQueue;

namespace Obrovan.HandheldApi
{
    class ConnectionState : IConnectionState, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        private ICommunicationQueue communicationQueue;

        /// <summary>
        /// Both the response handler and the timer callback take this lock before touching
        /// commandSent, lastAnswer and isConnected.
        /// </summary>
        private object lockMe = new object();

        private Timer timer;
        private int startDelay = 2000;
        private bool commandSent = false;
        /// <summary>
        /// Starting at MinValue makes the first timer tick always send a probe, since the current
        /// time is always later than MinValue plus maxWithNoAnswer.
        /// </summary>
        private DateTime lastAnswer = DateTime.MinValue;
        private int maxWithNoAnswer = 5000;
        private int checkInterval = 5000;

        private bool isDisposed;

        internal bool IsConnected
        {
            get { return isConnected; }
            private set
            {
                // Events are raised only on real transitions, so repeated responses while already
                // connected raise nothing.
                if (value != isConnected)
                {
                    isConnected = value;
                    OnConnectionStateChanged("IsConnected");
                    EventHandler<EventArgs> handler = value ? this.DeviceConnected : this.DeviceDisconnected;
                    if (handler != null)
                    {
                        handler(this, new EventArgs());    // inform framework
                    }
                }
            }
        }

        public event EventHandler<EventArgs> DeviceConnected;
        public event EventHandler<EventArgs> DeviceDisconnected;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets and sets the maximum number of milliseconds passed since the last response.
        /// </summary>
        public int MaxWithNoAnswer
        {
            get { return maxWithNoAnswer; }
            set { maxWithNoAnswer = value; }
        }

        /// <summary>
        /// Gets and sets the number of milliseconds between checks to see if the device is 
        /// still connected.
        /// </summary>
        public int CheckInterval
        {
            get { return checkInterval; }
            // Reschedules the running timer so the next check comes after the new interval and
            // then repeats at it.
            set { checkInterval = value; timer.Change(value, value); }
        }

        public ConnectionState(ICommunicationQueue CommunicationQueue)
        {
            communicationQueue = CommunicationQueue;
            communicationQueue.OnResponseReceived += new EventHandler<ResponseReceivedEventArgs>(communicationQueue_OnResponseReceived);
            timer = new Timer(WorkerMethod, null, startDelay, checkInterval);
        }

        ~ConnectionState() 
        {
            this.Dispose();
        }

        void communicationQueue_OnResponseReceived(object sender, ResponseReceivedEventArgs e)
        {
            lock (lockMe)
            {
                if (!isDisposed)
                {
                    lastAnswer = DateTime.Now;
                    this.IsConnected = true;
                    commandSent = false;
                }
            }
        }

        private void WorkerMethod(object state)
        {
            lock (lockMe)
            {
                if (!isDisposed)
                {
                    // A probe sent on one tick that got no response before the next tick leaves
                    // this flag set. With the default 5000 ms interval, the device is reported
                    // disconnected about 5 s after an unanswered probe.
                    if (commandSent)
                    {
                        IsConnected = false;
                    }

                    // Example with the default 5000 ms: an answer at 3 s and a tick at 7 s give 7
                    // < 8, so no probe is sent on that tick.
                    if (DateTime.Now > lastAnswer.AddMilliseconds(maxWithNoAnswer))
                    {
                        SendCommandToDevice();
                    }
                }
            }
        }

        private void SendCommandToDevice()
        {
            // The flag is set while the lock is held, so a response to this probe can only clear
            // it after the timer callback releases the lock.
            commandSent = true;
            communicationQueue.SendCommand(Session.Command.GeneralGetBatteryPercentage, new byte[] { });
        }

        public void Dispose()
        {
            // Setting the flag first makes any callback that runs afterwards skip its work.
            isDisposed = true;
            timer.Dispose();
            // A fresh delegate for the same method and target compares equal to the subscribed
            // one, so this removal detaches the handler.
            communicationQueue.OnResponseReceived -= new EventHandler<ResponseReceivedEventArgs>(communicationQueue_OnResponseReceived);
        }

        public bool CheckConnection()
        {
            return this.IsConnected;
        }

        private void OnConnectionStateChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }

        private bool isConnected;
    }
}
