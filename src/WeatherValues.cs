/*
 * Shows one weather setting either as digit sprites taken from manager.lstNumbers, indexed by
 * digit value, or as plain text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeatherValues : MonoBehaviour
{
    public Image milhar;
    public Image centena;
    public Image dezena;
    public Image unidade;
    public Text texto;

    public WeatherManager manager;

    /// <summary>
    /// Set the given number on UI Image array
    /// </summary>
    /// <param name="number">Any number formatted as interger</param>
    public void setNumber(int number)
    {

        // Left-pads the number to four characters, then walks the string from the right, so i 0 is
        // the units place; digit slots left null are skipped. For 7 the string is 0007, so the
        // units image gets sprite 7 and the others get sprite 0. A five-digit number only fills
        // the lowest four slots.
        string num = string.Empty + number;
        for ( int i = num.Length; i < 4; i++ )
        {
            num = "0" + num;
        }

        for ( int i = 0; i < num.Length; i++ )
        {
            int curNum = int.Parse ( num[num.Length - 1 - i] + string.Empty );
            if ( i == 3 && milhar != null )
            {
                milhar.sprite = manager.lstNumbers[curNum];
                milhar.SetNativeSize ();
            }
            if ( i == 2 && centena != null )
            {
                centena.sprite = manager.lstNumbers[curNum];
                centena.SetNativeSize ();
            }
            if ( i == 1 && dezena != null )
            {
                dezena.sprite = manager.lstNumbers[curNum];
                dezena.SetNativeSize ();
            }
            if ( i == 0 && unidade != null )
            {
                unidade.sprite = manager.lstNumbers[curNum];
                unidade.SetNativeSize ();
            }
        }

    }


    /// <summary>
    /// Set the given String on Unity UI Text
    /// </summary>
    /// <param name="value">Any String</param>
    public void setString(string value)
    {
        texto.text = value;
    }
}
