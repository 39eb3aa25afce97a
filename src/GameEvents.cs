/*
 * Static event hub for game, level, car and camera signals. One side subscribes to a static event
 * or Action, and the other side calls the matching Send method to notify every current subscriber.
 * The hub uses no instance state, so attaching it to a GameObject changes nothing. Because the
 * delegates are static, subscribers stay registered across scene loads until they remove
 * themselves.
 */
using System;
using UnityEngine;

public class GameEvents : MonoBehaviour
{
    public delegate void BasicDelegate();
    /// <summary>
    /// Declared with event, so outside code can only add or remove handlers. Raising it must go
    /// through SendLevelComplete.
    /// </summary>
    public static event BasicDelegate LevelComplete;

    public delegate void IntDelegate(int integer);
    public static event BasicDelegate GameOver;
    public static event BasicDelegate RestartGame;
    public static event BasicDelegate GameStarted;

    /// <summary>
    /// These are plain public Action fields, unlike the events above. Any code can invoke them
    /// directly or replace every subscriber by assigning with =, so listeners should use += and -=.
    /// </summary>
    public static Action<int, Car > CarScored;
    public static Action PlayerCrashed;
    public static Action Explode;


    public static Action DifficultyIncreased;
    public static Action CarGenerated;
    public static Action AllCarsGenerated;
    public static Action<Level> LevelLoaded;

	/// <summary>
	/// The Transform itself is passed, so receivers read its live values rather than a copy taken
	/// when the event was sent.
	/// </summary>
	public static Action<Transform> NewCameraPosition;
	public static Action CarCrashed;

    public static Action CarUpgraded;

    public static Action CarReadyTolaunch;

    public static Action CarLaunched;
    public static Action PlayerCarStationary;




    public static void SendLevelComplete()
    {
        // The null check makes sending with no subscribers do nothing. Every Send method in this
        // class follows the same pattern.
        if (LevelComplete != null)
            LevelComplete();
    }    public static void SendGameOver()
    {
        if (GameOver != null)
            GameOver();
    }
    public static void SendRestartGame()
    {
        if (RestartGame != null)
            RestartGame();
    }
    public static void SendGameStarted()
    {
        if (GameStarted != null)
            GameStarted();
    }

    public static void SendCarScoreEvent(int score, Car car)
    {
        if (CarScored != null)
            CarScored(score, car);
    }

    public static void SendPlayerCrashedEvent()
    {
        if (PlayerCrashed != null)
            PlayerCrashed();
    }

    public static void SendExplodeEvent()
    {
        if (Explode != null)
            Explode();
    }

    public static void SendDifficultyIncreasedEvent()
    {
        if (DifficultyIncreased != null)
            DifficultyIncreased();
    }

    public static void SendCarGeneratedEvent()
    {
        if (CarGenerated != null)
            CarGenerated();
    }
    public static void SendAllCarsGeneratedEvent()
    {
        if (AllCarsGenerated != null)
            AllCarsGenerated();
    }

    public static void SendEventLevelLoaded(Level level)
    {
        if (LevelLoaded != null)
            LevelLoaded(level);
    }
	
	public static void SendEventNewCameraPosition(Transform transform)
	{
		if (NewCameraPosition != null)
			NewCameraPosition(transform);
	}
	
	public static void SendEventCarCrashed()
	{
		if (CarCrashed != null)
			CarCrashed();
	}	public static void SendEventCarUpgraded()
	{
		if (CarUpgraded != null)
			CarUpgraded();
	}
    public static void SendCarReadyTolaunch()
    {
        if (CarReadyTolaunch != null)
            CarReadyTolaunch();
    }
    public static void SendCarLaunched()
    {
        if (CarLaunched != null)
            CarLaunched();
    }
    public static void SendPlayerCarStationary()
    {
        if (PlayerCarStationary != null)
            PlayerCarStationary();
    }
}
