/*
 * Builds a star field inside this object's BoxCollider2D and scrolls it left. Start spawns numStar
 * stars at each of three scales at random points in the box. Update moves each child toward the
 * box's left edge at a speed chosen by its scale, and wraps it to the right edge once it is within
 * 0.1 of that edge.
 */
using UnityEngine;

public class starsky : MonoBehaviour {
	public	GameObject	star;
	public	int	numStar;
	public	float	speedStar = 4.0f;
	public	float	ScaleStar = 1.0f;
	Vector2	size_zona_star;
	Vector3 target;
	Vector3 start	;
	Vector3 v3Temp;

	Vector3 vSetVector3(float x,float y,float z) {
		v3Temp.x	=	x;
		v3Temp.y	=	y;
		v3Temp.z	=	z;
		return v3Temp;
	}
	// Use this for initialization
	void Start () {
		size_zona_star	=	GetComponent<BoxCollider2D>().size;
		// target holds the box's lower-left corner. y is set only here, while Update refreshes x
		// every frame so the left edge follows the object.
		target.x			=	this.transform.position.x - size_zona_star.x * 0.5f;
		target.y			=	this.transform.position.y - size_zona_star.y * 0.5f;
		for (int i = 0; i < numStar; i++)
		{
			GameObject go = Instantiate(star,vSetVector3(target.x + Random.value * size_zona_star.x, target.y + Random.value * size_zona_star.y, this.transform.position.z),Quaternion.identity) as GameObject;
			go.transform.parent	=	this.transform;
			go.transform.localScale	=	vSetVector3(0.09f*ScaleStar, 0.09f*ScaleStar, 0.09f*ScaleStar);
			go = Instantiate(star,vSetVector3(target.x + Random.value * size_zona_star.x, target.y + Random.value * size_zona_star.y, this.transform.position.z),Quaternion.identity) as GameObject;
			go.transform.parent	=	this.transform;
			go.transform.localScale	=	vSetVector3(0.15f*ScaleStar, 0.15f*ScaleStar, 0.15f*ScaleStar);
			go = Instantiate(star,vSetVector3(target.x + Random.value * size_zona_star.x, target.y + Random.value * size_zona_star.y, this.transform.position.z),Quaternion.identity) as GameObject;
			go.transform.parent	=	this.transform;
			go.transform.localScale	=	vSetVector3(0.2f*ScaleStar, 0.2f*ScaleStar, 0.2f*ScaleStar);

		}

	}
	
	// Update is called once per frame
	void Update () {
		float temp;
		target.x				=	this.transform.position.x - size_zona_star.x * 0.5f;

		foreach (Transform t in this.transform){
			temp	=	speedStar * Time.deltaTime;
			// Scale bands pick the speed: 0.09 stars move at speedStar, 0.15 stars at 1.5 times
			// and 0.2 stars at 3 times, so larger stars pass faster. With speedStar 4, those are
			// 4, 6 and 12 units per second.
			if (t.localScale.x < 0.14f*ScaleStar) {//0.09f
				t.transform.position	=	Vector3.MoveTowards(t.transform.position,vSetVector3(target.x,t.transform.position.y,t.transform.position.z),temp);
			} else if (t.localScale.x < 0.17f*ScaleStar) {//0.15f
				t.transform.position	=	Vector3.MoveTowards(t.transform.position,vSetVector3(target.x,t.transform.position.y,t.transform.position.z),temp*1.5f);
			} else if (t.localScale.x < 0.21f*ScaleStar) {//0.2f
				t.transform.position	=	Vector3.MoveTowards(t.transform.position,vSetVector3(target.x,t.transform.position.y,t.transform.position.z),temp*3);
				} else {
					// Children scaled between 0.21 and 8 times ScaleStar spin instead of moving,
					// and larger ones stay still.
					if (t.localScale.x < 8.0f*ScaleStar) {
						t.transform.Rotate(Vector3.back*temp*100);
				}	
			}
			if (Mathf.Abs(t.transform.position.x - target.x) < 0.1f ) {
				t.transform.position	=	vSetVector3(target.x + size_zona_star.x,t.transform.position.y, t.transform.position.z + temp);
			}
		}
	}
}
