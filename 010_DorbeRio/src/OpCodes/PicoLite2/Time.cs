/*
 * PicoLite2 time type. It adds a Now factory that uses the host's local clock, and a Clone that
 * keeps the PicoLite2 type by copying through the base constructor.
 */
using System;

namespace DorbeRio.OpCodes.PicoLite2
{
    using Generic;

    [Serializable]
    public class Time : PicoLite.Time
    {
        public static Time Now
        {
            get
            {
                return new Time(DateTime.Now);
            }
        }

        #region "Constructors"
        public Time()
            : base()
        { }

        public Time(DorbeRio.OpCodes.Time TimeObject)
            : base(TimeObject)
        { }

        public Time(DateTime TimeObject)
            : base(TimeObject)
        { }
        #endregion

        public override object Clone()
        {
            return new Time(this);
        }
    }
}
