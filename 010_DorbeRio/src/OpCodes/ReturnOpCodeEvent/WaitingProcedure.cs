/*
 * Runs an operation and blocks until its opcode raises OnOpCodeReturnEvent or a timeout passes.
 * Wait subscribes the handler, invokes Method with Parameters, waits on the ManualResetEvent and
 * unsubscribes in a finally block. The handler stores the reported result and then signals the
 * event. syncRoot allows only one Wait per instance at a time.
 */
using System;
using System.Threading;
using DorbeRio.Definitions.General;

namespace DorbeRio.OpCodes.ReturnOpCodeEvent
{
    public class WaitingProcedure
    {
        private const int DEFAULT_MILLISECONDS_TIMEOUT = 5000;
        private object syncRoot = new object();
        protected ManualResetEvent opCodeReturnsMRE = new ManualResetEvent(false);
        private readonly OnOperationCompletedDelegate opCodeReturnHandler;

        public Delegate Method { get; protected set; }
		public ISubscribableOpCode OpCode { get; protected set; }
        protected object[] Parameters { get; set; }
        protected ResultEnum Result { get; set; }

        public WaitingProcedure(ISubscribableOpCode subscribableOpCode, Delegate method)
			: this(subscribableOpCode, method, null)
		{ }

        /// <summary>
        /// Parameters are passed to DynamicInvoke as given; the short constructor passes null.
        /// </summary>
        public WaitingProcedure(ISubscribableOpCode subscribableOpCode, Delegate method, params Object[] parameters)
        {
			OpCode = subscribableOpCode;
            Parameters = parameters;
            opCodeReturnHandler = new OnOperationCompletedDelegate(OpCode_OnOpCodeReturnsEvent);
            Method = method;
        }

        public ResultEnum Wait()
        {
           // The default timeout is 5000 ms.
           return Wait(DEFAULT_MILLISECONDS_TIMEOUT); 
        }

        public ResultEnum Wait(int millisecondsTimeout)
        {
            lock (syncRoot)
            {
                // Reset runs before subscribing, so a signal or result left from an earlier call
                // cannot end this wait.
                Reset();
                OpCode.OnOpCodeReturnEvent += opCodeReturnHandler;
                try
                {
                    try
                    {
                        // An exception from Method is swallowed and Wait returns whatever Result
                        // holds. A timeout returns TIMED_OUT, and a signal returns the event's
                        // result.
                        Method.DynamicInvoke(Parameters);
                        if (!opCodeReturnsMRE.WaitOne(millisecondsTimeout))
                            Result = ResultEnum.TIMED_OUT;
                    }
                    catch { }
                }
                finally
                {
                    OpCode.OnOpCodeReturnEvent -= opCodeReturnHandler;
                }
                return Result;
            }
        }

        public void Reset()
        {
            opCodeReturnsMRE.Reset();
            // NONE stays the result if Method throws before any event arrives.
            Result = ResultEnum.NONE;
        }

        private void OpCode_OnOpCodeReturnsEvent(object sender, OpCodeReturnEventArgs e)
        {
            // Result is written before the event is set, so the waiter reads the reported result.
            Result = e.Result;
            opCodeReturnsMRE.Set();
        }
    }
}
