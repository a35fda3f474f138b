/*
 * Positions and rotates the camera every frame to follow the skater, using one of several
 * serialized presets picked by index. init must be called with the skater transform and street
 * width before the first Update, because moveCamera reads that transform every frame. The preset
 * index is loaded from Configuration at Start, and changeCamera saves it back each time it is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class cCamara{
	public float Altura;
	public float DesplazamientoZ;
	public float AnguloX;
	public float AnguloY;
	public float DesplazamientoX;
	public bool PosisionFija;
	public bool Gira;
}


public class CameraController : MonoBehaviour {
	
	[SerializeField] private cCamara[] _camaras;
	[SerializeField] public int _indiceCamara;
	private float _streetWidth;
	private Transform _skateboard;
	
	public void init(Transform pSkater, float pStreetWidth)
	{
		_skateboard = pSkater;
		_streetWidth = pStreetWidth;	
	}
	
	// Use this for initialization
	void Start () {
		// With nothing saved, Configuration returns index 3, so the preset array needs at least
		// four entries.
		_indiceCamara = Configuration.Instance.getCamara();
	}
	
	// Update is called once per frame
	void Update () {
		moveCamera();
	}
	
	void moveCamera()
	{
		float posZAnt = _skateboard.position.z;
		float posXAnt = _skateboard.position.x;
		
		Vector3 posC;
		Vector3 rotV;
		
		
		// Rotating presets fix x at the preset offset and yaw the camera by the skater's x times
		// 2.5. For example, a skater at x=2 gives a 5-degree yaw.
		if (_camaras[_indiceCamara].Gira)
		{
			posC = new Vector3(_camaras[_indiceCamara].DesplazamientoX, _camaras[_indiceCamara].Altura , posZAnt - _camaras[_indiceCamara].DesplazamientoZ);
			
			rotV = new Vector3( _camaras[_indiceCamara].AnguloX, posXAnt*2.5f , 0f);		
		}
		else
		{
			if (_camaras[_indiceCamara].PosisionFija)
			{
				posC = new Vector3(_camaras[_indiceCamara].DesplazamientoX, _camaras[_indiceCamara].Altura , posZAnt - _camaras[_indiceCamara].DesplazamientoZ);
		
			}
			else
			{
				// Following presets track the skater's x and lift the camera by 70% of the
				// skater's height, so a jump to y=1 raises it by 0.7.
				posC = new Vector3(posXAnt + _camaras[_indiceCamara].DesplazamientoX, _camaras[_indiceCamara].Altura + _skateboard.position.y*0.7f , posZAnt - _camaras[_indiceCamara].DesplazamientoZ);
			}
			rotV = new Vector3( _camaras[_indiceCamara].AnguloX, _camaras[_indiceCamara].AnguloY , 0f);
		}
		
		// Only the right side is clamped. With a street width of 6, camera x never goes past 3.8,
		// and no lower bound is applied.
		if (posC.x > (_streetWidth * 0.5f + 0.8f))
		{
			posC.x = (_streetWidth * 0.5f + 0.8f);
		}
	
		this.transform.position = posC;
		this.transform.rotation = Quaternion.Euler(rotV);
	}
	
	public void changeCamera()
	{
		// Wraps back to 0 after the last preset, so four presets cycle 0, 1, 2, 3, 0.
		_indiceCamara ++;
		if (_indiceCamara == _camaras.Length)
		{
			_indiceCamara = 0;	
		}
		Configuration.Instance.setCamara(_indiceCamara);
	}
}
