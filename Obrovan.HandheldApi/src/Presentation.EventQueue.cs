/*
 * Raises public events when other members ask for them. None of these methods takes
 * presentationSync or checks disposed, so each runs on the caller's thread under whatever lock the
 * caller holds; ActionHandheldConnected, for example, calls DoConnect inside the lock. Each one
 * checks for subscribers first and raises nothing when there are none.
 */
using System;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        /// <summary>
        /// This raises OnPushButton without the uiButtonPushed trigger that SessionUIPushButton
        /// fires, so it only informs subscribers.
        /// </summary>
        public void DoPushButton()
        {
            if (OnPushButton != null)
            {
                OnPushButton(this, EventArgs.Empty);
            }
        }


        public void DoIsDisconnected()
        {
            if (OnIsDisconnected != null)
            {
                OnIsDisconnected(this, EventArgs.Empty);
            }
        }


        public void DoFinishSingleRead()
        {
            if (OnFinishSingleRead != null)
            {
                OnFinishSingleRead(this, EventArgs.Empty);
            }
        }


        public void DoContinue()
        {
            if (OnContinue != null)
            {
                OnContinue(this, EventArgs.Empty);
            }
        }


        public void DoPause()
        {
            if (OnPause != null)
            {
                OnPause(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Each write-failure outcome has its own event, and none of them carries data, so
        /// subscribers tell the outcomes apart only by which event fired.
        /// </summary>
        public void DoFailWriteEpcMultipleRead()
        {
            if (OnFailWriteEpcMultipleRead != null)
            {
                OnFailWriteEpcMultipleRead(this, new EventArgs());
            }
        }

        public void DoFailWriteEpcZeroRead()
        {
            if (OnFailWriteEpcZeroRead != null)
            {
                OnFailWriteEpcZeroRead(this, new EventArgs());
            }
        }

        public void DoFailWriteEpcWriteFailed()
        {
            if (OnFailWriteEpcWriteFailed != null)
            {
                OnFailWriteEpcWriteFailed(this, new EventArgs());
            }
        }

        public void DoFailWriteEpcVerificationFailed()
        {
            if (OnFailWriteEpcVerificationFailed != null)
            {
                OnFailWriteEpcVerificationFailed(this, new EventArgs());
            }
        }

        public void DoSucceedWriteEPC()
        {
            if (OnSucceedWriteEPC != null)
            {
                OnSucceedWriteEPC(this, EventArgs.Empty);
            }
        }


        public void DoConnect()
        {
            if (OnConnect != null)
            {
                OnConnect(this, EventArgs.Empty);
            }
        }


        public void DoDisconnect()
        {
            if (OnDisconnect != null)
            {
                OnDisconnect(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// regionFlags is passed unchanged inside ReceiveSupportedRegionsEventArgs.
        /// </summary>
        public void DoReceiveSupportedRegions(int regionFlags)
        {
            if (OnReceiveSupportedRegions != null)
            {
                OnReceiveSupportedRegions(this, new ReceiveSupportedRegionsEventArgs(regionFlags));
            }
        }
    }
}
