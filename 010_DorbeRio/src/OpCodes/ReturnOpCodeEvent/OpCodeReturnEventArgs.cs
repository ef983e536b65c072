/*
 * Carries the ResultEnum that an opcode reports when it completes, which WaitingProcedure copies
 * into its own Result.
 */
using System;
using DorbeRio.Definitions.General;

namespace DorbeRio.OpCodes.ReturnOpCodeEvent
{
    public class OpCodeReturnEventArgs : EventArgs
    {
        public ResultEnum Result { get; protected set; }

        public OpCodeReturnEventArgs(ResultEnum result) 
        {
            this.Result = result;
        }
    }
}
