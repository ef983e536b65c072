/*
 * Abstract serializable base for op-code lists, carrying a SetupFileID that only derived classes
 * can set.
 */
using System;

using System.Windows.Forms;

using DataNetBase.Production;

namespace DataNetBase.OpCodes
{
    [Serializable]
    public abstract class GenericOpCodeList
    {
        #region Methods
        protected GenericOpCodeList() : base() { }
        #endregion

        #region Properties

        public SetupFileID ID { get; protected set; }

        #endregion
    }
}
