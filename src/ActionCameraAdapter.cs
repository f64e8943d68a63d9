using UnityEngine;

/// <summary>
/// One action camera of the stage, known to the manager by ident. Activating it shows its view in
/// place of the main camera's and plays its camera animation.
/// </summary>
public class ActionCameraAdapter : MonoBehaviour
{
	public string cameraIdent = string.Empty;
	public Camera actionCamera;
	public Animation cameraAnimation;

	private Camera _mainCamera;

	public string ident
	{
		get { return cameraIdent; }
	}

	public void activateCamera()
	{
		_mainCamera = Camera.main;
		if (_mainCamera != null && _mainCamera != actionCamera)
		{
			_mainCamera.enabled = false;
		}
		gameObject.SetActive(true);
		if (actionCamera != null)
		{
			actionCamera.enabled = true;
		}
		if (cameraAnimation != null)
		{
			cameraAnimation.Play();
		}
	}

	public void deactivateCamera()
	{
		if (cameraAnimation != null)
		{
			cameraAnimation.Stop();
		}
		if (actionCamera != null)
		{
			actionCamera.enabled = false;
		}
		gameObject.SetActive(false);
		if (_mainCamera != null)
		{
			_mainCamera.enabled = true;
			_mainCamera = null;
		}
	}
}
