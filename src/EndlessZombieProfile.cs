/// <summary>
/// Strength of the endless mode's zombies for the current wave. One instance is shared by the
/// wave manager, its generators and the zombies they spawn, and the manager rewrites it each wave.
/// </summary>
public class EndlessZombieProfile {
	public float hp_rate;
	public float attack_Rate;
}
