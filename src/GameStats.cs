using UnityEngine;

/**
 * Class holds the current state of the game
 */
public class GameStats 
{
	#region MEMBERS
	public GameState gameState;			// the global game state: Idle, Playing, e.t.c
  /// <summary>
  /// Lets the game return to the previous state when leaving the current one.
  /// </summary>
  public GameState prevState;			// previous global game state, used for escaping from current state into previous state
  public int score;					        // player's current score
  /// <summary>
  /// Starts at 0 until the first tile is counted.
  /// </summary>
  public int highestTileValue;      // the current highest tile on the user's grid
  #endregion

  #region CONSTRUCTORS
  /**
	 * Initializes the game stats with default
	 * values
	 */
  public GameStats () 
	{
		gameState = GameState.Idle;
		prevState = GameState.Idle;
		score = 0;
		highestTileValue = 0;
	}
  #endregion
}
