/*
 * Names the fixed choices for view mode, form mode, privilege level and the advanced open filter.
 */
namespace DataNetR3
{
    public enum SensorViewModeEnum { FullMode, SlimMode }

    public enum FormModeEnum { Email, SMS, Contacts, EMail = Email }

    public enum PrivilegesLevelEnum { Administrator }

    public enum AdvancedOpenFilterTypeEnum { }
}
