/// <summary>
/// One team's row of the leaderboard.
/// </summary>
public class MLeaderBoardWCJ {
	public User.Teams Team { get; set; }
	public int Score { get; set; }
}
