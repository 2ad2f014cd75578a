using UnityEngine;

public class txtbonus : MonoBehaviour {
	TextMesh	txMesh;
	Color	nColor;
	// Use this for initialization
	void Start () {
		txMesh	=	GetComponent<TextMesh>();
		nColor	=	txMesh.color;
	}
	
	// Update is called once per frame
	void Update () {
		if (txMesh) {
			// Fades at 0.3 alpha per second, so full opacity lasts about 3.3 seconds before the
			// object is destroyed.
			nColor.a	-=	0.3f*Time.deltaTime;
			if (nColor.a < 0) {
				Destroy(this.gameObject);
			} else {
				txMesh.color		=	nColor;
			}
		}
	}
}
