/*
 * Parses this label's spaced date text once, then shows it shifted by an hour offset and hands the
 * shown date to a listener to jump to.
 */
using UnityEngine;
using System;
using System.Globalization;

public class CalanderLabelControl : MonoBehaviour {
	public int time, hour;
	public TimeButtonEventListener listener;
	private UILabel label = null;
	private String dTime;
	private DateTime displayText;
	private String forma = "yyyyMMdd";
	private CultureInfo ci = CultureInfo.InvariantCulture;

	void Start () {
		label = GetComponent<UILabel>();
		String s = label.text;
		dTime = s.Replace(" ", string.Empty);
		displayText = DateTime.ParseExact(dTime, forma,ci);
	}
	public void patch(int h)
	{
		// Re-parses the text saved in Start, so offsets do not add up: patch(48) then patch(-24)
		// shows one day before it.
		displayText = DateTime.ParseExact(dTime, forma, CultureInfo.InvariantCulture);
		displayText = displayText.AddHours (h);
		label.text = displayText.ToString ("yyyy MM dd");	
	}
	public void JumpDate()
	{
		// Taps are ignored while the tutorial runs.
		if (scene5Control.instance.isTutorialActive) {
			return;
		}
		listener.jumpTime = displayText;
		listener.onJumpSwitch ();
	}
}
