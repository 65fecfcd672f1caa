/*
 * Enumerations for enforcement outcome, parking permit kind and validation status;
 * ValidationStatus is stored in a byte.
 */
namespace Lantedor.Mobile.AlprImageManager.Data.API;

public enum EnforcementStatus
{
    None = 0, Accepted = 1, Rejected = 2, CannotValidate = 3
};

public enum ParkingPermitType
{
    Permit = 0,
    Restriction = 1
};

public enum ValidationStatus : byte
{
    ValidPermit = 0, NoPermit = 1, NoValidation = 2
};
