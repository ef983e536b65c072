/*
 * Event arguments that carry whether an opcode was acknowledged, plus optional parameters.
 */
using System;

namespace DorbeRio.OpCodes
{
    public class OpCodeInvokerArgs:EventArgs
    {
        private bool _Acknowledged = false;
        public bool Acknowledged
        {
            get
            {
                return _Acknowledged;
            }
            set
            {
                _Acknowledged = value;
            }
        }
        public object[] Parameters { get; set; }
        public OpCodeInvokerArgs(bool Acknowledged)
        {
            this.Acknowledged = Acknowledged;
            Parameters = null;
        }
        /// <summary>
        /// Called with no extra arguments, this gives Parameters an empty array, while the other
        /// constructor leaves it null.
        /// </summary>
        public OpCodeInvokerArgs(bool Acknowledged, params object[] Parameters)
        {
            this.Acknowledged = Acknowledged;
            this.Parameters = Parameters;
        }
    }
}
