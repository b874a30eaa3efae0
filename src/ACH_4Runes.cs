/*
 * Unlocks the four-runes achievement once, when at least four Trigger_Rune objects found at Start
 * are enabled at the same time. Each frame every rune's runeEnabled is compared with its runeOnce
 * flag, which marks whether the rune is already counted, and runesConnected moves by one on each
 * change.
 */
using UnityEngine;

public class ACH_4Runes : MonoBehaviour {
	public Trigger_Rune[] Runes;

	public int runesConnected;

	private bool done;

	void Start ()
	{
		this.runesConnected = 0;

		this.Runes = FindObjectsOfType(typeof(Trigger_Rune)) as Trigger_Rune[];
	}

	void Update ()
	{
		foreach (Trigger_Rune element in Runes)
		{
			if((element.runeEnabled == true) && (element.runeOnce == false))
			{
				this.runesConnected++;
				element.runeOnce = true;
			}
			if((element.runeEnabled == false) && (element.runeOnce == true))
			{
				this.runesConnected--;
				element.runeOnce = false;
			}
		}

		print ("RUNES CONNECTED = " + this.runesConnected);

		if(this.runesConnected >= 4 && !this.done){
			print("ACHIEVEMENT UNLOCKED: QUADRUPLE FUTHARK!");
			Achievements.SetAchievementComplete(Achievements.ACH_NAMES.ACH_QUA);
			this.done = true;
		}
	}
}
