/*
 * Pairs a communication status with an optional received SysEx reply. Building it from a message
 * marks it Rxed, while building it from a status leaves Response null.
 */
using Multimedia.Midi;


namespace P3Tools.Misc {
    //
    // A simple structure used in keeping track of the current P3 communications system state.
    //

    public class TxRxState {

         public enum TxRxStatus {
            Invalid = -1,
            AllOK,
            Waiting,
            Rxed,
            Ack,
            Nak,
            NoDataToTx,
            Timeout,
            Failed,
            Cancelled
        };

        private TxRxStatus m_Status = TxRxStatus.Invalid;
        private SysExMessage m_SysEx = null;


        public TxRxState (SysExMessage p_SysExResponse)
        {
            m_Status = TxRxStatus.Rxed;
            m_SysEx = p_SysExResponse;
        }

        public TxRxState (TxRxStatus p_Status)
        {
            m_Status = p_Status;
        }

        public TxRxStatus Status
        {
            get { return m_Status; }
            // Status can be changed later, but Response stays as the constructor set it.
            set { m_Status = value; }
        }


        public SysExMessage Response
        {
            get { return m_SysEx; }
        }
    }
}
