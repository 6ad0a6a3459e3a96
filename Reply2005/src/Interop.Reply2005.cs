namespace Reply2005
{
    internal sealed partial class IReplyXEvents_EventProvider : IReplyXEvents_Event, System.IDisposable
    {
        //IConnectionPointContainer object.
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        //list of event sink helpers.
        private System.Collections.ArrayList m_aEventSinkHelpers;

        //Connection point object.
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        //Init IConnectionPointContainer.
        private void Init()
        {
            // Runs only under the lock on the first add, or the first add after the last remove.
            // The interface GUID must match the event interface the component exposes, or
            // FindConnectionPoint fails.
            System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;

            //Get the GUID;
            System.Guid guidConnectionPoint = new System.Guid(new byte[] { 0x5b, 0x38, 0x01, 0xd8, 0xc8, 0xed, 0x97, 0x44, 0x86, 0x02, 0x2e, 0x94, 0x3c, 0xd8, 0x89, 0xda });
            
            //Find the connection point.
            m_ConnectionPointContainer.FindConnectionPoint(ref guidConnectionPoint, out connectionPoint);

            // Assigned only after the lookup returns. If FindConnectionPoint throws, the field
            // stays null and the next add retries Init.
            m_ConnectionPoint = connectionPoint;

            //Init the list.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Every add creates a separate COM connection with its own sink helper, so N handlers
        /// means N Advise calls. Adding the same handler twice gives two connections and two calls
        /// per event.
        /// </summary>
        public void add_OnKeypadDataReceived(IReplyXEvents_OnKeypadDataReceivedEventHandler handler)
        {
            IReplyXEvents_SinkHelper sinkHelper;
            int cookie;

            // The lock keeps Init, Advise and the list update together, so concurrent adds and
            // removes cannot see a connection point without a list.
            lock(this)
            {
                //Check to see if we have already created the connection point object.
                if(m_ConnectionPoint == null)
                    //Initialize the connection point object.
                    Init();

                //Call advise on the connection point.
                sinkHelper = new IReplyXEvents_SinkHelper();
                // Advise runs before anything is stored. If it throws, the list is unchanged and
                // no half-built helper remains. The cookie it returns is the only key Unadvise
                // accepts later.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                //Add this sink helper pair to the list
                sinkHelper.m_dwCookie = cookie;
                // Each helper carries exactly one delegate. The other event fields stay null, so
                // removes for other events skip this helper.
                sinkHelper.m_OnKeypadDataReceivedDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Returns early when nothing was ever added, or after the last remove released the
        /// connection point.
        /// </summary>
        public void remove_OnKeypadDataReceived(IReplyXEvents_OnKeypadDataReceivedEventHandler handler)
        {
            lock(this)
            {
                //Make sure that the list has been inited.
                if(m_aEventSinkHelpers == null)
                    return;

                //Loop through all the event pairs.
                int numElements = m_aEventSinkHelpers.Count;
                // The loop bound is the count taken before removal. It stays in range only because
                // the loop breaks right after RemoveAt.
                for(int i=0; i < numElements; i++)
                {
                    IReplyXEvents_SinkHelper sinkHelper = (IReplyXEvents_SinkHelper)m_aEventSinkHelpers[i];
                    // Delegate Equals compares target and method, so a new delegate built from the
                    // same method and object matches. If no helper matches, the call does nothing.
                    if ((sinkHelper.m_OnKeypadDataReceivedDelegate != null) && (sinkHelper.m_OnKeypadDataReceivedDelegate.Equals(handler)))
                    {
                        // The helper leaves the list before Unadvise. If Unadvise throws, the
                        // entry is already gone and its cookie is lost.
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        // numElements was read before RemoveAt, so 1 means the shared list is now
                        // empty for every event kind, not just this one. The connection point is
                        // released and both fields are nulled, so the next add of any event runs
                        // Init again and builds a new list.
                        if(numElements == 1)
                        {
                            //Release the connection point.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }//if(numElements == 1).
                        // Only the first matching helper is removed per call. A handler added
                        // twice needs two removes.
                        break;
                    }//if.
                }//for.
            }
        }

        /// <summary>
        /// Same pattern as add_OnKeypadDataReceived, with one new connection per handler.
        /// </summary>
        public void add_OnLowBatteryWarning(IReplyXEvents_OnLowBatteryWarningEventHandler handler)
        {
            IReplyXEvents_SinkHelper sinkHelper;
            int cookie;

            lock(this)
            {
                //Check to see if we have already created the connection point object.
                if(m_ConnectionPoint == null)
                    //Initialize the connection point object.
                    Init();

                //Call advise on the connection point.
                sinkHelper = new IReplyXEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                //Add this sink helper pair to the list
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnLowBatteryWarningDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same rules as remove_OnKeypadDataReceived. The last helper of any event kind releases
        /// the shared connection point.
        /// </summary>
        public void remove_OnLowBatteryWarning(IReplyXEvents_OnLowBatteryWarningEventHandler handler)
        {
            lock(this)
            {
                //Make sure that the list has been inited.
                if(m_aEventSinkHelpers == null)
                    return;

                //Loop through all the event pairs.
                int numElements = m_aEventSinkHelpers.Count;
                for(int i=0; i < numElements; i++)
                {
                    IReplyXEvents_SinkHelper sinkHelper = (IReplyXEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((sinkHelper.m_OnLowBatteryWarningDelegate != null) && (sinkHelper.m_OnLowBatteryWarningDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if(numElements == 1)
                        {
                            //Release the connection point.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }//if(numElements == 1).
                        break;
                    }//if.
                }//for.
            }
        }

        /// <summary>
        /// Same pattern as add_OnKeypadDataReceived, with one new connection per handler.
        /// </summary>
        public void add_OnKeypadNotification(IReplyXEvents_OnKeypadNotificationEventHandler handler)
        {
            IReplyXEvents_SinkHelper sinkHelper;
            int cookie;

            lock(this)
            {
                //Check to see if we have already created the connection point object.
                if(m_ConnectionPoint == null)
                    //Initialize the connection point object.
                    Init();

                //Call advise on the connection point.
                sinkHelper = new IReplyXEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                //Add this sink helper pair to the list
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnKeypadNotificationDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same rules as remove_OnKeypadDataReceived. The last helper of any event kind releases
        /// the shared connection point.
        /// </summary>
        public void remove_OnKeypadNotification(IReplyXEvents_OnKeypadNotificationEventHandler handler)
        {
            lock(this)
            {
                //Make sure that the list has been inited.
                if(m_aEventSinkHelpers == null)
                    return;

                //Loop through all the event pairs.
                int numElements = m_aEventSinkHelpers.Count;
                for(int i=0; i < numElements; i++)
                {
                    IReplyXEvents_SinkHelper sinkHelper = (IReplyXEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((sinkHelper.m_OnKeypadNotificationDelegate != null) && (sinkHelper.m_OnKeypadNotificationDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if(numElements == 1)
                        {
                            //Release the connection point.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }//if(numElements == 1).
                        break;
                    }//if.
                }//for.
            }
        }

        /// <summary>
        /// Same pattern as add_OnKeypadDataReceived, with one new connection per handler.
        /// </summary>
        public void add_OnDebug(IReplyXEvents_OnDebugEventHandler handler)
        {
            IReplyXEvents_SinkHelper sinkHelper;
            int cookie;

            lock(this)
            {
                //Check to see if we have already created the connection point object.
                if(m_ConnectionPoint == null)
                    //Initialize the connection point object.
                    Init();

                //Call advise on the connection point.
                sinkHelper = new IReplyXEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                //Add this sink helper pair to the list
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnDebugDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same rules as remove_OnKeypadDataReceived. The last helper of any event kind releases
        /// the shared connection point.
        /// </summary>
        public void remove_OnDebug(IReplyXEvents_OnDebugEventHandler handler)
        {
            lock(this)
            {
                //Make sure that the list has been inited.
                if(m_aEventSinkHelpers == null)
                    return;

                //Loop through all the event pairs.
                int numElements = m_aEventSinkHelpers.Count;
                for(int i=0; i < numElements; i++)
                {
                    IReplyXEvents_SinkHelper sinkHelper = (IReplyXEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((sinkHelper.m_OnDebugDelegate != null) && (sinkHelper.m_OnDebugDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if(numElements == 1)
                        {
                            //Release the connection point.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }//if(numElements == 1).
                        break;
                    }//if.
                }//for.
            }
        }

        /// <summary>
        /// Same pattern as add_OnKeypadDataReceived, with one new connection per handler.
        /// </summary>
        public void add_OnError(IReplyXEvents_OnErrorEventHandler handler)
        {
            IReplyXEvents_SinkHelper sinkHelper;
            int cookie;

            lock(this)
            {
                //Check to see if we have already created the connection point object.
                if(m_ConnectionPoint == null)
                    //Initialize the connection point object.
                    Init();

                //Call advise on the connection point.
                sinkHelper = new IReplyXEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                //Add this sink helper pair to the list
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnErrorDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same rules as remove_OnKeypadDataReceived. The last helper of any event kind releases
        /// the shared connection point.
        /// </summary>
        public void remove_OnError(IReplyXEvents_OnErrorEventHandler handler)
        {
            lock(this)
            {
                //Make sure that the list has been inited.
                if(m_aEventSinkHelpers == null)
                    return;

                //Loop through all the event pairs.
                int numElements = m_aEventSinkHelpers.Count;
                for(int i=0; i < numElements; i++)
                {
                    IReplyXEvents_SinkHelper sinkHelper = (IReplyXEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((sinkHelper.m_OnErrorDelegate != null) && (sinkHelper.m_OnErrorDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if(numElements == 1)
                        {
                            //Release the connection point.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }//if(numElements == 1).
                        break;
                    }//if.
                }//for.
            }
        }

        /// <summary>
        /// Same pattern as add_OnKeypadDataReceived, with one new connection per handler.
        /// </summary>
        public void add_OnSoftkeyDataReceived(IReplyXEvents_OnSoftkeyDataReceivedEventHandler handler)
        {
            IReplyXEvents_SinkHelper sinkHelper;
            int cookie;

            lock(this)
            {
                //Check to see if we have already created the connection point object.
                if(m_ConnectionPoint == null)
                    //Initialize the connection point object.
                    Init();

                //Call advise on the connection point.
                sinkHelper = new IReplyXEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                //Add this sink helper pair to the list
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnSoftkeyDataReceivedDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same rules as remove_OnKeypadDataReceived. The last helper of any event kind releases
        /// the shared connection point.
        /// </summary>
        public void remove_OnSoftkeyDataReceived(IReplyXEvents_OnSoftkeyDataReceivedEventHandler handler)
        {
            lock(this)
            {
                //Make sure that the list has been inited.
                if(m_aEventSinkHelpers == null)
                    return;

                //Loop through all the event pairs.
                int numElements = m_aEventSinkHelpers.Count;
                for(int i=0; i < numElements; i++)
                {
                    IReplyXEvents_SinkHelper sinkHelper = (IReplyXEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((sinkHelper.m_OnSoftkeyDataReceivedDelegate != null) && (sinkHelper.m_OnSoftkeyDataReceivedDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if(numElements == 1)
                        {
                            //Release the connection point.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }//if(numElements == 1).
                        break;
                    }//if.
                }//for.
            }
        }

        /// <summary>
        /// Same pattern as add_OnKeypadDataReceived, with one new connection per handler.
        /// </summary>
        public void add_OnKeypadTimestamp(IReplyXEvents_OnKeypadTimestampEventHandler handler)
        {
            IReplyXEvents_SinkHelper sinkHelper;
            int cookie;

            lock(this)
            {
                //Check to see if we have already created the connection point object.
                if(m_ConnectionPoint == null)
                    //Initialize the connection point object.
                    Init();

                //Call advise on the connection point.
                sinkHelper = new IReplyXEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                //Add this sink helper pair to the list
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnKeypadTimestampDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same rules as remove_OnKeypadDataReceived. The last helper of any event kind releases
        /// the shared connection point.
        /// </summary>
        public void remove_OnKeypadTimestamp(IReplyXEvents_OnKeypadTimestampEventHandler handler)
        {
            lock(this)
            {
                //Make sure that the list has been inited.
                if(m_aEventSinkHelpers == null)
                    return;

                //Loop through all the event pairs.
                int numElements = m_aEventSinkHelpers.Count;
                for(int i=0; i < numElements; i++)
                {
                    IReplyXEvents_SinkHelper sinkHelper = (IReplyXEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((sinkHelper.m_OnKeypadTimestampDelegate != null) && (sinkHelper.m_OnKeypadTimestampDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if(numElements == 1)
                        {
                            //Release the connection point.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }//if(numElements == 1).
                        break;
                    }//if.
                }//for.
            }
        }

        /// <summary>
        /// Same pattern as add_OnKeypadDataReceived, with one new connection per handler.
        /// </summary>
        public void add_OnKeypadSerialNumber(IReplyXEvents_OnKeypadSerialNumberEventHandler handler)
        {
            IReplyXEvents_SinkHelper sinkHelper;
            int cookie;

            lock(this)
            {
                //Check to see if we have already created the connection point object.
                if(m_ConnectionPoint == null)
                    //Initialize the connection point object.
                    Init();

                //Call advise on the connection point.
                sinkHelper = new IReplyXEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out cookie);

                //Add this sink helper pair to the list
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_OnKeypadSerialNumberDelegate = handler;

                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }

        /// <summary>
        /// Same rules as remove_OnKeypadDataReceived. The last helper of any event kind releases
        /// the shared connection point.
        /// </summary>
        public void remove_OnKeypadSerialNumber(IReplyXEvents_OnKeypadSerialNumberEventHandler handler)
        {
            lock(this)
            {
                //Make sure that the list has been inited.
                if(m_aEventSinkHelpers == null)
                    return;

                //Loop through all the event pairs.
                int numElements = m_aEventSinkHelpers.Count;
                for(int i=0; i < numElements; i++)
                {
                    IReplyXEvents_SinkHelper sinkHelper = (IReplyXEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((sinkHelper.m_OnKeypadSerialNumberDelegate != null) && (sinkHelper.m_OnKeypadSerialNumberDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if(numElements == 1)
                        {
                            //Release the connection point.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }//if(numElements == 1).
                        break;
                    }//if.
                }//for.
            }
        }

        /// <summary>
        /// Only casts the argument. An object that is not a connection point container throws
        /// InvalidCastException here, and no connection point is looked up until the first add.
        /// </summary>
        public IReplyXEvents_EventProvider(object connectionPointContainer)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)connectionPointContainer;
        }

        /// <summary>
        /// SuppressFinalize comes after the explicit cleanup call, so cleanup runs once and is not
        /// repeated by the finalizer.
        /// </summary>
        public void Dispose()
        {
            ReleaseConnections();
            System.GC.SuppressFinalize(this);
        }
    }
}
