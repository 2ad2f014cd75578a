// Language: the system language, the saved choice and the flags.
using System.IO;
using UnityEngine;
using Xunit;

public class LanguageTests
{
	/// <summary>The longest text that a typed-out label shows over two seconds.</summary>
	static string Typed(Play p, string name)
	{
		string longest = "";
		for (int i = 0; i < 120; i++)
		{
			p.game.Frames(1);
			string t = Play.Text(name);
			if (t.Length > longest.Length) longest = t;
		}
		return longest;
	}

	[Fact]
	public void TheSystemLanguageIsTakenUnlessAChoiceIsSaved()
	{
		// German maps to 2 and Spanish to 3; French is Unknown, which gives 1.
		new Play(lang: "de_DE.UTF-8");
		Assert.Equal(2, Global.Select_Language);
		new Play(lang: "es_ES.UTF-8");
		Assert.Equal(3, Global.Select_Language);
		new Play(lang: "fr_FR.UTF-8");
		Assert.Equal(1, Global.Select_Language);
		// The saved Language=0 wins over the German locale, and the label shows Russian text.
		Play.Save("Language=0", "score=10");
		new Play(keepSave: true, lang: "de_DE.UTF-8").Do("click buttonStart", "wait 0.1");
		Assert.Equal(0, Global.Select_Language);
		Assert.Equal("НАЧАТЬ ЗАНОВО?", Play.Text("txtStartAgain"));
	}

	[Fact]
	public void AFlagSwitchesSavesAndTheTextsFollow()
	{
		// Clicking the flag sets the language, plays the flag's "lagune" animator state and writes
		// Language=3 to the preferences file at once.
		Play p = new Play().Do("click is");
		Assert.Equal(3, Global.Select_Language);
		Assert.Equal(Animator.StringToHash("lagune"), Play.Find("is").GetComponent<Animator>().state);
		Assert.Contains("Language=3", File.ReadAllText(Play.prefs));
		Assert.Equal("INICIO", Typed(p, "txtStart"));
		Assert.Equal("CONTINUAR", Typed(p, "txtContinue"));
		p.ToStore().Do("click laser");
		Assert.Equal("COMPRAR: 200", Play.Text("txtBuy"));
		// With language 3, the info panel shows the first entry of Global.item_info_it.
		Assert.Equal(Global.item_info_it[0], Play.Find("info").GetComponent<TMPro.TextMeshPro>().text);
		Assert.Equal("MAPA", Typed(p, "txtMap"));
		p.Do("click play", "wait 1");
		Assert.Equal("NIVEL: 1", Play.Text("level"));
		// A restart with a German locale keeps the saved 3, since a saved choice overrides LANG.
		new Play(keepSave: true, lang: "de_DE.UTF-8");
		Assert.Equal(3, Global.Select_Language);
	}
}
