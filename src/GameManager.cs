/*
 * Shared game state: static mode and level, plus per-stage flags on the instance, which Awake
 * publishes as me.
 */
using UnityEngine;

public enum GameState
{
    Intro,
    Play
}

public enum GameMode
{
    SINGLE,
    MULTI1vs1
}

public class GameManager : MonoBehaviour
{
    public static GameManager me;
    public static GameMode GM;
    public static int nLevel;
    public GameState GS;
    public bool PlayerAndMeleeAttackerMoveOff;
    public bool PowerFull;

    void Awake()
    {
        me = this;
    }
}
