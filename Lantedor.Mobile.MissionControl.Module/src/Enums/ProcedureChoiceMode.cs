/*
 * Ways a procedure step can be answered; values are zero-based ordinals.
 */
namespace Lantedor.Mobile.MissionControl.Enums
{
    public enum ProcedureChoiceMode
    {
        DoneAlone,
        YesNo,
        DoneList,
    }
}
