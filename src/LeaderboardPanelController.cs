using UnityEngine;

/// <summary>
/// The leaderboard panel beside the pilot profile.
/// </summary>
public class LeaderboardPanelController : MonoBehaviour {
}
