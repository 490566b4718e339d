/*
 * Keeps the name of the current timed event, so ActionLogEndCurrentTimedEvent can end it without
 * the caller repeating the name.
 */
namespace Obrovan.HandheldApi
{
    partial class Presentation
    {
        public void ActionLogError(string errorName)
        {
            lock (presentationSync)
            {
            }
        }


        public void ActionLogEvent(string eventName)
        {
            lock (presentationSync)
            {
            }
        }


        public void ActionLogTimedEvent(string eventName)
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    // A second call replaces the stored name, so only the latest timed event is
                    // ended.
                    this.currentTimedEvent = eventName;
                }
            }
        }


        public void ActionLogEndTimedEvent(string eventName)
        {
            lock (presentationSync)
            {
            }
        }


        public void ActionLogEndCurrentTimedEvent()
        {
            lock (presentationSync)
            {
                if (disposed == false)
                {
                    if (this.currentTimedEvent != null)
                    {
                        this.ActionLogEndTimedEvent(this.currentTimedEvent);
                        // The name is cleared after ending, so a repeat call does nothing;
                        // ActionLogEndTimedEvent takes the lock again, which the reentrant lock
                        // allows.
                        this.currentTimedEvent = null;
                    }
                }
            }
        }
    }
}
