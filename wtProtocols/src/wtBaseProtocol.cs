/*
 * Generic driver base whose virtual calls all fail by default: Connect and Disconnect set an error
 * text and return false, and the other calls just return false. Connection state lives in
 * _bIsConnected, which Online reports and DoOnConnected hands to subscribers, so a driver sets it
 * before raising the event.
 */
using System.Collections.Generic;


namespace wtProtocols
{
    // Needs to have template class: V, H : derived from wtProtocols.wtBaseVarInfo and wtProtocols.wtBaseVarValue
    public class wtBaseProtocol<V, H> where V : wtBaseVarInfo where H : wtBaseVarValue
    {
        /// <summary>
        /// The base never sets this to true, so Online stays false until an override changes it.
        /// </summary>
        protected bool _bIsConnected = false;
        public virtual bool Online { get { return (_bIsConnected); } }

        #region Events

        public event Connected OnConnected;
        public delegate void Connected(bool bIsConnected);
        /// <summary>
        /// Sends the current _bIsConnected value and does nothing when no handler is attached.
        /// </summary>
        public void DoOnConnected()
        {
            if (OnConnected != null)
                OnConnected(_bIsConnected);
        }

        public event Reconnect OnReconnect;
        public delegate void Reconnect();
        public void DoOnReconnect()
        {
            if (OnReconnect != null)
                OnReconnect();
        }

        public delegate void ReadVar<T2>(List<T2> sIDVar);

        public delegate void UpdatedVar<T2>(List<T2> sIDVar);

        public delegate void TimeOutError<T>(T info);

        public delegate void ModBusError<T>(T info);

        #endregion

        #region Virtual Functions

        public virtual bool Connect(ref string sErrorMSG)
        {
            sErrorMSG = "ERROR: function wasn't implemented!";
            return false;
        }

        public virtual bool Disconnect(ref string sErrorMSG)
        {
            sErrorMSG = "ERROR: function wasn't implemented!";
            return false;
        }

        /// <summary>
        /// Unlike Connect, this leaves sErrorMSG as the caller passed it.
        /// </summary>
        public virtual bool StartHandlingJob(bool bTurnOn, bool bReadingAsync, ref string sErrorMSG)
        {
            return false;
        }

        /// <summary>
        /// Process One Job
        /// </summary>
        public virtual bool SynchReadingJob(ref string sErrorMSG)
        {
            return false;
        }

        /// <summary>
        /// value is by ref so an override can hand back a different H instance; the base leaves it
        /// unchanged.
        /// </summary>
        public virtual bool GetVar(V var, ref H value, ref string sErrorMSG)
        {
            return false;
        }

        public virtual bool SetVar(V var, H value, ref string sErrorMSG)
        {
            return false;
        }

        public virtual bool SetVars(List<H> value, ref string sErrorMSG)
        {
            return false;
        }

        #endregion
    }
}
