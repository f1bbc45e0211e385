/*
 * Slides a help panel between the origin and a hidden spot 13 units below it. MoveToInside and
 * MoveToOutside only change the target. Update eases 20% of the remaining way there each frame,
 * and the Back action slides the panel out.
 */
using UnityEngine;

public class MyHelp : MonoBehaviour 
{
	Vector3 posIn;
	Vector3 posOut;

	Vector3 target;

	public bool isInside = false;
	float mfSpeed = 0.2f;

	void Awake()
	{
		posIn = new Vector3(0, 0, -5);
		posOut = new Vector3(0, -13, -5);
		target = posOut;
	}

	public void ButtonAction(enumMenu _type)
	{
		switch(_type)
		{
		case enumMenu.Back:
			MoveToOutside ();
			break;
		}
	}

	public void MoveToInside()
	{
		isInside = true;
		SetTarget (posIn);
	}

	public void MoveToOutside()
	{
		isInside = false;
		SetTarget (posOut);
	}

	void SetTarget(Vector3 _target)
	{
		target = _target;
	}

	void Update()
	{
		this.transform.position = Vector3.Lerp (transform.position, target, mfSpeed);
	}

}
