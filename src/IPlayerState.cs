/*
 * The player's current hit points, for HUD pieces that react to low health.
 */
public interface IPlayerState {
	int getHp();
}
