/*
 * Reads the boomerang settings from the device as a sequence of replies. An Info reply carries
 * comment, author, time zone, temperature unit and alarm-display options, and then Bank0 and Bank1
 * replies carry the contact list. Each reply's action type is checked against the previous one,
 * and a reply out of order is logged and followed by a call to deviceInfo.GetBoomerangInfo. The
 * outgoing request is the send opcode plus one byte packing action type and method.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DorbeRio.Devices;
using AuxiliaryLibrary.Tools;
using DataNetBase.Defintions;
using System.Net.Mail;
using DataNetBase.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class GetBoomerang : DorbeRio.OpCodes.Generic.Boomerang
    {
        public GetBoomerang(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
            this.Method = MethodEnum.Get;
        }

        /// <summary>
        /// Holds the action type of the previous reply, whether it was accepted or rejected;
        /// IsCompatible updates it on every call.
        /// </summary>
        private ActionTypeEnum lastActionType
        {
            get;
            set;
        }
        #region Send functions

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.GetBoomerang;
        }
        #endregion

        #region Ack functions                              
        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.GetBoomerang;
        }

        public override bool ParseAck(ref byte[] data)
        {
            // Finished is cleared first, so it is true only right after a Bank1 reply completes
            // the sequence.
            this.Finished = false;
            bool ret = base.ParseAck(ref data);
            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
            {
                ActionTypeEnum type = GetActionType(ref Index);
                if (!IsCompatible(type))
                {
                    this.deviceInfo.Log(" >> Boomerang sequence broken!!");                    
                    deviceInfo.GetBoomerangInfo();
                }
                else
                {
                    switch (type)
                    {
                        case ActionTypeEnum.Bank0:
                            this.ContactsStr = string.Empty;
                            ParseContacts(ref Index);
                            this.deviceInfo.Log(" >> Boomerang: received bank0. ContactsStr = " + this.ContactsStr);
                            break;
                        case ActionTypeEnum.Bank1:
                            ParseContacts(ref Index);
                            PopulateContacts(ref Index);
                            this.deviceInfo.Log(" >> Boomerang: received bank1. ContactsStr = " + this.ContactsStr);
                            this.Finished = true;
                            break;
                        case ActionTypeEnum.Info:
                            PopulateParsedDetails(ref Index);
                            break;
                        default:
                            break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Enforces the order Info, Bank0, Bank1: Bank0 needs a preceding Info and Bank1 a
        /// preceding Bank0, while any other type passes. The finally block records the type even
        /// when the check fails. After a broken sequence, a new Bank0 is accepted only once an Info
        /// has arrived again.
        /// </summary>
        private bool IsCompatible(ActionTypeEnum actionType)
        {
            try
            {
                switch (actionType)
                {
                    case ActionTypeEnum.Bank0:
                        return this.lastActionType == ActionTypeEnum.Info;
                    case ActionTypeEnum.Bank1:
                        return this.lastActionType == ActionTypeEnum.Bank0;
                    default:
                        return true;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                this.lastActionType = actionType;
            }
        }

        protected ActionTypeEnum GetActionType(ref int Index)
        {
            // The action type sits in the high nibble of the byte, so 0x21 yields type 2.
            return (ActionTypeEnum)(InReport[Index++] >> 4);
        }
       
        #endregion

        #region Report functions

        protected override void PopulateReport()
        {
            int Index = OpCodes.StartByte;
            PopulateReport(ref Index);            
        }

        protected void PopulateReport(ref int index)
        {
            base.PopulateReport();
            PopulateOpCodeSend(ref index);
            PopulateMethodAndActionCode(ref index);
        }

        protected void PopulateParsedDetails(ref int index)
        {
            try
            {
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                string details = string.Empty;
                // The string runs up to the report's second-last byte. It holds five ';'-separated
                // fields: comment, author, time zone byte, temperature byte and alarm-display
                // byte.
                PopulateStringIn(ref index, InReportSize - index - 1, ref details);
                string[] parts = details.Split(';');
                Comment = parts[0];
                Author = parts[1];

                byte timeZone = encoding.GetBytes(parts[2])[0];
                // 0x1A marks the time zone as empty, which is the byte SetBoomerang writes when no
                // predefined zone is set; any other byte is taken as UTC.
                if (PredefinedTimeZone = (timeZone != 0x1A))
                    UTC = timeZone;

                byte temperature = encoding.GetBytes(parts[3])[0];
                // 0x10 means Celsius; anything else, such as the 0x11 that SetBoomerang writes,
                // means not Celsius.
                ShowTemperatureInCelsius = (temperature == 0x10);

                DisplayAlarmLevels = (encoding.GetBytes(parts[4])[0] == 0x31);
            }
            catch
            {
                // A string with fewer than five fields ends up here after throwing. Fields
                // assigned before the failing one keep their new values.
                deviceInfo.Log("GetBoomerang Error");
            }
        }

        protected virtual void PopulateMethodAndActionCode(ref int Index)
        {
            this.deviceInfo.Log(" >> BOOMERANG: Sending boomerang with actiontype = " + ActionType.ToString());
            // Packs the action type into the high nibble and the method into the low nibble; an
            // action value of 2 with a method value of 1 gives 0x21.
            OutReport[Index++] = (byte)(((byte)ActionType << 4) | (byte)Method);
        }

        protected void ParseContacts(ref int Index)
        {   
            string contactsPortion = string.Empty;
            // Reads up to the report's second-last byte and appends the result, so the Bank0 and
            // Bank1 portions join into one string.
            PopulateStringIn(ref Index, (InReportSize - Index - 1), ref contactsPortion);
            ContactsStr += contactsPortion;
        }

        protected void PopulateContacts(ref int Index)
        {            
            string[] separators = { ASCIIEncoding.ASCII.GetString(new byte[] { 0xff }) };
            // Splits on the string that ASCII decoding yields for byte 0xFF and drops empty
            // entries. The pieces are added to Emails without clearing it first.
            this.Emails.AddRange(ContactsStr.Split(separators, StringSplitOptions.RemoveEmptyEntries));            
        }
        #endregion

        public override GenericOpCodeEnum GetOpCode(byte[] data)
        {
            // The method lives in the low nibble of the third byte; any method other than Get maps
            // to SetBoomerang.
            MethodEnum method = (MethodEnum)(data[2] & 0x0F);

            if (method == MethodEnum.Get)
                return GenericOpCodeEnum.GetBoomerang;
            else
                return GenericOpCodeEnum.SetBoomerang;
        }
    }
}
