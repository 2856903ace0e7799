/*
 * Lets the player cycle through eight national teams for one side, the PlayerPrefs key named in
 * localOrVisiting_PlayerSetting. Each change shows the matching shield sprite, plays the particle
 * effect, stores the team name under that key and recolors the player mesh from the team's XML
 * resource. Up and Down move an index, and IndexChanged wraps it and applies everything. In
 * friendly matches the step is repeated once when this side and otherManager's side would hold the
 * same team.
 */
using DG.Tweening;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class SelectTeamManager : MonoBehaviour
{
	public ParticleSystem ps;
	public Image escudo;
	public string localOrVisiting_PlayerSetting;

	int index;
	public SelectTeamManager otherManager;
	public SkinnedMeshRenderer meshPlayer;
	/// <summary>
	/// Order matters: Start's defaults 5 and 6 select "Italy" and "EEUU", the same values it writes
	/// to PlayerPrefs.
	/// </summary>
	readonly string[] shieldSprites = { "France","England", "Spain", "Brazil", "Argentina", "Italy", "EEUU", "Germany" };
	public Sprite[] shields = new Sprite[8];
	readonly Color[] colorsTeam = new Color[8];
	// Use this for initialization
	void Start ()
	{
		escudo = GetComponent<Image> ();
		PlayerPrefs.SetString ("Local", "Italy");
		PlayerPrefs.SetString ("Visit", "EEUU");
		if (localOrVisiting_PlayerSetting == "Local") {
			index = 5;
		}
		if (localOrVisiting_PlayerSetting == "Visit") {
			index = 6;
		}
		PlayerPrefs.SetString ("CupTeam", "Italy");
		IndexChanged ();
	}

	void IndexChanged ()
	{

		// Wraps both ways, so index -1 becomes 7 and index 8 becomes 0.
		if (index < 0) {
			index = (shieldSprites.Length - 1);
		}
		if (index > (shieldSprites.Length - 1)) {
			index = 0;
		}
		foreach (var item in shields) {
			if (item.name == shieldSprites [index]) {
				escudo.sprite = item;
			}
		}
		ps.Play ();
		PlayerPrefs.SetString (localOrVisiting_PlayerSetting, shieldSprites [index]);
		SetTeamColors(shieldSprites [index], meshPlayer);
	}

	void Update ()
	{
	}

	public void Down ()
	{
		index--;
		IndexChanged ();
		// The comparison works only because IndexChanged has just stored this side's new team, and
		// otherManager must be assigned.
		if (PlayerPrefs.GetString ("KindCompetition") == "Friendly")
			if (PlayerPrefs.GetString (this.localOrVisiting_PlayerSetting) == PlayerPrefs.GetString (this.otherManager.localOrVisiting_PlayerSetting)) {
				index--;
				IndexChanged ();
			}
		
	}

	public void Up ()
	{
		index++;
		IndexChanged ();
		if (PlayerPrefs.GetString ("KindCompetition") == "Friendly")
			if (PlayerPrefs.GetString (this.localOrVisiting_PlayerSetting) == PlayerPrefs.GetString (this.otherManager.localOrVisiting_PlayerSetting)) {
				index++;
				IndexChanged ();
			}
	}

	void SetTeamColors (string _localTeam, SkinnedMeshRenderer skinnedMeshRenderer)
	{
		TextAsset o = Resources.Load (@"Teams/" + _localTeam) as TextAsset;
		XmlDocument xmlDoc = new XmlDocument ();         // xmlDoc is the new xml document.
		xmlDoc.Load (new System.IO.StringReader (o.text));
		XmlNodeList nodeList = xmlDoc.ChildNodes [1].SelectSingleNode ("players").ChildNodes;
		int i = 0;
		XmlNodeList colors = xmlDoc.ChildNodes [1].SelectSingleNode ("colors").ChildNodes;
		foreach (XmlNode item in colors) {
			float r = float.Parse (item.Attributes ["red"].Value);
			float g = float.Parse (item.Attributes ["green"].Value);
			float b = float.Parse (item.Attributes ["blue"].Value);
			// XML channels run 0–255, so red="255" becomes 1.0; the i-th color node fills
			// colorsTeam[i], with room for eight.
			colorsTeam [i] = new Color (r / 255, g / 255, b / 255);
			i++;
		}
		i = 0;
		foreach (XmlNode node in nodeList) {
			Material[] materials = meshPlayer.materials;
			int t = 0;
			foreach (var item in materials) {
				// Material t gets color t, so meshPlayer must not have more materials than colors
				// were read.
				item.SetColor ("_Color", colorsTeam [t]);
				item.SetColor ("_UnlitColor", colorsTeam [t]);
				t++;
			}
			i++;
		}
	}
}
