/*
 * Fetches London's current weather as metric XML from a public weather service at startup and
 * prints the response.
 */
using UnityEngine;
using System.Collections;

public class WeatherReport : MonoBehaviour {
	void Start () {
        StartCoroutine (GetWeather ());
	}
    IEnumerator GetWeather()
    {
     WWW www = new WWW("http://api.openweathermap.org/data/2.5/weather?q=London&mode=xml&units=metric");
     yield return www;
     print(www.text);
    }
}
