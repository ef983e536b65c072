/*
 * Turns the activation state of a SoftwareSpace.Software object into a yes/no answer, and shows
 * the registration dialog when the state asks for one.
 */
using System.Windows.Forms;

namespace DataNetBase
{
    public static class Validation
    {
        #region Реализации проверки лицензирования

        /// <summary>
        /// Проверка лицензирования. Активация лицензии.
        /// </summary>
        internal static bool CheckRegistration(SoftwareSpace.Software SoftwareInfo)
        {
            switch (SoftwareInfo.ActivationState)
            {
                // Unknown is treated like Valid, so it returns true without a prompt.
                case SoftwareSpace.Software.ValidationResult.Unknown:
                case SoftwareSpace.Software.ValidationResult.Valid: return true;
                // For Welcome, DemoFinished and Invalid, the result is whatever the registration
                // dialog returns.
                case SoftwareSpace.Software.ValidationResult.Welcome: return SoftwareInfo.OpenRegistrationDialog();
                case SoftwareSpace.Software.ValidationResult.RunDemo: return true;
                case SoftwareSpace.Software.ValidationResult.DemoFinished:
                case SoftwareSpace.Software.ValidationResult.Invalid: return SoftwareInfo.OpenRegistrationDialog();
                default:
                    // Any state not listed above throws, so a new ValidationResult member needs
                    // its own case here.
                    throw new System.Exception($"Enumeration member is not supported [ {SoftwareInfo.ActivationState.ToString()} ]");
            }
        }
        #endregion
    }
}
