using System;
using UnityEngine;
using UnityEngine.UI;


public class WeatherManager : MonoBehaviour {
    public static string prefixWeather = "WEATHER_";

    public Sprite[] lstNumbers;

    private int hour;
    private int minute;
    private bool amIsMorning;

    private int month;
    private int day;
    private int year;

    private int weather;

    private int atmVisibility;
    private int atmWindSpeed;
    private int atmWindDirection;
    private int atmTemperature;
    private int atmTurbulence;

    private WeatherValues displayHour;
    private WeatherValues displayMinute;
    private WeatherValues displayAMPM;

    private WeatherValues displayMonth;
    private WeatherValues displayDay;
    private WeatherValues displayYear;
    private WeatherValues displayVisibility;
    private WeatherValues displayWindSpeed;
    private WeatherValues displayWindDirection;
    private WeatherValues displayTemperature;
    private WeatherValues displayTurbulence;
    public Image[] skyWeather;



    private string[] monthNames = { "JANUARY", "FEBRUARY", "MARCH", "APRIL", "MAY", "JUNE", "JULY", "AUGUST", "SEPTEMBER", "OCTOBER", "NOVEMBER", "DECEMBER" };
    private string[] turbulenceNames = { "None", "Light", "Moderate", "Severe", "Extreme" };

    MenuController menuController;

    public GameObject[] gameMenu;



    public void OnEnable()
    {
        openCloseBtn ( false );
    }


    public void OnDisable()
    {
        openCloseBtn ( true );
    }

    public void openCloseBtn(bool opened)
    {
        if ( opened == false )
        {
            gameObject.SetActive ( true );
            foreach ( GameObject objetos in gameMenu )
                objetos.SetActive ( false );

        }
        else if ( opened == true )
        {
            gameObject.SetActive ( false );
            foreach ( GameObject objetos in gameMenu )
                objetos.SetActive ( true );

        }

    }


    public void Initialize()
    {
        int VIRGIN = PlayerPrefs.GetInt ( prefixWeather + "VIRGIN" );

        if ( VIRGIN == 0 )
        {
            hour = 12;
            minute = 0;
            amIsMorning = true;

            month = 0; // jan
            day = 15;
            year = 2016;

            weather = 1;

            atmVisibility = 50000;
            atmWindSpeed = 0;
            atmWindDirection = 180;
            atmTemperature = 15;
            atmTurbulence = 0;

            saveAll ();

            PlayerPrefs.SetInt ( prefixWeather + "VIRGIN" , 1 );
        }

        else


        {
            loadAll ();
        }

        WeatherValues[] weatherValues = GetComponentsInChildren<WeatherValues> ();

        for ( int i = 0; i < weatherValues.Length; i++ )
        {
            if ( weatherValues[i].transform.parent.name == "HOUR" )
                displayHour = weatherValues[i];

            else if ( weatherValues[i].transform.parent.name == "MINUTE" )
                displayMinute = weatherValues[i];

            else if ( weatherValues[i].transform.parent.name == "AMPM" )
                displayAMPM = weatherValues[i];

            else
            if ( weatherValues[i].transform.parent.name == "MONTH" )
                displayMonth = weatherValues[i];

            else if ( weatherValues[i].transform.parent.name == "DAY" )
                displayDay = weatherValues[i];

            else if ( weatherValues[i].transform.parent.name == "YEAR" )
                displayYear = weatherValues[i];




            if ( weatherValues[i].transform.name == "TextVisibility" )
                displayVisibility = weatherValues[i];

            else if ( weatherValues[i].transform.name == "TextWindSpeed" )
                displayWindSpeed = weatherValues[i];

            else if ( weatherValues[i].transform.name == "TextWindDirection" )
                displayWindDirection = weatherValues[i];

            else if ( weatherValues[i].transform.name == "TextTemperature" )
                displayTemperature = weatherValues[i];

            else if ( weatherValues[i].transform.name == "TextTurbulence" )
                displayTurbulence = weatherValues[i];


        }

        changeHour ( 0 );
        changeMinute ( 0 );
        changeAMPM ( 0 );
        changeYear ( 0 );
        changeWeather ( weather );
        changeVisibility ( 0 );
        changeWindSpeed ( 0 );
        changeWindDirection ( 0 );
        changeTemperature ( 0 );
        changeTurbulence ( 0 );
    }




    public void saveAll()
    {
        PlayerPrefs.SetInt ( prefixWeather + "HOUR" , hour );
        PlayerPrefs.SetInt ( prefixWeather + "MINUTE" , minute );
        PlayerPrefs.SetInt ( prefixWeather + "AMPM" , amIsMorning ? 0 : 1 );

        PlayerPrefs.SetInt ( prefixWeather + "MONTH" , month );
        PlayerPrefs.SetInt ( prefixWeather + "DAY" , day );
        PlayerPrefs.SetInt ( prefixWeather + "YEAR" , year );

        PlayerPrefs.SetInt ( prefixWeather + "WEATHER" , weather );

        PlayerPrefs.SetInt ( prefixWeather + "VISIBILITY" , atmVisibility );
        PlayerPrefs.SetInt ( prefixWeather + "WIND_SPEED" , atmWindSpeed );
        PlayerPrefs.SetInt ( prefixWeather + "WIND_DIRECTION" , atmWindDirection );
        PlayerPrefs.SetInt ( prefixWeather + "WIND_TEMPERATURE" , atmTemperature );
        PlayerPrefs.SetInt ( prefixWeather + "WIND_TURBULENCE" , atmTurbulence );

        PlayerPrefs.Save ();

    }

    public void loadAll()
    {
        hour = PlayerPrefs.GetInt ( prefixWeather + "HOUR" );
        minute = PlayerPrefs.GetInt ( prefixWeather + "MINUTE" );
        int ampm = PlayerPrefs.GetInt ( prefixWeather + "AMPM" );
        amIsMorning = ampm == 0;

        month = PlayerPrefs.GetInt ( prefixWeather + "MONTH" );
        day = PlayerPrefs.GetInt ( prefixWeather + "DAY" );
        year = PlayerPrefs.GetInt ( prefixWeather + "YEAR" );

        weather = PlayerPrefs.GetInt ( prefixWeather + "WEATHER" );

        atmVisibility = PlayerPrefs.GetInt ( prefixWeather + "VISIBILITY" );
        atmWindSpeed = PlayerPrefs.GetInt ( prefixWeather + "WIND_SPEED" );
        atmWindDirection = PlayerPrefs.GetInt ( prefixWeather + "WIND_DIRECTION" );
        atmTemperature = PlayerPrefs.GetInt ( prefixWeather + "WIND_TEMPERATURE" );
        atmTurbulence = PlayerPrefs.GetInt ( prefixWeather + "WIND_TURBULENCE" );
    }

    public void done()
    {
        saveAll ();
    }

    /// <summary>
    /// Change the Hour value and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeHour(int value)
    {
        hour = value > 0 ? hour + 1 > 12 ? 1 : hour + 1 : value < 0 ? hour - 1 < 1 ? 12 : hour - 1 : hour;
        displayHour.setNumber ( hour );
    }

    /// <summary>
    /// Change the Minutes value and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeMinute(int value)
    {
        minute = value > 0 ? minute + 1 >= 60 ? 0 : minute + 1 : value < 0 ? minute - 1 < 0 ? 59 : minute - 1 : minute;
        displayMinute.setNumber ( minute );
    }

    /// <summary>
    ///  Change between AM/PM day values and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeAMPM (int value)
    {
        amIsMorning = value != 0 ? !amIsMorning : amIsMorning;
        displayAMPM.setString ( amIsMorning ? "AM" : "PM" );
    }

    /// <summary>
    /// Change the Years value and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeYear(int value)
    {
        year = value > 0 ? year + 1 : value < 0 ? year - 1 < 1990 ? DateTime.Today.Year : year - 1 : year;
        displayYear.setNumber ( year );
        changeMonth ( 0 );
    }

    /// <summary>
    /// Change the Month's value and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeMonth(int value)
    {
        month = value > 0 ? month + 1 >= 12 ? 0 : month + 1 : value < 0 ? month - 1 < 0 ? 11 : month - 1 : month;


        displayMonth.setString ( monthNames[month] );
        changeDay ( 0 );
    }

    /// <summary>
    /// Change the visibility value and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeVisibility (int value)
    {

        int method = value > 0 ? atmVisibility >= 1000 ? 1000 : 100 : atmVisibility <= 1000 ? 100 : 1000;

        atmVisibility = value > 0 ? atmVisibility + method > 50000 ? 50000 : atmVisibility + method : value < 0 ? atmVisibility - method < 100 ? 100 : atmVisibility - method : atmVisibility;

        displayVisibility.setString ( atmVisibility < 1000 ? atmVisibility + " m" : atmVisibility / 1000 + " km" );
    }

    /// <summary>
    /// Change the wind speed's value and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeWindSpeed(int value)
    {
        atmWindSpeed = value > 0 ? atmWindSpeed + 1 > 45 ? 45 : atmWindSpeed + 1 : value < 0 ? atmWindSpeed - 1 < 0 ? 0 : atmWindSpeed - 1 : atmWindSpeed;

        displayWindSpeed.setString ( atmWindSpeed + " kts" );
    }

    /// <summary>
    /// Change the wind direction's value and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeWindDirection (int value)
    {
        atmWindDirection = value > 0 ? atmWindDirection + 1 > 359 ? 0 : atmWindDirection + 1 : value < 0 ? atmWindDirection - 1 < 0 ? 359 : atmWindDirection - 1 : atmWindDirection;

        displayWindDirection.setString ( ( atmWindDirection < 10 ? "00" : atmWindDirection < 100 ? "0" : string.Empty) + atmWindDirection + "º");
    }

    /// <summary>
    /// Change the degrees value and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeTemperature(int value)
    {
        atmTemperature = value > 0 ? atmTemperature + 1 > 70 ? 70 : atmTemperature + 1 : value < 0 ? atmTemperature - 1 < -90 ? -90 : atmTemperature - 1 : atmTemperature;

        displayTemperature.setString ( atmTemperature + " ºC" );
    }

    /// <summary>
    /// Change the turbulence values and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeTurbulence (int value)
    {
        atmTurbulence = value > 0 ? atmTurbulence + 1 > turbulenceNames.Length - 1 ? turbulenceNames.Length - 1 : atmTurbulence + 1 : value < 0 ? atmTurbulence - 1 < 0 ? 0 : atmTurbulence - 1 : atmTurbulence;

        displayTurbulence.setString ( turbulenceNames[atmTurbulence] );
    }

    /// <summary>
    /// Change the weather image and update the values on game
    /// </summary>
    /// <param name="value">The index for the array</param>
    public void changeWeather(int value)
    {
        weather = value;

        for ( int i = 0; i < skyWeather.Length; i++ )
        {
            Color alpha = skyWeather[i].color;

            alpha.a = i == value ? 255 : 0;

            skyWeather[i].color = alpha;
        }
    }

    /// <summary>
    /// Change the day's value and update the values on game
    /// </summary>
    /// <param name="value"> -1 for subtract and 1 for sum</param>
    public void changeDay(int value)
    {
        int maxValueDay = DateTime.DaysInMonth ( year , month + 1 );

        day = value > 0 ? day + 1 > maxValueDay ? 1 : day + 1 : value < 0 ? day - 1 < 1 ? maxValueDay : day - 1 : day > maxValueDay ? maxValueDay : day;

        displayDay.setNumber ( day );
    }


    /// <summary>
    /// Ge the system's time and date
    /// </summary>
    public void getLocalTime()
    {
        year = DateTime.Now.Year;
        month = DateTime.Now.Month - 1;
        day = DateTime.Now.Day;
        hour = DateTime.Now.Hour;
        minute = DateTime.Now.Minute;

        // AM/PM setup

        if ( hour > 12 )
        {
            amIsMorning = false;
            hour = hour - 12;
        }
        else
        {
            amIsMorning = true;
        }
        // Update the values

        changeHour ( 0 );
        changeMinute ( 0 );
        changeAMPM ( 0 );
        changeYear ( 0 );
    }
	

	public void DoneAndSave ()
	{
		saveAll ();

		if (menuController == null)
			menuController = FindObjectOfType<MenuController> ();
	
		menuController.weatherDialog.SetActive (false);

	}

	public void OnButtonClicked ()
	{

		if (menuController == null)
			menuController = FindObjectOfType<MenuController> ();

		menuController.weatherDialog.SetActive (true);

	}

}
