/// <summary>
/// States of the gun state machine (see WeaponUtils.GetDefaultStateTransitions). The weapon
/// scripts name the same states in more than one way, so the later names are aliases: the
/// trigger of a rifle held down is SHOOTING and AIMING, a shot being fired is Shooting.
/// </summary>
public enum WeaponState
{
	Ready,
	Shooting,
	PressTrigger,
	ReloadStarting,
	Reloading,
	ReloadSpining,
	ReloadEnding,
	KILLED,
	ReadyNormal = Ready,
	READY = Ready,
	NORMAL = Ready,
	ReleaseTrigger = Shooting,
	FIRING = Shooting,
	SHOOTING = PressTrigger,
	AIMING = PressTrigger,
	RELOAD_BEGIN = ReloadStarting,
	RELOADING = Reloading,
	RELOAD_END = ReloadEnding
}
