using UnityEngine;

/// <summary>
/// Asks the map camera to pan to a position. The move takes overrideMoveSpeed seconds; a zoom of
/// -1 returns the camera to its normal zoom.
/// </summary>
public class CameraMoveToMessage : EventManagerEvent {
	public Vector3 position;
	public float overrideMoveSpeed;
	public float overrideMoveZoom;

	public CameraMoveToMessage(Vector3 position, float overrideMoveSpeed, float overrideMoveZoom = -1f) {
		this.position = position;
		this.overrideMoveSpeed = overrideMoveSpeed;
		this.overrideMoveZoom = overrideMoveZoom;
	}
}
