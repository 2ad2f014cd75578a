/*
 * Holds public path-point data, which Start resets to no sphera, direction false and zero speed.
 */
using UnityEngine;

public class pathpoint : MonoBehaviour {
	public	GameObject	sphera;
	public	bool	 	direction;
	public	float		mSpeed;
	public void Init() {
		direction	=	false;
		mSpeed		=	0.0f;
		sphera		=	null;
	}
	// Use this for initialization
	void Start () {
		Init();
	}
}
