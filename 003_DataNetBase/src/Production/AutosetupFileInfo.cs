/*
 * Pairs a setup file name with its op-code list; both are set in the constructor and only
 * subclasses can change them, while ID and ToString read through to the op-code list's ID.
 */
using System;
using DataNetBase.OpCodes;

namespace DataNetBase.Production
{
    [Serializable]
    public class AutosetupFileInfo
    {
        #region Constructors
        public AutosetupFileInfo(string fileName, GenericOpCodeList opCodes)
        {
            this.FileName = fileName;
            this.OpCodes = opCodes;
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            return this.OpCodes.ID.ToString();
        }
        #endregion Methods


        #region Properties
        public string FileName { get; protected set; }
        public GenericOpCodeList OpCodes { get; protected set; }
        public SetupFileID ID { get { return this.OpCodes.ID; } }
        #endregion
    }
}
