/*
 * Forwards M value, Q value, target and session settings to the reader, and stores the on-time for
 * later reads. currentSession is kept so that ActionRfidSwitchSession can alternate between
 * Session2 and Session3. The switch acts only after RfidInventoryReset has set changeSession, and
 * it clears the flag, so each reset allows one switch.
 */
using Obrovan.EPC.TDT;

namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void ActionRfidSetMValue(RfidEpcMValue theMValue)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    session.RfidSetMValue(theMValue);
                }
            }
        }


        public void ActionRfidSetQValue(int theQValue, bool dynamic)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    session.RfidSetQValue(theQValue, dynamic);
                }
            }
        }


        public void ActionRfidSetSession(RfidEpcSession theSession)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // set current session
                    currentSession = (int)theSession;

                    session.RfidSetSession(theSession);
                }
            }
        }


        /// <summary>
        /// Changes to the oposite of the current session.
        /// </summary>
        public void ActionRfidSwitchSession()
        {
            lock (presentationSync)
            {
                // switch between Session 2 and Session 3
                if (changeSession)
                {
                    // A current session that is neither Session2 nor Session3 is left unchanged,
                    // but the flag is still cleared below.
                    if (currentSession == (int)RfidEpcSession.Session2)
                    {
                        // The lock is reentrant for the same thread, so calling
                        // ActionRfidSetSession while presentationSync is held does not block.
                        ActionRfidSetSession(RfidEpcSession.Session3);
                    }
                    else if (currentSession == (int)RfidEpcSession.Session3)
                    {
                        ActionRfidSetSession(RfidEpcSession.Session2);
                    }

                    changeSession = false;
                }
            }
        }


        public void ActionRfidSetTarget(RfidEpcTarget theTarget, bool toggle)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    session.RfidSetTarget(theTarget, toggle);
                }
            }
        }


        public void ActionRfidSetTimeout(int timeout)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // The value is only stored; it becomes the on-time argument of the next
                    // RfidReadEpcs or RfidReadData call (500 from the constructor).
                    rfidOnTime = timeout;
                }
            }
        }
    }
}
