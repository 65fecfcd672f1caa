/*
 * Actions on a procedure step, including system-issued Complete and Previous variants.
 */
namespace Lantedor.Mobile.MissionControl.Enums
{
    public enum ProcedureStepActionType
    {
        Complete,
        Skip,
        Reset,
        Previous,
        Resume,
        SystemComplete,
        SystemPrevious,
    }
}
