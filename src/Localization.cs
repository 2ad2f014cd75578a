/*
 * Sets the UI language index in Global.Select_Language. At start it uses the saved choice or the
 * system language. Later, clicking a flag object named ru, en, de or is also saves that choice and
 * plays the flag's animation.
 */
using UnityEngine;

public class Localization : MonoBehaviour {

	public GameObject select;
	public static string[] str_language_selection = new string[]{
		"Выбор языка",
		"Language selection",
		"Die Wahl der Sprache",
		"Selección de idioma"
	};
	void Start () {
		if (!PlayerPrefs.HasKey ("Language")) {
			if (Application.systemLanguage == SystemLanguage.Russian) {
				Global.Select_Language = 0;
			}else if (Application.systemLanguage == SystemLanguage.English) {
				Global.Select_Language = 1;
			}else if (Application.systemLanguage == SystemLanguage.German) {
				Global.Select_Language = 2;
			}else if (Application.systemLanguage == SystemLanguage.Spanish) {
				Global.Select_Language = 3;
			}
		} else {
			Global.Select_Language = PlayerPrefs.GetInt("Language");
		}
	}

	void set_language(int id,GameObject go){
		Global.Select_Language = id;

		// Saving right away means the next Start reads this choice instead of the system language.
		PlayerPrefs.SetInt ("Language", id);
		PlayerPrefs.Save ();
		go.GetComponent<Animator> ().Play (Animator.StringToHash ("lagune"));
	}

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition); 
			// A zero-direction 2D raycast only tests the clicked world point, so it hits whichever
			// collider lies under the cursor.
			RaycastHit2D rc = Physics2D.Raycast (position, Vector2.zero); 
			if (rc) {
				if(rc.transform.gameObject.name == "ru"){
					set_language(0,rc.transform.gameObject);
				}
				if(rc.transform.gameObject.name == "en"){
					set_language(1,rc.transform.gameObject);
				}
				if(rc.transform.gameObject.name == "de"){
					set_language(2,rc.transform.gameObject);
				}				
				if(rc.transform.gameObject.name == "is"){
					set_language(3,rc.transform.gameObject);
				}
			}
		}
	}
  
}
