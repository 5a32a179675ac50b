/// <summary>
/// Integer constants naming the stages of a play session, from NONE (0) to END (7).
/// </summary>
public class PlayState {
	public const int NONE = 0;
    public const int INTRO_FLY = 1;
    public const int INTRO_COUNTDOWN = 2;
    public const int PLAYING = 3;
    public const int PAUSE = 4;
    public const int ENDING_ANIM = 5;
    public const int GAMEOVER = 6;
    public const int END = 7;
}
