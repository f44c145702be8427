/// <summary>
/// Which fire control the HUD shows for a weapon; WeaponFireJoystickSwitch turns on the object at
/// this index.
/// </summary>
public enum WeaponFireJoystickType
{
    Joystick,
    Button
}
