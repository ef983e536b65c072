/*
 * Abstract base for download requests. It tracks the current command, the packet count and message
 * type, and the start time and address range. Subclasses build the report through
 * PopulateMessageType and PopulateDownloadInfo, and run the sequence through Anew, Next and
 * Cancel. The Command setter enforces the ordering rules between these commands.
 */
using System;
using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable()]
    public abstract class Download : OpCode
    {
        #region Enums

        public enum MessageTypeEnum : int
        {
            /// <summary>
            /// NoMoreData shares the value 0 with NumberOfPackets, so the two cannot be told apart
            /// after a cast.
            /// </summary>
            NumberOfPackets = 0,
            MemoryFull = 1,
            EndOfPackets = 15,
            EndOfCycleReached = 16,
            NoMoreData = NumberOfPackets,
            Empty = 2
        }

        /// <summary>
        /// First and Anew share the value 1, and _Command starts as Next because Next is the zero
        /// value.
        /// </summary>
        public enum DownloadCommandEnum : byte
        {
            Next = 0,
            Anew = 1,
            First = Anew,
            Cancel = 2,
            GetDownloadInfo = 3,
        }

        #endregion

        #region Protected members

        private DownloadCommandEnum _Command;
        private uint _NumberOfPackets=0;
        private MessageTypeEnum _MessageType = MessageTypeEnum.NumberOfPackets;
        private Time _StartTimeDate;
        #endregion

        #region Public members

        public string Name { get; set; }

        public Time StartTimeDate
        {
            get { return _StartTimeDate; }
            set { _StartTimeDate = value; }
        }

        /// <summary>
        /// Only subclasses can set the address range.
        /// </summary>
        public ushort StartAddress { get; protected set; }
        public ushort AbsEndAddress { get; protected set; }
        public ushort EndAddress { get; protected set; }

        public MessageTypeEnum MessageType
        {
            get { return _MessageType; }
            set { _MessageType = value; }
        }

        public uint NumberOfPackets 
        { 
            get
            {
                return _NumberOfPackets;
            }
            set
            {
                _NumberOfPackets = value;
            }
        }
        public  DownloadCommandEnum Command
        {
            get { return _Command; }
            // A Cancel stays in force until a command other than Next arrives. For example, Cancel
            // followed by Next leaves Cancel, while Cancel followed by Anew switches to Anew and
            // sets NumberOfPackets to zero.
            set
            {
                // After a cancel, a next command is ignored
                if((_Command == DownloadCommandEnum.Cancel) && (value == DownloadCommandEnum.Next))
                {
                    return;
                }

                _Command = value;

                // If we got a command anew we assume there are no packets
                if (value == DownloadCommandEnum.Anew)
                    NumberOfPackets = 0;
                
            }
        }
        #endregion

        #region Overriden public properties
        public GenericOpCodeEnum GenericCommand
        {
            // Anew and GetDownloadInfo both map to the generic Download opcode; only Cancel and
            // Next have opcodes of their own.
            get 
            {
                switch (Command)
                {
                    case DownloadCommandEnum.Cancel:
                        return GenericOpCodeEnum.DownloadCancel;

                    case DownloadCommandEnum.Next:
                        return GenericOpCodeEnum.DownloadNext;

                    default:
                        return GenericOpCodeEnum.Download;
                }
            }
        }
        #endregion

        #region Constructors

        public Download(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
        }

        #endregion

        #region Virtual Funcitons

        /// <summary>
        /// A subclass that supports download info must override this method, because the base
        /// version throws NotSupportedException.
        /// </summary>
        public virtual void GetDownloadInfo()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Generic Functions

        /// <summary>
        /// Populate the message type according to device class.
        /// Each device class implements it's own PopulateMessageType function
        /// </summary>
        protected abstract void PopulateMessageType(ref int Index);
 

        /// <summary>
        /// Populate the the download info
        /// </summary>
        protected abstract void PopulateDownloadInfo(ref int Index);
       
        #endregion

        #region Abstract Functions

        /// <summary>
        /// Each device class implements these; the Command setter's rules apply to whatever command
        /// they assign.
        /// </summary>
        public abstract void Anew();
        public abstract void Next();
        public abstract void Cancel();

        #endregion
    }
}
