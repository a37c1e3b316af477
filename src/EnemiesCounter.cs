using UnityEngine;

/// <summary>
/// Marks a live enemy: GameController.Update counts the active ones as the enemies left.
/// </summary>
public class EnemiesCounter : MonoBehaviour {
}
