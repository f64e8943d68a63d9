/*
 * Shifts each layer container by a scaled share of the main camera's movement every frame,
 * producing parallax; Update compares the camera position with the previous frame's.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ParallaxLayer  {
	public GameObject layerContainer;
	[Range(-1,1)]
	public float xFollow;
	[Range(-1,1)]
	public float yFollow;
}

public class ParallaxController : MonoBehaviour {
	public List<ParallaxLayer> layers;
	
	private Camera _mainCam;
	
	private Vector3 _prevPos;
	
	void Awake()
	{
		_mainCam = Camera.main;
		_prevPos = Camera.main.transform.position;
	}
	
	void Update() {
		if(_mainCam == null)
		{
			_mainCam = Camera.main;
			_prevPos = Camera.main.transform.position;
		}
		
		if(_prevPos != _mainCam.transform.position)
		{
			Vector3 delta = _mainCam.transform.position - _prevPos;
			for(int i=0;i < layers.Count ;i++)
			{
				// With delta.x 2 and xFollow 0.5 the layer moves 1 along x; z never changes.
				layers[i].layerContainer.transform.position += new Vector3(delta.x * layers[i].xFollow , delta.y * layers[i].yFollow ,0);
			}
		}
		_prevPos = _mainCam.transform.position;		
	}
}
