/*
 * Runs a reload countdown on a button sprite. SetFireReload starts it, Update advances timeReload
 * from 0 toward 100 and shows it as a percentage in both the text and shadow TextMesh children
 * while the sprite fades in from half alpha, and setReload ends it with a sound and full alpha.
 * Start must run first, because it looks up the children and renderer that the other methods use.
 */
using UnityEngine;

public class item : MonoBehaviour {
	public	float 		timeReload;
	public	bool 		yesReload;
	public	bool 		yesFire;
	public	AudioClip[] Sound;

	Transform				text;
	Transform				shadow;
	SpriteRenderer			sr;
	Color					cTemp;

	public	float	scaletimeReload;

	public item() {
		scaletimeReload = 1.0f;
	}

	public void initItem() {
		timeReload = 0.0f;
		scaletimeReload = 1.0f;
		yesReload =	false;
		yesFire	=	true;
		if (text) text.gameObject.SetActive(false);
		if (shadow) shadow.gameObject.SetActive(false);
		if (sr) sr.color = vSetColor(1.0f, 1.0f, 1.0f, 1.0f);
	}
	// Use this for initialization
	void Start () {
		text	=	this.gameObject.transform.FindChild("text");
		shadow	=	this.gameObject.transform.FindChild("shadow");
		sr		=	this.GetComponent<SpriteRenderer>();
		initItem();
	}
	
	void setReload(){
		AudioSource.PlayClipAtPoint(Sound[0],this.transform.position);
		yesFire		=	true;
		text.gameObject.SetActive(false);
		shadow.gameObject.SetActive(false);
		sr.color	=	vSetColor(1.0f,1.0f,1.0f,1.0f);
		this.gameObject.transform.parent.GetComponent<Animator>().Play(Animator.StringToHash("buttonscale"));
	}

	// Update is called once per frame
	void Update () {
		// Counting runs only between SetFireReload and setReload. yesReload stays true after
		// setReload, so yesFire alone is what stops it.
		if (yesReload == false || yesFire == true) {
			return;
		}

		// With scaletimeReload 10, the count reaches 100 after 10 seconds.
		timeReload	+=	Time.deltaTime*scaletimeReload;
		if (timeReload >= 100.0f) {
			setReload();
		} else {
			int intTemp;
			intTemp						=	(int)timeReload;
			text.GetComponent<TextMesh>().text	=	string.Format("{0}%", intTemp);
			shadow.GetComponent<TextMesh>().text	=	text.GetComponent<TextMesh>().text;
			// At timeReload 40, alpha is 0.5 + 0.2 = 0.7, and it reaches 1.0 at 100.
			float temp	=	0.5f+(0.005f*timeReload);
			if (temp > 1.0f) {
				temp = 1.0f;
			}
			sr.color	=	vSetColor(1.0f,1.0f,1.0f, temp);	
		}	
	}
	Color vSetColor(float r,float g, float b, float a) {
		cTemp.r		=	r;
		cTemp.g		=	g;
		cTemp.b		=	b;
		cTemp.a		=	a;
		return	cTemp;
	}
	public void SetFireReload(float fscaleTimeReload) {
		yesReload	=	true;
		yesFire		=	false;
		scaletimeReload	=	fscaleTimeReload;
		timeReload	=	0.0f;
		text.gameObject.SetActive(true);
		shadow.gameObject.SetActive(true);
		sr.color	=	vSetColor(1.0f,1.0f,1.0f,0.5f);	
		this.gameObject.transform.parent.GetComponent<Animator>().Play(Animator.StringToHash("buttonscale"));
	}
}
