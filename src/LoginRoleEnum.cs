/// <summary>
/// Login role; Agency is 0, so an unset field reads as Agency.
/// </summary>
public enum LoginRoleEnum
{
    Agency = 0,
    Factory = 1
}
