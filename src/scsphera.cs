/*
 * Each frame, advances a sprite frame by speedRotate, or rotates about the x axis when sp is
 * empty, then zeroes speedRotate, so it has to be set again before every Update.
 */
using UnityEngine;

public class scsphera : MonoBehaviour {
	public	float		  timespeedRotate;
	public	float		  speedRotate;
	public	Sprite[]	  sp;
	public	float		  frame;
	// Use this for initialization
	void Start () {
		speedRotate 			=	0;
		frame					=	0;
		timespeedRotate			=	0.07f;

	}
	
	// Update is called once per frame
	void Update () {
		if (sp.Length > 0) {
			frame				+=	speedRotate*timespeedRotate;
			int temp			=	((int)frame% sp.Length);
			// A negative speed makes frame and its remainder negative, so this falls back to
			// sprite 0.
			if ((temp >= sp.Length) ||
			    (temp < 0)) {
				temp			=	0;
			}
			this.transform.GetComponent<SpriteRenderer>().sprite	=	sp[temp];
		} else {
			this.transform.Rotate(Vector3.left*speedRotate);
		}
		speedRotate				=	0;
	}
}
