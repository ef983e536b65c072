namespace CFR
{
    /// <summary>
    /// An alarm of the audit trail that still waits for its reason.
    /// </summary>
    internal class AlarmEventInformation
    {
        internal int ID;
        internal uint SerialNumber;
        internal string Description;

        internal AlarmEventInformation(int ID, uint SerialNumber, string Description)
        {
            this.ID = ID;
            this.SerialNumber = SerialNumber;
            this.Description = Description;
        }

        public override string ToString()
        {
            return Description;
        }
    }
}
