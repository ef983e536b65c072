/*
 * Writes boomerang settings to the device, reusing GetBoomerang's header of opcode plus
 * action/method byte with Method fixed to Set. The payload depends on ActionType. Info carries the
 * ';'-separated details that GetBoomerang parses, and Bank0 and Bank1 carry consecutive 61-byte
 * slices of the contact bytes. No acknowledgement is parsed.
 */
using System;
using DorbeRio.Devices;
using DataNetBase.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class SetBoomerang : GetBoomerang
    {
        public SetBoomerang(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
            this.Method = MethodEnum.Set;
        }

        #region Send functions

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.SetBoomerang;
        }
        #endregion

        #region Ack functions
        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = null;
        }

        public override bool ParseAck(ref byte[] data)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Report functions

        protected override void PopulateReport()
        {
            if (!Valid) throw new Exception("Invalid BoomerangInfo");
            int Index = OpCodes.StartByte;
            PopulateReport(ref Index);
            this.deviceInfo.Log("SetBoomerang action: " + ActionType.ToString());
            switch ( ActionType )
            {
                case ActionTypeEnum.Bank0:
                case ActionTypeEnum.Bank1:
                    PopulateEmails(ref Index);
                    break;
                case ActionTypeEnum.Info:
                    PopulateDetails(ref Index);
                    break;
                default:
                    break;
            }            
        }

        /// <summary>
        /// Field order and markers match GetBoomerang.PopulateParsedDetails: comment;author;time
        /// zone;temperature;alarm flag. It uses 0x1A for no predefined time zone, 0x10 or 0x11 for
        /// Celsius or not, and ASCII '1' or '0' for alarm display.
        /// </summary>
        protected void PopulateDetails(ref int Index)
        {
            this.deviceInfo.Log("SetBoomerang Comment: " + Comment);
            // Strings are written at their full length, so a ';' inside Comment or Author would
            // split that field when it is read back.
            PopulateStringOut(ref Index, this.Comment, this.Comment.Length);
            OutReport[Index++] = 0x3B;//';'
            PopulateStringOut(ref Index, this.Author, this.Author.Length);
            OutReport[Index++] = 0x3B;//';'

            if (PredefinedTimeZone)
                OutReport[Index++] = this.UTC;
            else
                OutReport[Index++] = 0x1A;//empty

            OutReport[Index++] = 0x3B;//';'
            OutReport[Index++] = Convert.ToByte(this.ShowTemperatureInCelsius ? 0x10 : 0x11);

            OutReport[Index++] = 0x3B;//';'

            OutReport[Index++] = Convert.ToByte(this.DisplayAlarmLevels ? '1' : '0');
        }

        protected void PopulateEmails(ref int Index)
        {
            byte[] bytes = this.ContactsInBytes;

            if (this.ActionType == ActionTypeEnum.Bank0)
            {                
                // Bank0 takes bytes 0 to 60 and Bank1 bytes 61 to 121. With 100 contact bytes,
                // Bank0 sends 61 and Bank1 the remaining 39; with 61 or fewer, Bank1 sends
                // nothing.
                int bytesToCopy = Math.Min(bytes.Length, 61);
                Array.Copy(bytes, 0, OutReport, Index, bytesToCopy);
                Index += bytesToCopy;
            }
            else
                if (this.ActionType == ActionTypeEnum.Bank1)
                {
                    int bytesToCopy = Math.Min(bytes.Length - 61, 61);
                    if (bytesToCopy > 0)
                        Array.Copy(bytes, 61, OutReport, Index, bytesToCopy);
                }
        }        
        #endregion

    }
}
