/*
 * Serializable holder grouping a snake's idle, walk and run clips.
 */
using UnityEngine;

[System.Serializable]
public class SnakeAnim {
	public AnimationClip idle;
	public AnimationClip walk;
	public AnimationClip run;
}
