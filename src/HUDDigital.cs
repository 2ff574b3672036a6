/*
 * Shows an integer as a row of digit sprites. Start collects the non-null image slots, ones first,
 * into digitals and then shows n. setNumber writes the number's characters from right to left,
 * uses the negative sprite for a minus sign, hides unused slots and pads positive numbers below
 * 100, and zero, with leading zeros. A call made before Start only stores n.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDDigital : MonoBehaviour {

	public Image imgNumero;
	public Image imgDezena;
	public Image imgCentena;
	public Image imgMilhar;
	public Image imgDezenaMilhar;
	public Image imgNegativo;

	private Image[] digitals;

	public Sprite[] numbers;
	public Sprite negative;

	public int n = 0;
	
	void Start () {

		int total = 0;

		total = imgNumero == null ? total : total + 1;
		total = imgDezena == null ? total : total + 1;
		total = imgCentena == null ? total : total + 1;
		total = imgMilhar == null ? total : total + 1;
		total = imgDezenaMilhar == null ? total : total + 1;
		total = imgNegativo == null ? total : total + 1;

		// Slot order is ones, tens, hundreds, thousands, ten-thousands, then sign; a missing image
		// shifts later ones down.
		digitals = new Image[total];

		int totalIndex = 0;
		if (imgNumero != null) {
			digitals[totalIndex++] = imgNumero;
		}
		if (imgDezena != null) {
			digitals[totalIndex++] = imgDezena;
		}
		if (imgCentena != null) {
			digitals[totalIndex++] = imgCentena;
		}
		if (imgMilhar != null) {
			digitals[totalIndex++] = imgMilhar;
		}
		if (imgDezenaMilhar != null) {
			digitals[totalIndex++] = imgDezenaMilhar;
		}
		if (imgNegativo != null) {
			digitals[totalIndex++] = imgNegativo;
		}

		setNumber(n);
	}

	public void setNumber(int number) {
		
		n = number;

		if (digitals == null) return;

		string str_number = string.Empty + number;
		int len = str_number.Length;

		for (int i = 0; i < digitals.Length; i++) {
			if (i < len && digitals[i] != null) {
				// Slot i takes the i-th character from the end, e.g. 42 puts '2' in slot 0 and '4'
				// in slot 1.
				string temp = str_number[len - i - 1] + string.Empty;
				digitals[i].enabled = true;

				if (temp == "-") {
					digitals[i].sprite = negative;
				} else {
					int digit = int.Parse(temp);
					digitals[i].sprite = numbers[digit];
				}

				digitals[i].SetNativeSize();
			} else {
				digitals[i].enabled = false;
			}
		}



		// Padding needs at least three slots: 0 shows "000", 7 shows "007" and 42 shows "042";
		// negative numbers are not padded.
		if (number == 0) {
			for (int i = 0; i < 3; i++) {
				digitals[i].enabled = true;
				digitals[i].sprite = numbers[0];
				digitals[i].SetNativeSize();
			}
		}

		if (number < 10 && number > 0) {
			for (int i = 1; i < 3; i++) {
				digitals[i].enabled = true;
				digitals[i].sprite = numbers[0];
				digitals[i].SetNativeSize();
			}
		}

		if (number < 100 && number > 0) {
			for (int i = 2; i < 3; i++) {
				digitals[i].enabled = true;
				digitals[i].sprite = numbers[0];
				digitals[i].SetNativeSize();
			}
		}
	}
}
