using UnityEngine;

public class LevelController : MonoBehaviour {
	/// <summary>
	/// Index of the selected level in GameController.Levels; GameController reads it and advances
	/// it on a clear.
	/// </summary>
	public static int levelSelected;
}
