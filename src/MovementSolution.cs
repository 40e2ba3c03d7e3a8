/// <summary>
/// How a spawned object moves: by itself (SpaceObjectMovement) or along a named path
/// (EnemyShipMovement).
/// </summary>
public enum MovementSolution {
	SelfHandled,
	GoKit,
	iTween
}
