/*
 * Records the transform's starting world position, rotation and local scale as root values, and
 * announces itself with RegisterSpawnControllerMessage. The curr properties read the live
 * transform. setup is protected and Awake is empty, so the root values keep their defaults until a
 * subclass calls setup.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour
{
	private Vector3 _rootPos;
	private Vector3 _rootScale;
	private Quaternion _rootRot;

	public Vector3 rootPos { get { return _rootPos; } }

	public Vector3 rootScale { get { return _rootScale; } }

	public Quaternion rootRot { get { return _rootRot; } }

	public Vector3 currPos { get { return gameObject.transform.position; } }

	public Quaternion currRot { get { return gameObject.transform.rotation; } }

	public Vector3 currScale { get { return gameObject.transform.localScale; } }

	private void Awake()
	{

	}

	protected void setup()
	{
		_rootPos = transform.position;
		_rootScale = transform.localScale;
		_rootRot = transform.rotation;

		// Fired after the root values are captured, so listeners that read them get the recorded
		// pose.
		EventManager.fire(new RegisterSpawnControllerMessage(this));
	}
}
