/*
 * Internal default-calibration mode contract; Populate methods take Index by ref, letting
 * implementations update the caller's position.
 */
namespace DorbeRio.OpCodes.Generic
{
    interface IDefaultCalibration
    {
        bool OutgoingSaveDefaultCalibrationMode { get; set; }

        void PopulateIncomingSaveDefaultCalibrationMode(ref int Index);

        void PopulateOutgoingSaveDefaultCalibrationMode(ref int Index);

        bool SaveDefaultCalibrationMode { get; set; }

        void SetSaveDefaultCalibrationMode(bool enabled);
    }
}
