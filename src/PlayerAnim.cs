/*
 * Groups the animation clips for each player state so they can be set together in the Unity
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAnim
{
  public AnimationClip idle;
  public AnimationClip run;
  public AnimationClip jump;
  public AnimationClip flying;
  public AnimationClip bump;
  public AnimationClip bittenSnake;
  public AnimationClip gameOver;
  public AnimationClip gameClear;
  public AnimationClip inShop;
}
