/*
 * Carries an error message to event subscribers, set once in the constructor and read-only to them
 * afterwards.
 */
using System;

namespace Obrovan.HandheldApi
{
    public class HandheldReceiveErrorEventArgs : EventArgs
    {
        public string ErrorMessage { get; private set; }
        /// <param name="errorMessage">The error message</param>
        public HandheldReceiveErrorEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }
}
