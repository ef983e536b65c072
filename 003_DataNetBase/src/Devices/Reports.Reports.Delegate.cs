using System;
using DataNetBase.Report;

namespace DataNetBase.Devices
{
    /// <summary>
    /// Delegate that represents SendReportByEmail method.
    /// </summary>
    /// <returns></returns>
    internal delegate bool SendReportByEmailDelegate(BaseReportProfileInformation ReportProfileInfo, GenericLogger DeviceInfo, out string ErrorSuccess);
}
