/*
 * Treats Ended, Rejected and Error as completed call states; every other state counts as still in
 * progress.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;

namespace Lantedor.Mobile.Sipelia.Extensions;
public static class CallStateExtension
{
    public static bool IsCompleted(this CallState state) => state switch
    {
        CallState.Ended or CallState.Rejected or CallState.Error => true,
        _ => false
    };
}
